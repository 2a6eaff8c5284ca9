using UnityEngine;

/// <summary>
/// One artifact slot of a player's hero: the artifact's image, or the empty state.
/// </summary>
public class ArtifactSlot : MonoBehaviour
{
	public int slot;
	public UITexture icon;
	public GameObject empty;

	public int ArtifactId { get; private set; }

	/// <summary>
	/// Shows the artifact that the hero of that player has in this slot.
	/// </summary>
	public void RefreshForPlayer(long uid)
	{
		DB.HeroData hero = DB.DBManager.inst.DB_hero.Get(uid);
		ArtifactId = hero == null ? 0 : hero.GetArtifact(slot);
		NGUITools.SetActive(icon.gameObject, ArtifactId != 0);
		NGUITools.SetActive(empty, ArtifactId == 0);
		if (ArtifactId != 0)
		{
			BuilderFactory.Instance.HandyBuild(icon, "Texture/Artifact/artifact_" + ArtifactId);
		}
	}
}
