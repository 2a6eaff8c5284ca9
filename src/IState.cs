using System.Collections;

/// <summary>
/// A state of a StateMachine, known by its Key.
/// </summary>
public interface IState
{
	string Key { get; }

	Hashtable Data { get; set; }

	void OnEnter();

	void OnProcess();

	void OnExit();

	void Dispose();
}
