using System.Collections.Generic;

/// <summary>
/// The turn-based dragon-knight battle. The fighters take turns in their order: an enemy attacks
/// the local player's knight (or casts its skill) at once; the knight waits for AutoAttack, then
/// attacks its target or casts the skill UserSkill chose. The small round's results are worked out
/// then; when the hit lands (a Hit or SpellHit packet) the fighters it touches play them out, and
/// once each has sent its Finish the next turn starts on the next Process. The battle is over when
/// one side has no living fighter.
/// </summary>
public class BattleManager
{
	static BattleManager _instance;

	List<RoundPlayer> m_Players = new List<RoundPlayer>();
	List<RoundResult> m_Results;
	List<long> m_Waiting = new List<long>();
	int m_Turn = -1;
	int m_UserSkill;
	bool m_Landed;
	bool m_NextTurn;

	public static BattleManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BattleManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The fighter whose turn it is; null before the battle starts and after it is over.
	/// </summary>
	public RoundPlayer Trigger { get; private set; }

	/// <summary>
	/// The enemy the local player's knight hits.
	/// </summary>
	public long TargetId { get; private set; }

	/// <summary>
	/// Takes the fighters of the next battle in turn order (RoundPlayerCreater), their models set;
	/// they stand idle, and the first enemy is the target.
	/// </summary>
	public void Setup(List<RoundPlayer> players)
	{
		foreach (RoundPlayer player in m_Players)
		{
			player.StateMacine.Dispose();
		}
		m_Players = players;
		m_Results = null;
		m_Waiting.Clear();
		m_Turn = -1;
		m_UserSkill = 0;
		m_NextTurn = false;
		Trigger = null;
		TargetId = 0;
		foreach (RoundPlayer player in players)
		{
			player.StateMacine.SetState("guard_idle");
			if (TargetId == 0 && player is RoundPlayerEvil)
			{
				TargetId = player.PlayerId;
			}
		}
	}

	public void Start()
	{
		NextTurn();
	}

	public RoundPlayer GetPlayer(long playerId)
	{
		return m_Players.Find(player => player.PlayerId == playerId);
	}

	public RoundPlayer GetMyPlayer()
	{
		return m_Players.Find(player => player is RoundPlayerMoral);
	}

	public void ChangeTarget(long playerId)
	{
		TargetId = playerId;
	}

	/// <summary>
	/// The skill the knight casts on its next turn; 0 for a normal attack.
	/// </summary>
	public void UserSkill(int talentId)
	{
		m_UserSkill = talentId;
	}

	/// <summary>
	/// The knight acts, when it is its turn and it has not acted yet.
	/// </summary>
	public void AutoAttack()
	{
		if (Trigger is RoundPlayerMoral && m_Results == null)
		{
			Act(m_UserSkill);
		}
	}

	/// <summary>
	/// Runs each fighter's state step, then starts the next turn when the last one is done.
	/// </summary>
	public void Process()
	{
		foreach (RoundPlayer player in m_Players.ToArray())
		{
			player.StateMacine.Process();
		}
		if (m_NextTurn)
		{
			m_NextTurn = false;
			NextTurn();
		}
	}

	public void SendPacket(DragonKnightPacket packet)
	{
		if (m_Results == null)
		{
			return;
		}
		if (packet is DragonKnightPacketFinish)
		{
			m_Waiting.Remove(packet.PlayerId);
			m_NextTurn = m_Landed && m_Waiting.Count == 0;
			return;
		}
		if (m_Landed)
		{
			return;
		}
		m_Landed = true;
		foreach (RoundResult result in m_Results)
		{
			if (result.Type != RoundResult.ResultType.Rebound && !m_Waiting.Contains(result.Target.PlayerId))
			{
				m_Waiting.Add(result.Target.PlayerId);
				result.Target.StateMacine.SetState(result.Type == RoundResult.ResultType.Enhance ? "guard_enhance" : "guard_under_attack");
			}
		}
	}

	void NextTurn()
	{
		m_Results = null;
		m_Landed = false;
		m_Waiting.Clear();
		Trigger = null;
		if (!m_Players.Exists(player => player.IsAlive && player is RoundPlayerMoral) || !m_Players.Exists(player => player.IsAlive && player is RoundPlayerEvil))
		{
			return;
		}
		do
		{
			m_Turn = (m_Turn + 1) % m_Players.Count;
		}
		while (!m_Players[m_Turn].IsAlive);
		Trigger = m_Players[m_Turn];
		if (Trigger is RoundPlayerEvil)
		{
			Act(Trigger.ChooseSkill());
		}
	}

	/// <summary>
	/// A skill on oneself touches the trigger; else an enemy hits the knight, and the knight hits
	/// its target (the first living enemy when the target is dead).
	/// </summary>
	void Act(int skillId)
	{
		Trigger.SkillId = skillId;
		DragonKnightTalentInfo info = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(skillId);
		RoundPlayer target = Trigger is RoundPlayerEvil ? GetMyPlayer() : GetPlayer(TargetId);
		if (info != null && info.IsMyself())
		{
			target = Trigger;
		}
		else if (target == null || !target.IsAlive)
		{
			target = m_Players.Find(player => player.IsAlive && player is RoundPlayerEvil);
			TargetId = target.PlayerId;
		}
		m_Results = new SmallRoundResultCreater().CreateSmallRoundResults(Trigger, new List<RoundPlayer> { target });
		Trigger.StateMacine.SetState(skillId > 0 ? "guard_spell" : "guard_attack");
	}
}
