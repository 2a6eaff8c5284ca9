using System;
using System.Collections;

namespace DB
{
	/// <summary>
	/// A march (an army moving on the world map or stationed at its target): its owner, kind,
	/// state and target.
	/// </summary>
	public class MarchData
	{
		public enum MarchState
		{
			marching,
			gathering,
			encamping,
			returning
		}

		public enum MarchType
		{
			normal,
			reinforce,
			trade_warehouse
		}

		public long marchId;
		public long ownerUid;
		public MarchState state;
		public MarchType type;
		public Coordinate targetLocation;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "march_id", ref marchId);
			DatabaseTools.UpdateData(record, "uid", ref ownerUid);
			string text = null;
			if (DatabaseTools.UpdateData(record, "state", ref text))
			{
				Enum.TryParse(text, out state);
			}
			text = null;
			if (DatabaseTools.UpdateData(record, "type", ref text))
			{
				Enum.TryParse(text, out type);
			}
			DatabaseTools.UpdateData(record, "target_world_id", ref targetLocation.K);
			DatabaseTools.UpdateData(record, "target_x", ref targetLocation.X);
			DatabaseTools.UpdateData(record, "target_y", ref targetLocation.Y);
		}
	}
}
