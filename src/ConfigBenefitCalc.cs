/*
 * Turns a benefit calculation table into lookups and applies it. BuildDB reads rows keyed by
 * internal id, and PushData stores each one in datas, in dicByUniqueId under its string ID, and in
 * ConfigManager. GetFinalData finds a row by its string ID and sums the local benefit totals named
 * in the row's param1 and param2 lists into a and b. It adds kingdom buff and optional dragon
 * extras through GetOptionValue, then passes base value, a and b to the formula the row selects.
 * GetUnitFinalData builds per-unit calc ids from a troop class and runs each requested stat
 * through GetFinalData. BuildDB must run before any lookup, because the getters only read the
 * filled dictionaries.
 */
using System.Collections;
using System.Collections.Generic;
using DB;

public class ConfigBenefitCalc
{
	//calculate option , It can control it when calculate benefit by these option . 
	public enum CalcOption : int
	{
		/// <summary>
		/// Each option is one bit so callers can combine them; for example dragonAttack |
		/// dragonGather = 5. GetOptionValue tests only the low CALC_OPTION_COUNT bits, which cover
		/// exactly these five flags.
		/// </summary>
		none 		= 	0,
		dragonAttack	=	1 << 0,
		dragonDefense	=	1 << 1,
		dragonGather	=	1 << 2,
		dragonAttackMonster  =   1 << 3,
		dragonAll    = 1 << 4,
	}

	public struct CalcID
	{
		public const string RESEARCH_TIME = "";
		public const string MARCH_TIME = "";
	}

	public class ConfigBenefitCalcConst
	{
		public const string CALC_RESEARCH_TIME  = "calc_research_time";
		public const string CALC_HEALING_CAPACITY  = "calc_healing_capacity";
		public const string CALC_TRAP_CAPACITY  = "calc_trap_capacity";
		public const string CALC_CITY_DEFENSE  = "calc_city_defense";
	}

	/// <summary>
	/// Rows by internal id. The first row for an id is kept, and PushData drops later duplicates.
	/// </summary>
	public Dictionary<int, BenefitCalcInfo> datas;

	/// <summary>
	/// Maps a row's string ID to its internal id, giving GetData(string) a second index into datas.
	/// On a repeated ID the first mapping stays.
	/// </summary>
	Dictionary<string, int> dicByUniqueId;

	public ConfigBenefitCalc ()
	{
		datas = new Dictionary<int, BenefitCalcInfo> ();
		dicByUniqueId = new Dictionary<string, int> ();
	}

	public void BuildDB (object res)
	{
		// Expects a Hashtable whose keys are internal ids as text and whose values are ArrayList
		// rows, plus one 'headers' entry listing the column names. Anything else logs an error and
		// leaves both tables unchanged.
		var hash = res as Hashtable;

		if (hash == null) {
			
			D.error ("The Config({0}) load error ; res is not a hashtable or not exsit", this.GetType ());
			return;
		}

		var headers = hash ["headers"] as ArrayList;

		if (headers == null) {
			
			D.error ("The Config({0}) load error ; headers is not a hashtable or not exsit", this.GetType ());
			return;
		}

		// Column positions are resolved from the header names, so the table's column order can
		// change without touching this code.
		int idIndex = ConfigManager.GetIndex (headers, "id");
		int formulaIndex = ConfigManager.GetIndex (headers, "formula");
		int param1Index = ConfigManager.GetIndex (headers, "Para1s");
		int param2Index = ConfigManager.GetIndex (headers, "Para2s");
		
		// Removing the header row keeps the loop below from treating it as a data row; this
		// modifies the caller's table.
		hash.Remove ("headers");

		foreach (object key in hash.Keys) {
			
			var data = new BenefitCalcInfo ();

			// Keys that do not parse as integers are skipped. The parsed value becomes the row's
			// internal id.
			if (!int.TryParse (key.ToString (), out data.internalId))
				continue;
			

			var _array = hash [key] as ArrayList;

			if (_array == null)
				continue;

			data.ID = ConfigManager.GetString (_array, idIndex);
			
			data.formula = ConfigManager.GetInt (_array, formulaIndex);

			Hashtable _hash_data;

			// Only the keys of the Para1s sub-table are kept, as benefit property ids; its values
			// are ignored. Hashtable keys come back in no defined order, so param1 order need not
			// match the source. An absent or empty sub-table leaves param1 null, which
			// GetFinalData treats as adding nothing.
			if ((_hash_data = _array [param1Index] as Hashtable) != null && _hash_data.Count > 0) {

				data.param1 = new string[_hash_data.Count];

				int idx = 0;

				foreach (object _key in _hash_data.Keys) {

					data.param1 [idx] = _key.ToString ();

					idx++;
				}

			} else {

				data.param1 = null;
			}

			// Same handling as param1, for the Para2s column; these ids feed the b term of the
			// formula.
			if ((_hash_data = _array [param2Index] as Hashtable) != null && _hash_data.Count > 0) {
				
				data.param2 = new string[_hash_data.Count];
				
				int idx = 0;
				
				foreach (object _key in _hash_data.Keys) {
					
					data.param2 [idx] = _key.ToString ();
					
					idx++;
				}
				
			} else {
				
				data.param2 = null;
			}

			PushData (data.internalId, data.ID, data);
		}
	}


