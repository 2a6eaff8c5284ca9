using System.Collections.Generic;

/// <summary>
/// The area of an area spell on the world map: every tile within the spell's range of rings
/// around the target. The cities in it that the spell acts on are marked as targets, as
/// Utils.CanSpellToTargetTile allows or refuses them.
/// </summary>
public class SpellRangeHighlight : PlacementHighlight
{
	private TempleSkillInfo m_SkillInfo;
	private List<TileData> m_SelectedTiles = new List<TileData>();

	public void Setup(WorldCoordinate target, TempleSkillInfo skillInfo)
	{
		m_SkillInfo = skillInfo;
		Place(target, false);
	}

	public void SetLocation(WorldCoordinate target)
	{
		MoveTo(target);
	}

	/// <summary>
	/// Ring r around a tile holds the tiles r steps away, a step being one of the eight neighbours
	/// (+-1,+-1), (+-2,0), (0,+-2) on the tile lattice.
	/// </summary>
	public override bool IsCollide(WorldCoordinate location)
	{
		int dx = location.X - m_Target.X;
		int dy = location.Y - m_Target.Y;
		int range = m_SkillInfo == null ? 0 : m_SkillInfo.range;
		return ((dx + dy) & 1) == 0 && System.Math.Abs(dx) + System.Math.Abs(dy) <= 2 * range;
	}

	/// <summary>
	/// The marked tiles lose their mark.
	/// </summary>
	public void ClearSelectedTiles()
	{
		for (int i = 0; i < m_SelectedTiles.Count; ++i)
		{
			m_SelectedTiles[i].CurrentSpellAbleState = TileData.SpellAbleState.SpellAbleNone;
		}
		m_SelectedTiles.Clear();
	}

	protected override void MoveTo(WorldCoordinate target)
	{
		base.MoveTo(target);
		SelectTiles();
	}

	private void SelectTiles()
	{
		ClearSelectedTiles();
		if (m_SkillInfo == null)
		{
			return;
		}
		int reach = 2 * m_SkillInfo.range;
		for (int dx = -reach; dx <= reach; ++dx)
		{
			for (int dy = -reach; dy <= reach; ++dy)
			{
				WorldCoordinate location = new WorldCoordinate(m_Target.X + dx, m_Target.Y + dy);
				if (!IsCollide(location))
				{
					continue;
				}
				TileData tile = PVPMapData.Instance.GetReferenceAt(PVPMapData.ConvertWorldCoordinateToKXY(location));
				if (tile == null || m_SelectedTiles.Contains(tile) || !m_SkillInfo.MeetCondition(tile))
				{
					continue;
				}
				string error = string.Empty;
				bool result = Utils.CanSpellToTargetTile(m_SkillInfo, tile, ref error);
				tile.CurrentSpellAbleState = result ? TileData.SpellAbleState.SpellAbleTrue : TileData.SpellAbleState.SpellAbleFalse;
				m_SelectedTiles.Add(tile);
			}
		}
	}
}
