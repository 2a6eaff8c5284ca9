using UnityEngine;

/// <summary>
/// The marker on the tile picked as the target of a single-target spell: it keeps the spell and
/// the tile it marks.
/// </summary>
public class SingleCastSpellSelection : MonoBehaviour
{
	private object m_Skill;
	private TileData m_Tile;

	public void SetData(TempleSkillInfo skillInfo, TileData tile)
	{
		m_Skill = skillInfo;
		m_Tile = tile;
	}

	public void SetData(KingSkillInfo skillInfo, TileData tile)
	{
		m_Skill = skillInfo;
		m_Tile = tile;
	}
}
