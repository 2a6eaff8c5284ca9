/*
 * Base for the guard states that a player's state machine switches between by Key; each holds the
 * RoundPlayer given to its constructor and leaves every callback abstract.
 */
using UnityEngine;
using System.Collections;

public abstract class AbstractGuardState : IState
{
    public abstract string Key { get; }

    public abstract Hashtable Data { get; set; }

    public abstract void OnEnter();

    public abstract void OnProcess();

    public abstract void OnExit();

    public abstract void Dispose();

    /// <summary>
    /// Set only by the constructor and never reassigned, so a state stays bound to one player.
    /// </summary>
    private RoundPlayer _player;

    public RoundPlayer Player
    {
        get { return _player; }
    }

    public AbstractGuardState(RoundPlayer player)
    {
        _player = player;
    }
}
