using System.Collections;

namespace DB
{
	/// <summary>
	/// An artifact of a kingdom (each kingdom has one of each artifact id).
	/// </summary>
	public class ArtifactData
	{
		public int worldId;
		public int artifactId;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "world_id", ref worldId);
			DatabaseTools.UpdateData(record, "artifact_id", ref artifactId);
		}
	}
}
