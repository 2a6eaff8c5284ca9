/*
 * Holds one instance of every data table and routes the server's changes to them by table name.
 * The singleton is created lazily by inst, and any new DBManager replaces it. The map from name to
 * table is built on first use from the table fields. Dispose empties the tables and drops the
 * instance, so the next access starts over with empty tables.
 */
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The client's store of the server's data. The records of each reply and push ("db": table name
	/// to records, "db_remove": table name to keys) go to the table of that name.
	/// </summary>
	public class DBManager
	{
		static DBManager _inst;

		/// <summary>
		/// Reading inst creates the manager when there is none, so callers never get null.
		/// </summary>
		public static DBManager inst
		{
			get
			{
				if (_inst == null)
				{
					_inst = new DBManager();
				}
				return _inst;
			}
		}

		public UserDB DB_User = new UserDB();
		public CityDB DB_City = new CityDB();
		public LocalBenefitDB DB_Local_Benefit = new LocalBenefitDB();
		public UserBenefitParamDB DB_UserBenefitParam = new UserBenefitParamDB();
		public DragonKnightDB DB_DragonKnight = new DragonKnightDB();
		public DragonDB DB_Dragon = new DragonDB();
		public KingdomBuffDB DB_KingdomBuff = new KingdomBuffDB();

		Dictionary<string, IDBTable> _tables;

		Dictionary<string, IDBTable> Tables
		{
			get
			{
				if (_tables == null)
				{
					_tables = new Dictionary<string, IDBTable>();
					// A table left out of this list keeps its field but is never reached by
					// UpdateDatas or cleared by Dispose.
					foreach (IDBTable table in new IDBTable[] { DB_User, DB_City, DB_Local_Benefit, DB_UserBenefitParam, DB_DragonKnight, DB_Dragon, DB_KingdomBuff,
						DB_hero, DB_HeroInventory, DB_DragonKnightInventory, DB_AllianceMagic, DB_Activity,
						DB_Map, DB_Alliance, DB_March, DB_ZoneBorder, DB_AllianceFortress, DB_AllianceHospital, DB_AllianceBoss, DB_AllianceTemple,
						DB_AlliancePortal, DB_AllianceSuperMine, DB_AllianceWarehouse, DB_WorldBossDB, DB_Wonder, DB_WonderTower, DB_Item, DB_Kingdom, DB_Contacts, DB_Achievements, DB_Artifact, DB_TimeLimitActivity,
						DB_DragonKnightDungeon, DB_CityMap, DB_Job, DB_DragonKnightTalent })
					{
						// Dictionary.Add throws if two tables share a name, so each TableName must
						// be unique, including the two inventories built from one class.
						_tables.Add(table.TableName, table);
					}
				}
				return _tables;
			}
		}

		public DBManager()
		{
			// Constructing a manager makes it the instance, replacing any earlier one.
			_inst = this;
		}

		/// <summary>
		/// Drops every record; the next inst starts empty.
		/// </summary>
		public static void Dispose()
		{
			// Does nothing when no manager exists.
			if (_inst != null)
			{
				foreach (IDBTable table in _inst.Tables.Values)
				{
					// Clear drops the records without calling the OnRemoved hooks, so no change
					// events fire here.
					table.Clear();
				}
				_inst = null;
			}
		}

		/// <summary>
		/// Updates are applied before removals, so a key present in both ends up removed. Table
		/// names with no table here, and values that are not ArrayLists, are skipped.
		/// </summary>
		public void UpdateDatas(Hashtable updates, Hashtable removes)
		{
			IDBTable table;
			if (updates != null)
			{
				foreach (DictionaryEntry entry in updates)
				{
					// A record list is matched to its table by the entry's key text; for example
					// "city" reaches DB_City.
					if (Tables.TryGetValue(entry.Key.ToString(), out table) && entry.Value is ArrayList)
					{
						table.UpdateDatas((ArrayList)entry.Value);
					}
				}
			}
			if (removes != null)
			{
				foreach (DictionaryEntry entry in removes)
				{
					if (Tables.TryGetValue(entry.Key.ToString(), out table) && entry.Value is ArrayList)
					{
						table.RemoveDatas((ArrayList)entry.Value);
					}
				}
			}
		}

		public HeroDB DB_hero = new HeroDB();
		/// <summary>
		/// Both bags use InventoryDB and differ only by bag type and table name.
		/// </summary>
		public InventoryDB DB_HeroInventory = new InventoryDB(BagType.Hero, "hero_inventory");
		public InventoryDB DB_DragonKnightInventory = new InventoryDB(BagType.DragonKnight, "dragon_knight_inventory");

		/// <summary>
		/// The equipment of the bag.
		/// </summary>
		public InventoryDB GetInventory(BagType bagType)
		{
			// Any bag type other than DragonKnight gets the hero inventory.
			return bagType == BagType.DragonKnight ? DB_DragonKnightInventory : DB_HeroInventory;
		}

		/// <summary>
		/// The manager becomes inst when it is made and its tables are made with it: nothing to set up.
		/// </summary>
		public void Init()
		{
		}
		public AllianceMagicDB DB_AllianceMagic = new AllianceMagicDB();
		public ActivityDB DB_Activity = new ActivityDB();
		public MapDB DB_Map = new MapDB();
		public AllianceDB DB_Alliance = new AllianceDB();
		public MarchDB DB_March = new MarchDB();
		public ZoneBorderDB DB_ZoneBorder = new ZoneBorderDB();
		public AllianceFortressDB DB_AllianceFortress = new AllianceFortressDB();
		public AllianceHospitalDB DB_AllianceHospital = new AllianceHospitalDB();
		public AllianceBossDB DB_AllianceBoss = new AllianceBossDB();
		public AllianceTempleDB DB_AllianceTemple = new AllianceTempleDB();
		public AlliancePortalDB DB_AlliancePortal = new AlliancePortalDB();
		public AllianceSuperMineDB DB_AllianceSuperMine = new AllianceSuperMineDB();
		public AllianceWarehouseDB DB_AllianceWarehouse = new AllianceWarehouseDB();
		public WorldBossDB DB_WorldBossDB = new WorldBossDB();
		public WonderDB DB_Wonder = new WonderDB();
		public WonderTowerDB DB_WonderTower = new WonderTowerDB();
		public ItemDB DB_Item = new ItemDB();
		public KingdomDB DB_Kingdom = new KingdomDB();
		public ContactDB DB_Contacts = new ContactDB();
		public AchievementDB DB_Achievements = new AchievementDB();
		public ArtifactDB DB_Artifact = new ArtifactDB();
		public TimeLimitActivityDB DB_TimeLimitActivity = new TimeLimitActivityDB();
		public DragonKnightDungeonDB DB_DragonKnightDungeon = new DragonKnightDungeonDB();
		public CityMapDB DB_CityMap = new CityMapDB();
		public JobDB DB_Job = new JobDB();
		public DragonKnightTalentDB DB_DragonKnightTalent = new DragonKnightTalentDB();
	}
}
