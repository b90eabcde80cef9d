/*
 * Fades a sprite in or out over 0.3 seconds once the base control accepts the state change.
 */
using Hive.RectGraphics;
using Tween;

public class ShowHideAlphaControl : ShowHideControl {

    protected override void Awake()
    {
        base.Awake();
        if(Target == null)
        {
            // Uses the sprite's tween target when none is assigned.
            Target = gameObject.GetComponent<TkSprite>().GetTweenTarget();
        }
    }

    public override bool Show(bool force = false)
    {
        if (!base.Show(force))
        {
            return false;
        }

        // The trailing action clears _tween when the fade ends, which lets the base accept the
        // next Show or Hide without force.
        _tween = new Tween.Sequence(
            new EaseExponentialOut(new OpacityTo(1.0f, 0.3f)),
            new Tween.InvokeAction(() => { _tween = null; }, false));
        Target.RunTween(this._tween);
        return true;
    }

    public override bool Hide(bool force = false)
    {
        if (!base.Hide(force))
        {
            return false;
        }

        _tween = new Tween.Sequence(
            new EaseExponentialIn(new OpacityTo(0.0f, 0.3f)),
            new Tween.InvokeAction(() => { _tween = null; }, false));
        Target.RunTween(this._tween);
        return true;
    }
}
