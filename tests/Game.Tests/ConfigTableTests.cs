/*
 * Checks that config tables built from header-and-row hashtables find rows by string id, by
 * internal id and by other keys, and that the booted game's shipped tables answer the same kinds
 * of lookup. Table stores the header list under headers and stores each row under its first cell's
 * text, holding the remaining cells; this is the shape every BuildDB call here is given.
 */
using System.Collections;
using Xunit;

public class ConfigTableTests : GameTest
{
	static Hashtable Table(string[] headers, params object[][] rows)
	{
		Hashtable table = new Hashtable { { "headers", new ArrayList(headers) } };
		foreach (object[] row in rows)
		{
			ArrayList cells = new ArrayList(row);
			// For { 301, "chest_1", 5001L, "3" } the key is "301" and the cells are chest_1, 5001
			// and "3", matched to the headers id, reward_id and reward_value in order.
			table[cells[0].ToString()] = new ArrayList(cells.GetRange(1, cells.Count - 1));
		}
		return table;
	}

	[Fact]
	public void TablesKeyedByIdFindRowsByIdAndInternalId()
	{
		ConfigBigTimerChest chests = new ConfigBigTimerChest();
		chests.BuildDB(Table(new[] { "id", "reward_id", "reward_value" }, new object[] { 301, "chest_1", 5001L, "3" }, new object[] { 302, "chest_2", 5002L, 1.0 }));
		// The reward_value cells are the string "3" and the double 1.0, and the lookup returns the
		// number 3, so cells of mixed types are converted.
		Assert.Equal(3, chests.GetData("chest_1").reward_value);
		Assert.Equal(5002, chests.GetData(302).reward_id);
		// internalId is the row key, 302.
		Assert.Equal(302, chests.GetData("chest_2").internalId);
		Assert.Null(chests.GetData("chest_9"));

		ConfigBuildingIdleCommon common = new ConfigBuildingIdleCommon();
		// Headers need not start with id; here content comes first, so the id is the second cell.
		common.BuildDB(Table(new[] { "content", "id" }, new object[] { 7, "idle_common_text", "idle_common_1" }));
		Assert.Equal("idle_common_text", common.GetBuildingIdleCommonInfo("idle_common_1").content);
		Assert.Equal("idle_common_1", common.GetBuildingIdleCommonInfo(7L).id);
		// Clear empties this table, and the lookup by internal id then returns null.
		common.Clear();
		Assert.Null(common.GetBuildingIdleCommonInfo(7L));
	}

	[Fact]
	public void BoostsAreKeyedByItemAndIdleTextsByBuildingType()
	{
		ConfigBoost boosts = new ConfigBoost();
		// The onsale cells are 1L and false, read as true and false. Loc_Description comes out as
		// an empty string.
		boosts.BuildDB(Table(new[] { "id1", "category", "type", "onsale", "id2", "type_loc", "type_image" },
			new object[] { 11, 2101L, "war", "attack", 1L, 90L, "boost_attack_name", "icon_attack" },
			new object[] { 12, 2102L, "economy", "food", false, 91L, "boost_food_name", "icon_food" }));
		// The item id comes from the id1 column, 2101, and the same object is found by row key 11.
		BoostStaticInfo attack = boosts.GetBoostByItemInternalId(2101);
		Assert.Equal(BoostCategory.war, attack.Category);
		Assert.Equal(BoostType.attack, attack.Type);
		Assert.True(attack.OnSale);
		Assert.Equal(string.Empty, attack.Loc_Description);
		Assert.Same(attack, boosts.GetBoost(11));
		Assert.False(boosts.GetBoost(12).OnSale);
		Assert.Equal(BoostType.food, boosts.Item2Boosts[2102].Type);

		ConfigBuildingIdle idle = new ConfigBuildingIdle();
		idle.BuildDB(Table(new[] { "id", "type", "intro_1", "intro_2" }, new object[] { 1, "idle_farm", "farm", "farm_intro_1", "farm_intro_2" }));
		Assert.Equal("farm_intro_2", idle.GetBuildingIdleInfoByBuildingType("farm").intro_2);
		Assert.Equal("farm", idle.GetBuildingIdleInfo(1L).buildingtype);
		idle.Clear();
		// Unlike the common texts, this table still finds the farm entry by building type after
		// Clear.
		Assert.NotNull(idle.GetBuildingIdleInfoByBuildingType("farm"));
	}

	[Fact]
	public void TheBootedGameAnswersFromTheShippedChestBoostAndIdleTables()
	{
		// These lookups read the tables loaded by Boot, using both string ids and internal ids.
		Boot();
		ConfigManager config = ConfigManager.inst;
		Assert.Equal(30001, config.DB_BigTimerChest.GetData("big_timer_chest_1").reward_id);
		Assert.Equal("big_timer_chest_2", config.DB_BigTimerChest.GetData(24002).id);
		Assert.Equal(BoostType.attack, config.DB_Boost.GetBoostByItemInternalId(31001).Type);
		Assert.Equal(31002, config.DB_Boost.GetBoost(25002).Item_InternalID);
		Assert.Equal("farm", config.DB_BuildingIdle.GetBuildingIdleInfo("building_idle_farm").buildingtype);
		Assert.Equal("building_idle_barracks", config.DB_BuildingIdle.GetBuildingIdleInfo(26002L).id);
		Assert.Equal("building_idle_common_1_content", config.DB_BuildingIdleCommon.GetBuildingIdleCommonInfo("building_idle_common_1").content);
		Assert.Equal("building_idle_common_2", config.DB_BuildingIdleCommon.GetBuildingIdleCommonInfo(27002L).id);
		Assert.Empty(Errors);
	}
}
