/*
 * Tests the benefit calculation, the building config and the server reply path without booting the
 * game. The constructor resets ConfigManager, sets the player uid to 7 and seeds local benefits,
 * two kingdom buffs, a training-left parameter and knight and dragon benefits for that uid.
 * ConfigBenefitCalc combines these by each calc row's formula. The last test sends requests
 * through MessageHub and checks the database, its change event and the callbacks after one frame.
 */
using System.Collections;
using System.Collections.Generic;
using DB;
using UnityEngine;
using Xunit;

public class GameDataTests : SceneTest
{
	static ArrayList Records(params Hashtable[] records)
	{
		return new ArrayList(records);
	}

	public GameDataTests()
	{
		// ConfigManager.inst is shared, so clearing and then initialising gives each test a fresh
		// config.
		ConfigManager.inst.ClearData();
		ConfigManager.inst.Init();
		// The per-player rows below all carry uid 7 to match this.
		PlayerData.inst.uid = 7;
		DBManager.inst.UpdateDatas(new Hashtable
		{
			{ "local_benefit", Records(
				new Hashtable { { "id", "prop_food_cost_percent" }, { "total", 0.1 } },
				new Hashtable { { "id", "prop_infantry_attack_percent" }, { "total", 0.1 } },
				new Hashtable { { "id", "prop_infantry_attack_value" }, { "total", 5 } },
				new Hashtable { { "id", "prop_training_speed_percent" }, { "total", 0.25 } }) },
			{ "kingdom_buff", Records(
				new Hashtable { { "buff_id", 4001 }, { "benefit_value", 0.2 } },
				new Hashtable { { "buff_id", 4002 }, { "benefit_value", 0.75 } }) },
			{ "user_benefit_param", Records(new Hashtable { { "uid", 7 }, { "kingdom_train_left", 0 } }) },
			{ "dragon_knight", Records(new Hashtable { { "uid", 7 }, { "benefits", new Hashtable { { "iap", 0.05 } } } }) },
			{ "dragon", Records(new Hashtable { { "uid", 7 }, { "benefits", new Hashtable { { "attack", new Hashtable { { "1005", 0.1 } } }, { "gather", new Hashtable { { "1005", 0.3 } } } } } }) },
		}, null);
	}

	[Fact]
	public void FinalValueAddsBenefitsKingdomBuffsAndDragonBonusesByTheRowsFormula()
	{
		ConfigBenefitCalc calc = ConfigManager.inst.DB_BenefitCalc;
		// Formula 1: 40 * (1 + 0.1 benefit + 0.2 kingdom buff) + 5.
		Assert.Equal(57f, calc.GetFinalData(40f, "calc_infantry_attack"), 3);
		// The attack option adds the knight's 0.05 and the dragon's attack 0.1.
		Assert.Equal(63f, calc.GetFinalData(40f, "calc_infantry_attack", ConfigBenefitCalc.CalcOption.dragonAttack), 3);
		// All uses of the dragon: attack and gather.
		Assert.Equal(75f, calc.GetFinalData(40f, "calc_infantry_attack", ConfigBenefitCalc.CalcOption.dragonAll), 3);
		// An unknown calc id returns the base value unchanged.
		Assert.Equal(12f, calc.GetFinalData(12f, "calc_unknown"));
		// Only the local benefit's 0.1 is returned, without the 0.2 kingdom buff.
		Assert.Equal(0.1f, calc.GetBenefitPercentage("calc_infantry_attack"), 3);
		Assert.Equal(5f, calc.GetBenefitValue("calc_infantry_attack"), 3);

		// The after-war training buff counts only while training is left: 20 / (1 + 0.25), then 20 / 2.
		Assert.Equal(16, calc.GetUnitFinalData("infantry_t1").trainingTime);
		DBManager.inst.UpdateDatas(new Hashtable { { "user_benefit_param", Records(new Hashtable { { "uid", 7 }, { "kingdom_train_left", 2 } }) } }, null);
		ConfigBenefitCalc.UnitFinalStruct unit = calc.GetUnitFinalData("infantry_t1");
		// With training left, 20 / (1 + 0.25 + 0.75) = 10. The 0.75 of kingdom buff 4002 makes the
		// divisor 2.
		Assert.Equal(10, unit.trainingTime);
		// Attack follows the same formula as the first assertion: 57.
		Assert.Equal(57, unit.attack);
		Assert.Equal(1.5f, unit.speed, 3);
	}

	[Fact]
	public void BuildingRowsGiveLevelsZonesAndCostsAfterBonuses()
	{
		ConfigBuilding buildings = ConfigManager.inst.DB_Building;
		BuildingInfo farm = buildings.GetData("farm", 1);
		Assert.Equal("farm", farm.Building_Type);
		Assert.Equal("building@farm", farm.Type);
		Assert.Equal(90, farm.BenefitFood);
		Assert.Equal(50, farm.BenefitWood);
		// farm_2 is the highest farm row, and asking with 1 instead of 0 gives null.
		Assert.Same(buildings.GetDataByID("farm_2"), buildings.GetHighestInfo("farm", 0));
		Assert.Equal("stronghold", buildings.GetData("farm_2").Requirement_ID_1);
		Assert.Null(buildings.GetHighestInfo("farm", 1));
		Assert.Equal("farm_1_name", farm.Building_NAME_LOC_ID);

		List<string> urban = buildings.GetBuildingInfosOfZone((int)City.ZONE_TYPE.Urban).ConvertAll(b => b.ID);
		// The zone list is sorted first, so the check does not depend on its order.
		urban.Sort();
		Assert.Equal(new[] { "barracks_1", "marketplace_1" }, urban);
		Assert.Equal("farm_1", Assert.Single(buildings.GetBuildingInfosOfZone((int)City.ZONE_TYPE.Rural)).ID);
		// A zone with no buildings gives null, not an empty list.
		Assert.Null(buildings.GetBuildingInfosOfZone((int)City.ZONE_TYPE.Fixed));
	}

	[Fact]
	public void ReplyOfTheServerFillsTheDbAndRaisesItsEventBeforeTheCallback()
	{
		List<long> changed = new List<long>();
		DBManager.inst.DB_User.onDataChanged += changed.Add;
		string name = null;
		object error = null;
		MessageHub.inst.GetPortByAction("Player:loadUserData").SendRequest(null, (ret, data) =>
		{
			// The callback reads the name from the database right after setting the uid, so the
			// reply's rows must already be stored when it runs.
			PlayerData.inst.uid = long.Parse((data as Hashtable)["uid"].ToString());
			name = PlayerData.inst.userData.userName;
		}, true);
		MessageHub.inst.GetPortByAction("Player:noSuchAction").SendRequest(null, (ret, data) => error = data);
		// Nothing is delivered until a frame runs.
		Assert.Null(name);
		Frames(1);
		Assert.Equal("Aldric", name);
		// The change event fired once for each user row in the reply, in order.
		Assert.Equal(new long[] { 10001, 10002 }, changed);
		Assert.Equal(new Coordinate(1, 640, 1280), PlayerData.inst.playerCityData.cityLocation);
		// An unknown action still reaches its callback, with a hash that carries errno 404.
		Assert.Equal(404L, (error as Hashtable)["errno"]);
		Assert.Equal(1780000000, NetServerTime.inst.ServerTimestamp);
	}
}
