/// <summary>
/// A fighter against the local player: a dungeon monster or a rival player's knight.
/// </summary>
public class RoundPlayerEvil : RoundPlayer
{
	public RoundPlayerEvil()
	{
		StateMacine.Add(new GuardStateIdleEvil(this));
		StateMacine.Add(new GuardStateAttackEvil(this));
		StateMacine.Add(new GuardStateSpellEvil(this));
		StateMacine.Add(new GuardStateEnhanceEvil(this));
		StateMacine.Add(new GuardStateUnderAttackEvil(this));
		StateMacine.Add(new GuardStateDeathEvil(this));
		StateMacine.Add(new GuardStateDeathEndEvil(this));
	}
}
