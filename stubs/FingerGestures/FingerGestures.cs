// Stand-in for the FingerGestures input library: the global touch filter and the fingers, which
// are touches on a mobile platform and mouse buttons elsewhere.
using UnityEngine;

public class FingerGestures
{
    /// <summary>
    /// Says whether the finger's touch at the screen position may start gestures.
    /// </summary>
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    const int MaxTouches = 5;
    const int MaxMouseButtons = 3;

    static Finger[] s_Fingers;

    public static GlobalTouchFilterDelegate GlobalTouchFilter;

    /// <summary>
    /// The finger of the index, or null when the index is out of the fingers' range.
    /// </summary>
    public static Finger GetFinger(int index)
    {
        Finger[] fingers = Fingers();
        if (index < 0 || index >= fingers.Length)
        {
            return null;
        }
        return fingers[index];
    }

    static Finger[] Fingers()
    {
        bool touch = Application.isMobilePlatform;
        if (s_Fingers == null || s_Fingers.Length == 0 || s_Fingers[0].IsTouch != touch)
        {
            s_Fingers = new Finger[touch ? MaxTouches : MaxMouseButtons];
            for (int i = 0; i < s_Fingers.Length; i++)
            {
                s_Fingers[i] = new Finger(i, touch);
            }
        }
        return s_Fingers;
    }

    /// <summary>
    /// One touch, or one mouse button.
    /// </summary>
    public class Finger
    {
        readonly int m_Index;
        readonly bool m_IsTouch;

        public Finger(int index, bool isTouch)
        {
            m_Index = index;
            m_IsTouch = isTouch;
        }

        public int Index
        {
            get { return m_Index; }
        }

        public bool IsTouch
        {
            get { return m_IsTouch; }
        }
    }
}
