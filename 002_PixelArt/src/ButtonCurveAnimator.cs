/*
 * Plays a scale animation on a view when its Button is pressed and released, queueing the tweens
 * so each plays to the end before the next starts. The press and release handlers enqueue eased
 * ScaleTo tweens on the X and Y axes. Play runs one tween at a time, and each finished tween calls
 * Play(true) to take the next. When a release has to wait behind a running tween, later presses
 * and releases are ignored until the queue drains.
 */
using System;
using UnityEngine;
using Tween;
using System.Collections.Generic;

[RequireComponent(typeof(Button))]
[DisallowMultipleComponent]
public class ButtonCurveAnimator : MonoBehaviour
{
    public Transform View;
    public string PressCurve = "ButtonDown";
    public float PressScale = 0.9f;
    public float PressTime = 0.3f;
    public string ReleaseCurve = "ButtonUp";
    public float ReleaseScale = 1.1f;
    public float ReleaseTime = 0.3f;
    /// <summary>
    /// True while a queued tween is running; it is reset only when Play finds the queue empty.
    /// </summary>
    private bool _played;
    private bool _lock;

    private Queue<TweenFiniteTime> _tweens = new Queue<TweenFiniteTime>();

    private void Start()
    {
        if (View == null)
        {
            View = transform;
        }
        Button button = GetComponent<Button>();
        button.OnPressEffect += OnPress;
        button.OnReleaseEffect += OnRelease;
    }

    private void OnPress(object sender, EventArgs e)
    {
        if (!_lock)
        {
            Play(new EaseCurve(PressCurve, new ScaleTo(PressScale, PressTime, Axes.X | Axes.Y)));
        }
    }

    private void OnRelease(object sender, EventArgs e)
    {
        if (!_lock)
        {
            Play(new EaseCurve(ReleaseCurve, new ScaleTo(ReleaseScale, ReleaseTime, Axes.X | Axes.Y)));
        }
        
        // A count of 1 means this release tween is waiting behind one that is still playing. For
        // example, a quick tap enqueues the press, which starts at once, and then the release,
        // which waits, so input stays locked until both finish.
        if (!_lock && _tweens.Count == 1)
        {
            _lock = true;
        }
    }

    private void Play(TweenFiniteTime tween)
    {
        _tweens.Enqueue(tween);
        Play();
    }

    private void Play(bool force = false)
    {
        if (!force && _played)
        {
            return;
        }

        _played = true;
        if (_tweens.Count != 0)
        {
            View.RunTween(
                new Sequence(
                    _tweens.Dequeue(),
                    new InvokeAction(() =>
                    {
                        Play(true);
                    })
                )
            );
        }
        else
        {
            _played = false;
            _lock = false;
        }
    }
}