	/// <summary>
	/// Exposes the live value view of datas, so it reflects later PushData and Clear calls.
	/// </summary>
	public Dictionary<int, BenefitCalcInfo>.ValueCollection Values {
		get { 
			return datas.Values; 
		}
	}

	void PushData (int internalId, string uniqueId, BenefitCalcInfo data)
	{
		// Only a new internal id is stored. A duplicate row is dropped entirely, including its
		// string ID mapping and its ConfigManager registration.
		if (!datas.ContainsKey (internalId)) {
			
			datas.Add (internalId, data);

			if (!dicByUniqueId.ContainsKey (uniqueId)) dicByUniqueId.Add (uniqueId, internalId);

			ConfigManager.inst.AddData (internalId, data);
		}
	}

	/// <summary>
	/// Empties both indexes but keeps the instances. Until BuildDB refills them, GetData returns
	/// null and GetFinalData by internal id throws.
	/// </summary>
	public void Clear ()
	{
		if (datas != null) {
			
			datas.Clear ();
		}

		if (dicByUniqueId != null) {
			
			dicByUniqueId.Clear ();
		}

	}

	public BenefitCalcInfo GetData (int internalId)
	{
		if (datas.ContainsKey (internalId)) {
			return datas [internalId];
		}
		
		return null;
	}
	
	public BenefitCalcInfo GetData (string uniqueId)
	{
		if (!dicByUniqueId.ContainsKey (uniqueId)) 
			return null;
		
		return datas [dicByUniqueId [uniqueId]];
	}
	




	/// <summary>
	/// The float result is cast back to int, truncating toward zero. A base of 100 that the formula
	/// turns into 87.9 gives 87.
	/// </summary>
	public int GetFinalData(int baseValue, string BenefitCalcID)
	{
		return (int)GetFinalData ((float)baseValue, BenefitCalcID);
	}

	public float GetFinalData(float baseValue, string BenefitCalcID)
	{
		return GetFinalData (baseValue, BenefitCalcID, CalcOption.none);
	}

	/// <summary>
	/// Translates the internal id to its string ID first. The id must be in datas, since the
	/// indexer throws KeyNotFoundException otherwise.
	/// </summary>
	public float GetFinalData(float baseValue, int BenefitCalcInternalID)
	{
		return GetFinalData (baseValue, datas [BenefitCalcInternalID].ID, CalcOption.none);
	}



