/*
 * Button that scales View, which defaults to its own transform, to PressScale on press and back to
 * ReleaseScale on release, using exponential eases. Play stops any running scale tween before
 * starting the next, so a quick release overrides an unfinished press. Reset, run in the editor,
 * adds a BoxCollider2D when neither the Collider field nor the object has a Collider2D.
 */
using Tween;
using UnityEngine;

public class ScaleButton : Button
{
    public float PressScale = 0.9f;
    public float ReleaseScale = 1f;
    public bool Blocked;
    public Transform View;

    private Tween.TweenFiniteTime _tween;

    void Reset()
    {
        var existingCollider = GetComponent<Collider2D>();
        if (Collider == null && existingCollider == null)
        {
            Collider = gameObject.AddComponent<BoxCollider2D>();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (View == null)
        {
            View = transform;
        }
    }

    protected override void PressEffect()
    {
        Play(new Tween.EaseExponentialOut(new Tween.ScaleTo(PressScale, 0.3f, Tween.Axes.All)));
        base.PressEffect();
    }

    protected override void ReleaseEffect()
    {
        Play(new Tween.EaseExponentialIn(new Tween.ScaleTo(ReleaseScale, 0.25f, Tween.Axes.All)));
        base.ReleaseEffect();
    }

    void Play(Tween.TweenFiniteTime tween)
    {
        StopOldTween();
        _tween = tween;
        View.RunTween(_tween);
    }

    void StopOldTween()
    {
        if (_tween != null)
        {
            View.StopTween(_tween);
            _tween = null;
        }
    }
}
