using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance super mines on the map, by id.
	/// </summary>
	public class AllianceSuperMineDB : AllianceBuildingDB<AllianceSuperMineData>
	{
		public override string TableName
		{
			get { return "alliance_super_mine"; }
		}
	}
}
