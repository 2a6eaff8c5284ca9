using System.Collections;
using DB;
using I2.Loc;
using UI;
using UnityEngine;

namespace March
{
	/// <summary>
	/// The player's marches on the world map: the march layer of the map scene, the checks before a
	/// march or rally starts, and the march orders sent to the server (recall, scout).
	/// </summary>
	public class MarchSystem
	{
		public enum LocalMarchCheckType
		{
			OK = 0,
			NoRallyBuilding,
			NoAlliance,
			MarchSlotFull,
		}

		public const string RecallAction = "March:recall";
		public const string ScoutAction = "March:scout";
		public const string RallyBuilding = "war_rally";

		GameObject _sceneRoot;

		/// <summary>
		/// True while the world map's march layer is there.
		/// </summary>
		public bool IsSceneLoaded
		{
			get { return _sceneRoot != null; }
		}

		/// <summary>
		/// Makes the march layer of the world map once its blocks have loaded.
		/// </summary>
		public void LoadScene()
		{
			if (_sceneRoot == null)
			{
				_sceneRoot = new GameObject("MarchScene");
			}
		}

		/// <summary>
		/// Removes the march layer when the world map is left.
		/// </summary>
		public void ExitScene()
		{
			if (_sceneRoot != null)
			{
				Object.Destroy(_sceneRoot);
				_sceneRoot = null;
			}
		}

		public void ShowMaxMarchSlotMessage()
		{
			UIManager.inst.toast.Show(ScriptLocalization.Get("march_slot_full"));
		}

		/// <summary>
		/// Why a rally at target cannot start: no rally building, no alliance, or every march slot
		/// in use; OK when it can.
		/// </summary>
		public LocalMarchCheckType CanRally(Coordinate target)
		{
			if (CityManager.inst.GetHighestBuildingLevelFor(RallyBuilding) <= 0)
			{
				return LocalMarchCheckType.NoRallyBuilding;
			}
			if (PlayerData.inst.allianceId == 0)
			{
				return LocalMarchCheckType.NoAlliance;
			}
			if (DBManager.inst.DB_March.marchOwner.Count >= PlayerData.inst.playerCityData.marchSlot)
			{
				return LocalMarchCheckType.MarchSlotFull;
			}
			return LocalMarchCheckType.OK;
		}

		public string GetCheckTypeMsg(LocalMarchCheckType checkType)
		{
			switch (checkType)
			{
				case LocalMarchCheckType.NoRallyBuilding:
					return ScriptLocalization.Get("march_check_no_rally_building");
				case LocalMarchCheckType.NoAlliance:
					return ScriptLocalization.Get("march_check_no_alliance");
				case LocalMarchCheckType.MarchSlotFull:
					return ScriptLocalization.Get("march_slot_full");
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Orders the march (or the troop in an alliance building) home; the reply's records update
		/// the DB.
		/// </summary>
		public void Recall(long marchId)
		{
			Hashtable request = new Hashtable();
			request["march_id"] = marchId;
			MessageHub.inst.GetPortByAction(RecallAction).SendRequest(request, OnReply, true);
		}

		/// <summary>
		/// Sends a scout march to target.
		/// </summary>
		public void StartScout(Coordinate target)
		{
			Hashtable request = new Hashtable();
			request["k"] = target.K;
			request["x"] = target.X;
			request["y"] = target.Y;
			MessageHub.inst.GetPortByAction(ScoutAction).SendRequest(request, OnReply, true);
		}

		void OnReply(bool ret, object data)
		{
			Hashtable error = data as Hashtable;
			if (!ret && error != null)
			{
				D.warn("March order refused: {0} {1}", error["errno"], error["msg"]);
			}
		}

		public void Dispose()
		{
			ExitScene();
		}
	}
}
