using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

/// <summary>
/// The turn-based dragon-knight battle. The fighters take turns in their order: an enemy attacks
/// the local player's knight (or casts its skill) at once; the knight, on the next Process (or at
/// AutoAttack), attacks its target or casts the skill UserSkill chose. The small round's results
/// are worked out then; when the hit lands (a Hit or SpellHit packet) the fighters it touches play
/// them out, and once each has sent its Finish the next turn starts on the next Process. The battle
/// is over when one side has no living fighter: a fighter of the other side is the winner, and a
/// battle against a rival player opens its result.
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
	// Damage dealt and health healed by the knight's side [0] and by its enemies [1].
	int[] m_Damage = new int[2];
	int[] m_Heal = new int[2];

	/// <summary>
	/// Called with the fighter whose turn starts.
	/// </summary>
	public event Action<RoundPlayer> onTurnStarted;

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
	/// A living fighter of the side that won; null until the battle is over.
	/// </summary>
	public RoundPlayer Winner { get; private set; }

	/// <summary>
	/// The rounds begun, a round being each living fighter's turn.
	/// </summary>
	public int Rounds { get; private set; }

	/// <summary>
	/// Takes the fighters of the next battle in turn order (RoundPlayerCreater); the enemies without
	/// a model get theirs from its prefab in the room, those of the last battle are removed. They
	/// stand idle, and the first enemy is the target.
	/// </summary>
	public void Setup(List<RoundPlayer> players)
	{
		foreach (RoundPlayer player in m_Players)
		{
			player.StateMacine.Dispose();
			if (player.Animation && !players.Contains(player))
			{
				UnityEngine.Object.Destroy(player.Animation.gameObject);
			}
		}
		m_Players = players;
		m_Results = null;
		m_Waiting.Clear();
		m_Turn = -1;
		m_UserSkill = 0;
		m_NextTurn = false;
		Trigger = null;
		TargetId = 0;
		Winner = null;
		Rounds = 0;
		m_Damage = new int[2];
		m_Heal = new int[2];
		foreach (RoundPlayer player in players)
		{
			if (player is RoundPlayerEvil && player.Animation == null)
			{
				CreateModel(player, players.IndexOf(player));
			}
			player.StateMacine.SetState("guard_idle");
			if (TargetId == 0 && player is RoundPlayerEvil)
			{
				TargetId = player.PlayerId;
			}
		}
	}

	/// <summary>
	/// The fighter's model (its Animation, GuardEventReceiver and "Action" attach point) from the
	/// prefab its Model names, standing on the room's ground.
	/// </summary>
	void CreateModel(RoundPlayer player, int place)
	{
		GameObject prefab = (GameObject)AssetManager.Instance.HandyLoad(DragonKnightUtils.NPC_PATH + player.Model, typeof(GameObject));
		GameObject model = UnityEngine.Object.Instantiate(prefab, DragonKnightSystem.Instance.Controller.RoomHud.RoomGroundTransform);
		model.transform.localPosition = new Vector3(2 * place, 0, 0);
		player.Animation = model.GetComponent<Animation>();
		player.Receiver = model.GetComponent<GuardEventReceiver>();
		player.Receiver.Player = player;
	}

	/// <summary>
	/// The battle HUD shows the speed and quick-battle buttons that the player's VIP privileges
	/// give, and the first turn starts.
	/// </summary>
	public void Start()
	{
		DragonKnightSystem.Instance.Controller.BattleHud.ShowSpeedAndQuickBattle();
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
	/// The knight acts on its turn; then each fighter's state step runs, and the next turn starts
	/// when the last one is done.
	/// </summary>
	public void Process()
	{
		AutoAttack();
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
			End();
			return;
		}
		do
		{
			m_Turn = (m_Turn + 1) % m_Players.Count;
			if (m_Turn == 0)
			{
				Rounds++;
			}
		}
		while (!m_Players[m_Turn].IsAlive);
		Trigger = m_Players[m_Turn];
		if (onTurnStarted != null)
		{
			onTurnStarted(Trigger);
		}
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
		foreach (RoundResult result in m_Results)
		{
			if (result.Type == RoundResult.ResultType.Enhance)
			{
				m_Heal[Trigger is RoundPlayerMoral ? 0 : 1] += result.Value;
			}
			else
			{
				m_Damage[result.Target is RoundPlayerMoral ? 1 : 0] -= result.Value;
			}
		}
		Trigger.StateMacine.SetState(skillId > 0 ? "guard_spell" : "guard_attack");
	}

	/// <summary>
	/// The battle is over: a living fighter is the winner; against a rival player the result shows
	/// both sides' damage and healing and the rounds.
	/// </summary>
	void End()
	{
		Winner = m_Players.Find(player => player.IsAlive);
		RoundPlayer rival = m_Players.Find(player => player is RoundPlayerEvil && player.Uid > 0);
		if (rival == null)
		{
			return;
		}
		UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPResultPopup", new DragonKnightPVPResultPopup.Parameter
		{
			source = PlayerData.inst.userData,
			sourceDK = PlayerData.inst.dragonKnightData,
			sourceDamage = m_Damage[0],
			sourceHeal = m_Heal[0],
			target = rival.UserData,
			targetDK = DB.DBManager.inst.DB_DragonKnight.GetDragonKnightData(rival.Uid),
			targetDamage = m_Damage[1],
			targetHeal = m_Heal[1],
			win = Winner is RoundPlayerMoral,
			totalRounds = Rounds
		});
	}
}
