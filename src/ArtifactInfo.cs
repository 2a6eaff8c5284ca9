/// <summary>
/// An artifact row of the Artifact table: its icon and name.
/// </summary>
public class ArtifactInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string ID;

	[Config(Name = "image")]
	public string Image;

	[Config(Name = "loc_name")]
	public string Loc_Name_Id;

	public string ImagePath
	{
		get { return "Texture/Artifact/" + Image; }
	}

	public string Name
	{
		get { return Utils.XLAT(Loc_Name_Id); }
	}
}
