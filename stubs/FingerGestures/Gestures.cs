// Stand-in for the FingerGestures gesture events: a tap at a screen position, and a drag with the
// phase it is in.
using UnityEngine;

public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended
}

public abstract class Gesture
{
    /// <summary>
    /// The screen position of the gesture.
    /// </summary>
    public Vector2 Position { get; set; }
}

public class TapGesture : Gesture
{
}

public class DragGesture : Gesture
{
    /// <summary>
    /// Started on the first frame of the drag, Updated while it moves, Ended when it stops.
    /// </summary>
    public ContinuousGesturePhase Phase { get; set; }
}
