/*
 * Stores artifact records under one long key that packs the kingdom and artifact id; GetKey and
 * Get(worldId, artifactId) both build it with Key.
 */
using System.Collections;

namespace DB
{
	/// <summary>
	/// The artifacts, by kingdom and artifact id.
	/// </summary>
	public class ArtifactDB : DBTable<long, ArtifactData>
	{
		public override string TableName
		{
			get { return "artifact"; }
		}

		static long Key(int worldId, int artifactId)
		{
			// World 3, artifact 5 gives 12884901893; the uint cast keeps a negative artifact id
			// out of the upper 32 bits.
			return ((long)worldId << 32) | (uint)artifactId;
		}

		protected override long GetKey(Hashtable record)
		{
			int worldId = 0;
			int artifactId = 0;
			DatabaseTools.UpdateData(record, "world_id", ref worldId);
			DatabaseTools.UpdateData(record, "artifact_id", ref artifactId);
			return Key(worldId, artifactId);
		}

		protected override void Decode(ArtifactData data, Hashtable record)
		{
			data.Decode(record);
		}

		public ArtifactData Get(int worldId, int artifactId)
		{
			return Get(Key(worldId, artifactId));
		}
	}
}
