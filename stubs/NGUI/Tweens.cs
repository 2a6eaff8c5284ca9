// Stand-in for the NGUI widget library: tweens. A tween runs in its Update on the frame loop,
// moving its factor from 0 to 1 over `duration` seconds of unscaled time; a Once tween then
// stops (is disabled) and runs onFinished, a Loop tween starts again, a PingPong tween goes back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;

    /// <summary>
    /// The tween of that type on the object (added if missing), started from its beginning over
    /// the duration, playing once; the caller sets from/to and may change the style.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.style = Style.Once;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.enabled = true;
        return comp;
    }

    void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        mFactor += step * mDirection;
        bool finished = false;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        else if (style == Style.Once && mFactor >= 1f)
        {
            mFactor = 1f;
            finished = true;
        }
        OnUpdate(Mathf.Clamp01(mFactor));
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>
    /// Applies the tween at that factor (0 = from, 1 = to).
    /// </summary>
    protected abstract void OnUpdate(float factor);
}

/// <summary>
/// Fades the alpha of the widget on its object (or the first one under it).
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>();
        if (widget != null)
        {
            widget.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}
