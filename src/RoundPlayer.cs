using DB;
using UnityEngine;

/// <summary>
/// A fighter of a dragon-knight battle: its stats, the skill it uses this turn (0: a normal
/// attack), its model's animation and animation-event receiver, and the state machine of its guard
/// states.
/// </summary>
public abstract class RoundPlayer
{
	public long PlayerId;
	public long Uid;
	public UserData UserData;
	public string Model;
	public int SkillId;

	public int Health;
	public int HealthMax;
	public int Mana;
	public int ManaMax;
	public int Speed;
	public int Damge;
	public int Strong;
	public int Defense;
	public int MagicDamge;
	public int NatureDamge;
	public int FireDamge;
	public int WaterDamge;
	public int Intelligent;
	public int Rebund;
	public int Constitution;
	public int Aromor;
	public int MPRecover;
	public int HPRecover;

	public Animation Animation;
	public GuardEventReceiver Receiver;
	public StateMachine StateMacine = new StateMachine();

	int[] m_Skills = new int[0];

	public bool IsAlive
	{
		get { return Health > 0; }
	}

	/// <summary>
	/// Called once the stats are set: a maximum not set is the current value.
	/// </summary>
	public void Init()
	{
		if (HealthMax <= 0)
		{
			HealthMax = Health;
		}
		if (ManaMax <= 0)
		{
			ManaMax = Mana;
		}
	}

	/// <summary>
	/// Sets the current health or mana, within 0 and the maximum.
	/// </summary>
	public void SetCurrentValue(DragonKnightAttibute.Type type, int value)
	{
		if (type == DragonKnightAttibute.Type.Health)
		{
			Health = Mathf.Clamp(value, 0, HealthMax);
		}
		else if (type == DragonKnightAttibute.Type.MP)
		{
			Mana = Mathf.Clamp(value, 0, ManaMax);
		}
	}

	public void SetSkills(int[] skills)
	{
		m_Skills = skills;
	}

	/// <summary>
	/// The first of its skills whose mana it has; 0 (a normal attack) when there is none.
	/// </summary>
	public int ChooseSkill()
	{
		foreach (int skillId in m_Skills)
		{
			DragonKnightTalentInfo info = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(skillId);
			if (info != null && info.manaCost <= Mana)
			{
				return skillId;
			}
		}
		return 0;
	}

	/// <summary>
	/// At the start of a small round a living fighter recovers its health and mana per round.
	/// </summary>
	public void SmallRoundStart()
	{
		if (IsAlive)
		{
			Health = Mathf.Min(HealthMax, Health + HPRecover);
			Mana = Mathf.Min(ManaMax, Mana + MPRecover);
		}
	}

	/// <summary>
	/// Changes the health by the value (negative for damage), within 0 and the maximum.
	/// </summary>
	public void SetHurt(int value)
	{
		Health = Mathf.Clamp(Health + value, 0, HealthMax);
	}
}
