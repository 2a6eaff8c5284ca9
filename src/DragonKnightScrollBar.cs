/*
 * Animates a bar's width toward a clamped progress value. SetProgress marks the bar dirty, then
 * Update snapshots the current width, waits _delay seconds, and interpolates linearly over
 * _duration before raising OnTweenFinished.
 */
using System;
using UnityEngine;

public class DragonKnightScrollBar : MonoBehaviour
{
    public Action OnTweenFinished;
    
    [SerializeField]
    private UISpriteMesh _spriteMesh;
    [SerializeField]
    private int _maxWidth = 100;
    [SerializeField]
    private int _minWidth;
    [SerializeField]
    private float _duration = 0.1f;
    [SerializeField]
    private float _delay = 0.5f;
    [SerializeField]
    private int _threshold;

    private float _progress = 1f;

    private bool _dirty = false;
    private bool _tween = false;
    
    private float _start = 0f;
    private int _sourceWidth;
    private int _targetWidth;

    void Start()
    {
        _dirty = true;
    }

    void Update()
    {
        if(!_spriteMesh)
        {
            return;
        }

        float now = Time.realtimeSinceStartup;
        if (_dirty)
        {
            _dirty = false;
            _sourceWidth = _spriteMesh.width;
            // The target is progress times the max width, floored at the min width. With max 100
            // and min 10, progress 0.35 gives 35 and progress 0.05 gives 10.
            _targetWidth = Mathf.Max((int)(_progress * _maxWidth), _minWidth);
            _tween = true;
            _start = now;
        }
        
        if (_tween)
        {
            // Elapsed real time is scaled by the current timeScale, so pausing the game stalls the
            // tween.
            float timeDelta = (now - _start) * Time.timeScale;
            if (timeDelta > _delay)
            {
                timeDelta -= _delay;
                // A duration of zero or less ends the tween at once, snapping to the target.
                float factor = (_duration <= 0f ? 1f : timeDelta / _duration);
                if (factor >= 1f)
                {
                    _tween = false;
                    this.SetWidth(_targetWidth);
                    if(OnTweenFinished != null)
                    {
                        OnTweenFinished();
                    }
                }
                else
                {
                    float width = _sourceWidth + factor * (_targetWidth - _sourceWidth);
                    this.SetWidth((int)width);
                }
            }
        }
    }

    private void SetWidth(int width)
    {
        if(_spriteMesh)
        {
            _spriteMesh.width = width;

            // Narrow bars switch to simple fill at or below the threshold and use sliced fill
            // above it.
            if(_spriteMesh.width <= _threshold)
            {
                _spriteMesh.fillType = UISpriteMesh.FillType.Simple;
            }
            else
            {
                _spriteMesh.fillType = UISpriteMesh.FillType.Sliced;
            }
        }
    }

    public void SetProgress(float progress)
    {
        progress = Mathf.Clamp(progress, 0f, 1f);
        // Setting the same clamped value again does not restart the tween.
        if(_progress != progress)
        {
            _progress = progress;
            _dirty = true;
        }
    }

    public float GetProgress()
    {
        return _progress;
    }

    public void Reset()
    {
        // Sets the width straight to the maximum with no tween, and leaves _progress unchanged.
        SetWidth(_maxWidth);
    }
}
