using System.Collections.Generic;

/// <summary>
/// Holds one state per key; SetState leaves the current state and enters the one of the key,
/// Process runs the current state's step.
/// </summary>
public class StateMachine
{
	Dictionary<string, IState> m_States = new Dictionary<string, IState>();

	public IState CurrentState { get; private set; }

	public void Add(IState state)
	{
		m_States[state.Key] = state;
	}

	/// <summary>
	/// An unknown key leaves the current state as it is.
	/// </summary>
	public void SetState(string key)
	{
		IState next;
		if (!m_States.TryGetValue(key, out next))
		{
			D.warn("[StateMachine] no state {0}", key);
			return;
		}
		if (CurrentState != null)
		{
			CurrentState.OnExit();
		}
		CurrentState = next;
		next.OnEnter();
	}

	public void Process()
	{
		if (CurrentState != null)
		{
			CurrentState.OnProcess();
		}
	}

	public void Dispose()
	{
		foreach (IState state in m_States.Values)
		{
			state.Dispose();
		}
		CurrentState = null;
	}
}
