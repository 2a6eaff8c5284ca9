/*
 * Keeps the alliance hospitals by building id and raises onDataChanged with the record on
 * creation, update and removal alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance hospitals on the map, by id.
	/// </summary>
	public class AllianceHospitalDB : AllianceBuildingDB<AllianceHospitalData>
	{
		public event Action<AllianceHospitalData> onDataChanged;

		public override string TableName
		{
			get { return "alliance_hospital"; }
		}

		protected override void OnCreated(long key, AllianceHospitalData data)
		{
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, AllianceHospitalData data)
		{
			if (onDataChanged != null)
			{
				onDataChanged(data);
			}
		}

		/// <summary>
		/// Removal raises the same event with the record itself, so listeners see it the same way
		/// as an update.
		/// </summary>
		protected override void OnRemoved(long key, AllianceHospitalData data)
		{
			OnUpdated(key, data);
		}
	}
}
