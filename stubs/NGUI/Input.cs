// Stand-in for the NGUI widget library: UICamera (the touches and mouse buttons, and Notify,
// which sends an event message such as "OnClick" to an object as a tap would) and the controls
// that answer those events or hold a value: buttons, event triggers, toggles, inputs and bars.
// Nothing is hit by a real touch: a test or the host clicks with UIButton.Click() or
// UICamera.Notify(go, "OnClick", null), and presses with UICamera.Notify(go, "OnPress", true/false).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// A touch or mouse button: the object under it and the object it drags.
    /// </summary>
    public class MouseOrTouch
    {
        public GameObject current;
        public GameObject dragged;
    }

    static readonly Dictionary<int, MouseOrTouch> s_Touches = new Dictionary<int, MouseOrTouch>();
    static readonly MouseOrTouch[] s_Mouse = { new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch() };

    /// <summary>
    /// The touch of that finger id, made on first use.
    /// </summary>
    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (!s_Touches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            s_Touches[id] = touch;
        }
        return touch;
    }

    /// <summary>
    /// Mouse button 0, 1 or 2.
    /// </summary>
    public static MouseOrTouch GetMouse(int button)
    {
        return s_Mouse[button];
    }

    /// <summary>
    /// Sends the event message to every script of an active object, as NGUI does for a tap.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIButton : MonoBehaviour
{
    /// <summary>
    /// The button whose onClick list is running, else null.
    /// </summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mIsEnabled = true;

    /// <summary>
    /// A button that is not enabled ignores clicks.
    /// </summary>
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    /// <summary>
    /// Clicks the button: "OnClick" goes to every script of its object.
    /// </summary>
    public void Click()
    {
        UICamera.Notify(gameObject, "OnClick", null);
    }

    /// <summary>
    /// Runs onClick with current set. A handler that throws leaves current set; the game clears
    /// it in its exception handler.
    /// </summary>
    protected virtual void OnClick()
    {
        if (current != null || !isEnabled)
        {
            return;
        }
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIEventTrigger : MonoBehaviour
{
    /// <summary>
    /// The trigger whose list is running, else null.
    /// </summary>
    public static UIEventTrigger current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    void OnClick()
    {
        Execute(onClick);
    }

    /// <summary>
    /// A press runs onPress, its release onRelease.
    /// </summary>
    void OnPress(bool pressed)
    {
        Execute(pressed ? onPress : onRelease);
    }

    void Execute(List<EventDelegate> list)
    {
        if (current != null || !enabled)
        {
            return;
        }
        current = this;
        EventDelegate.Execute(list);
        current = null;
    }
}

/// <summary>
/// A check box, or a tab of a group: in a group other than 0, at most one toggle is on, and a
/// click on the one that is on leaves it on.
/// </summary>
public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> s_Enabled = new List<UIToggle>();

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] bool mIsActive;

    /// <summary>
    /// The enabled toggle of the group that is on, else null.
    /// </summary>
    public static UIToggle GetActiveToggle(int group)
    {
        foreach (UIToggle t in s_Enabled)
        {
            if (t != null && t.group == group && t.mIsActive)
            {
                return t;
            }
        }
        return null;
    }

    public bool value
    {
        get { return mIsActive; }
        set { Set(value); }
    }

    /// <summary>
    /// Turns the toggle on or off; turning it on turns the others of its group off. onChange runs
    /// on each toggle whose value changed.
    /// </summary>
    public void Set(bool state)
    {
        if (mIsActive == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (UIToggle t in s_Enabled.ToArray())
            {
                if (t != this && t.group == group)
                {
                    t.Set(false);
                }
            }
        }
        mIsActive = state;
        EventDelegate.Execute(onChange);
    }

    void OnEnable()
    {
        s_Enabled.Add(this);
    }

    void OnDisable()
    {
        s_Enabled.Remove(this);
    }

    void OnClick()
    {
        if (enabled && !(group != 0 && mIsActive))
        {
            Set(!mIsActive);
        }
    }
}

/// <summary>
/// A text field. Setting a different value runs onChange.
/// </summary>
public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>
    /// The hint shown while the field is empty.
    /// </summary>
    public string defaultText = "";

    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value)
            {
                return;
            }
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>
/// A progress bar: value from 0 to 1. Setting a different value runs onChange.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v)
            {
                return;
            }
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}