	/// <summary>
	/// An unknown calc id returns baseValue untouched, as does a formula number other than 1, 2 or
	/// 4.
	/// </summary>
	public float GetFinalData(float baseValue, string BenefitCalcID, CalcOption option)
	{
		var abf = GetData (BenefitCalcID);
		
		if (abf == null)
			return baseValue;



		// a collects the param1 benefits and b the param2 benefits. Each listed property adds its
		// local benefit total plus whatever GetOptionValue finds for it. Example: two param1
		// properties totalling 0.1 and 0.05 with no extras give a = 0.15.
		float a = 0;
		
		float b = 0;



		if (abf.param1 != null) {
			for (int i = 0; i < abf.param1.Length; i++) {

				if (!string.IsNullOrEmpty (abf.param1 [i]))
				{
					a += DBManager.inst.DB_Local_Benefit.Get (abf.param1 [i]).total;

					// The property definition maps the benefit's string id to its numeric
					// InternalID, which is the key GetOptionValue uses for kingdom buffs and
					// dragon tables.
					PropertyDefinition pd = ConfigManager.inst.DB_Properties [abf.param1[i]];

					a += GetOptionValue(pd.InternalID, option);
				}
			}
		}
		
		if (abf.param2 != null) {
			for (int i = 0; i < abf.param2.Length; i++) {
				
				if (!string.IsNullOrEmpty (abf.param2 [i]))
				{
					b += DBManager.inst.DB_Local_Benefit.Get (abf.param2 [i]).total;

					PropertyDefinition pd = ConfigManager.inst.DB_Properties [abf.param2[i]];

					b += GetOptionValue(pd.InternalID, option);
				}
			}
		}
		
		// The row's formula number picks how base, a and b combine; the formulas themselves are in
		// BenefitCalcInfo.
		switch (abf.formula) {
			
		case 1:
			return BenefitCalcInfo.BenefitFormula1 (baseValue, a, b);
			
		case 2:
			return BenefitCalcInfo.BenefitFormula2 (baseValue, a, b);
			
		case 4:
			return BenefitCalcInfo.BenefitFormula4 (baseValue, a, b);
		}



		return baseValue;
	}

