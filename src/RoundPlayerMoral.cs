/// <summary>
/// The local player's knight. It has no model of its own in the room: its effects play on the
/// battle scene.
/// </summary>
public class RoundPlayerMoral : RoundPlayer
{
	long m_Vfx = -1;

	public RoundPlayerMoral()
	{
		StateMacine.Add(new GuardStateIdleMoral(this));
		StateMacine.Add(new GuardStateAttackMoral(this));
		StateMacine.Add(new GuardStateSpellMoral(this));
		StateMacine.Add(new GuardStateEnhanceMoral(this));
		StateMacine.Add(new GuardStateUnderAttackMoral(this));
		StateMacine.Add(new GuardStateDeathMoral(this));
	}

	/// <summary>
	/// Plays the effect on the battle scene, in place of the one playing.
	/// </summary>
	public void PlayerVFX(string path)
	{
		StopVFX();
		m_Vfx = VfxManager.Instance.CreateAndPlay(path, DragonKnightSystem.Instance.Controller.BattleScene);
	}

	public void StopVFX()
	{
		VfxManager.Instance.Delete(m_Vfx);
		m_Vfx = -1;
	}
}