	/// <summary>
	/// Computes the extra benefit for one property beyond its local total. With CalcOption.none
	/// only kingdom buffs count. Any other option first adds the dragon knight's value, then
	/// kingdom buffs, then the dragon tables chosen by the option bits.
	/// </summary>
	private float GetOptionValue(int benefitID, CalcOption config)
	{
		float result = 0f;

		if (config != CalcOption.none) 
		{
			// Dragon knight data is looked up with id 0; when it is missing, this part adds
			// nothing.
			var personData = DBManager.inst.DB_DragonKnight.GetDragonKnightData (0);

			if(personData != null)
			{
				PropertyDefinition pd = ConfigManager.inst.DB_Properties [benefitID];

				result += personData.GetBenefitValue (pd.ID);
			}
		}

		var kingdomBuffList = KingdomBuffPayload.Instance.KingdomBuffDataList;

		if (kingdomBuffList != null) 
		{
			// Every active kingdom buff whose config names this benefit adds its value. The buff
			// tied to the 'after_war_training' king skill is skipped once the player's
			// KingdomTrainLeft is 0 or less.
			kingdomBuffList.ForEach(x => 
			{
				var kingdomBuffInfo = ConfigManager.inst.DB_KingdomBuff.Get(x.buffId);

				bool benefitValid = true;

				var kingSkillData = ConfigManager.inst.DB_KingSkill.GetByType("after_war_training");

				if(kingSkillData != null && kingSkillData.KingdomBuffId == x.buffId)
				{
					var param = DBManager.inst.DB_UserBenefitParam.Get(PlayerData.inst.uid);
					if(param != null && param.KingdomTrainLeft <= 0)
					{
						benefitValid = false;
					}

				}

				if(benefitValid && kingdomBuffInfo != null && kingdomBuffInfo.benefitId == benefitID)	
				{
					result += x.benefitValue;
				}
			});
		}

		// Option none returns here, so dragon table bonuses apply only when an option is passed.
		if (config == CalcOption.none)
			return result;
		
		// benfits stays null when the player or dragon data is missing, and each case below then
		// adds nothing.
		DragonData.DragonBenfitsInfo benfits = null;
		
		if (PlayerData.inst != null && PlayerData.inst.dragonData != null && PlayerData.inst.dragonData.benefits != null)
		{
			benfits = PlayerData.inst.dragonData.benefits;
		}
		
		// Walks the first five bits, and each set bit picks one dragon table. Example: config 5
		// matches at i = 0 and i = 2, adding this benefit's 'attack' and 'gather' entries.
		for (int i = 0; i < CALC_OPTION_COUNT; ++i)
		{
			if ((((int)config) & (1 << i)) > 0)
			{
				switch (1 << i)
				{
					case (int)CalcOption.dragonAttack:
						Dictionary <int, float> attackTable;
						if (benfits != null && benfits.datas.TryGetValue("attack", out attackTable) && attackTable != null)
						{
							if (attackTable.ContainsKey(benefitID))
								result += attackTable[benefitID];
						}
						break;
					case (int)CalcOption.dragonDefense:
						Dictionary<int, float> defenseTable;
						if (benfits != null && benfits.datas.TryGetValue("defend", out defenseTable) && defenseTable != null)
						{
							if (defenseTable.ContainsKey(benefitID))
								result += defenseTable[benefitID];
						}
						break;
				case (int)CalcOption.dragonAttackMonster:
					Dictionary<int, float> attackMonsterTable;
					if (benfits != null && benfits.datas.TryGetValue("attack_monster", out attackMonsterTable) && attackMonsterTable != null)
					{
						if (attackMonsterTable.ContainsKey(benefitID))
							result += attackMonsterTable[benefitID];
					}
					break;
					case (int)CalcOption.dragonGather:
						Dictionary<int, float> gatherTable;
						if (benfits != null && benfits.datas.TryGetValue("gather", out gatherTable) && gatherTable != null)
						{
							if (gatherTable.ContainsKey(benefitID))
								result += gatherTable[benefitID];
						}
						break;
				// dragonAll reads through GetBenefit instead of one named table, and its value is
				// added on top of any other set flags.
				case (int)CalcOption.dragonAll:
						if(benfits != null)
						{
							result += PlayerData.inst.dragonData.benefits.GetBenefit(benefitID);
						}
						break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Sums only the param1 local totals, with no kingdom buff or dragon extras; returns 0 for an
	/// unknown calc id.
	/// </summary>
	public float GetBenefitPercentage (string BenefitCalcID)
	{
		var abf = GetData (BenefitCalcID);
		
		if (abf == null)
			return 0;

		float a = 0;

		if (abf.param1 != null) {
			for (int i = 0; i < abf.param1.Length; i++) {
				
				if (!string.IsNullOrEmpty (abf.param1 [i]))
					a += DBManager.inst.DB_Local_Benefit.Get (abf.param1 [i]).total;
			}
		}

		return a;
	}

	/// <summary>
	/// Works like GetBenefitPercentage but sums the param2 totals.
	/// </summary>
	public float GetBenefitValue (string BenefitCalcID)
	{
		var abf = GetData (BenefitCalcID);
		
		if (abf == null)
			return 0;
		
		float a = 0;

		if (abf.param2 != null) {
			for (int i = 0; i < abf.param2.Length; i++) {
				
				if (!string.IsNullOrEmpty (abf.param2 [i]))
					a += DBManager.inst.DB_Local_Benefit.Get (abf.param2 [i]).total;
			}
		}

		return a;
	}



	/// <summary>
	/// Number of CalcOption bits GetOptionValue inspects; it must reach the highest flag, dragonAll
	/// = 1 &lt;&lt; 4.
	/// </summary>
	const int CALC_OPTION_COUNT = 5;

	/// <summary>
	/// get unit base class value 
	/// </summary>
	public enum UnitCalcType
	{
		/// <summary>
		/// Bit flags choosing which stats GetUnitFinalData computes. count = 256 is 1 &lt;&lt; 8,
		/// one past the highest flag, and matches no stat.
		/// </summary>
		upkeep 			= 1 << 0,
		trainingTime 	= 1 << 1,
		healingTime  	= 1 << 2,
		health			= 1 << 3,
		attack       	= 1 << 4,
		defense      	= 1 << 5,
		load	      	= 1 << 6,
		speed        	= 1 << 7,
		count = 256
	}

	public struct UnitFinalStruct
	{
		public float upkeep;
		public int trainingTime;
		public int healingTime;
		public int health;
		public int attack;
		public int defense;
		public float load;
		public float speed;
	}

	/// <summary>
	/// 255 sets all eight UnitCalcType bits, so the default computes every stat.
	/// </summary>
	public const UnitCalcType ALL_CALC = (UnitCalcType)255;

	/// <summary>
	/// Troop_Class_ID is cut from this offset to get the class part of the calc id.
	/// </summary>
	const int TROOP_CLASS_HEAD_INDEX = 6;

	const string UNIT_HEAD_CALC = "calc";
	const string UNIT_TAIL_UPKEEP = "upkeep";
	const string UNIT_TAIL_TRAINING_TIME = "training_time";
	const string UNIT_TAIL_HEALING_TIME = "healing_time";
	const string UNIT_TAIL_HEALTH = "health";
	const string UNIT_TAIL_ATTACK = "attack";
	const string UNIT_TAIL_DEFENSE = "defense";
	const string UNIT_TAIL_LOAD = "load";
	const string UNIT_TAIL_SPEED = "speed";


	/// <summary>
	/// One shared static result, cleared on each call: fields not requested and an unknown unit give 0.
	/// </summary>
	static UnitFinalStruct _unitFinalStruct;


	/// <summary>
	/// Runs each requested stat through GetFinalData with the id 'calc_&lt;class&gt;_&lt;stat&gt;'.
	/// Example: a Troop_Class_ID of 'ABCDEFcav' gives class 'cav' and the attack id
	/// 'calc_cav_attack'. The static result is replaced on each call and returned as a struct copy,
	/// so results callers already hold do not change.
	/// </summary>
	public UnitFinalStruct GetUnitFinalData(string unitId, UnitCalcType calcType = ALL_CALC)
	{
		var unitData = ConfigManager.inst.DB_Unit_Statistics.GetData (unitId);
		_unitFinalStruct = new UnitFinalStruct();

		if (unitData == null) 
		{
			D.error("Can't find the {0}'s info", unitId);
			return _unitFinalStruct;
		}

		// Troop_Class_ID must be at least six characters long, or Substring throws
		// ArgumentOutOfRangeException.
		string troopClass = unitData.Troop_Class_ID.Substring(TROOP_CLASS_HEAD_INDEX);

		if((calcType & UnitCalcType.upkeep) > 0)
		{
			_unitFinalStruct.upkeep = GetFinalData(unitData.Upkeep, string.Format("{0}_{1}_{2}", UNIT_HEAD_CALC, troopClass, UNIT_TAIL_UPKEEP));
		}

		if((calcType & UnitCalcType.trainingTime) > 0)
		{
			// Integer stats go through the int overload, so their benefit-adjusted values are
			// truncated.
			_unitFinalStruct.trainingTime = GetFinalData(unitData.Training_Time, string.Format("{0}_{1}_{2}", UNIT_HEAD_CALC, troopClass, UNIT_TAIL_TRAINING_TIME));
		}

		if((calcType & UnitCalcType.healingTime) > 0)
		{
			_unitFinalStruct.healingTime = GetFinalData(unitData.Heal_Time, string.Format("{0}_{1}_{2}", UNIT_HEAD_CALC, troopClass, UNIT_TAIL_HEALING_TIME));
		}

		if((calcType & UnitCalcType.health) > 0)
		{
			_unitFinalStruct.health = GetFinalData(unitData.Health, string.Format("{0}_{1}_{2}", UNIT_HEAD_CALC, troopClass, UNIT_TAIL_HEALTH));
		}

		if((calcType & UnitCalcType.attack) > 0)
		{
			_unitFinalStruct.attack = GetFinalData(unitData.Attack, string.Format("{0}_{1}_{2}", UNIT_HEAD_CALC, troopClass, UNIT_TAIL_ATTACK));
		}

		if((calcType & UnitCalcType.defense) > 0)
		{
			_unitFinalStruct.defense = GetFinalData(unitData.Defense, string.Format("{0}_{1}_{2}", UNIT_HEAD_CALC, troopClass, UNIT_TAIL_DEFENSE));
		}

		if((calcType & UnitCalcType.load) > 0)
		{
			_unitFinalStruct.load = GetFinalData((float)unitData.GatherCapacity, string.Format("{0}_{1}_{2}", UNIT_HEAD_CALC, troopClass, UNIT_TAIL_LOAD));
		}

		if((calcType & UnitCalcType.speed) > 0)
		{
			_unitFinalStruct.speed = GetFinalData(unitData.Speed, string.Format("{0}_{1}_{2}", UNIT_HEAD_CALC, troopClass, UNIT_TAIL_SPEED));
		}

		return _unitFinalStruct;
	}
}
