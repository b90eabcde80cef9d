/*
 * Shows by scaling the transform to 1 with an elastic ease and hides by scaling to 0 with an
 * exponential ease, each over 0.3 seconds, once the base control accepts the change.
 */
using Tween;

public class ShowHideScaleControl : ShowHideControl {
   
    protected override void Awake()
    {
        base.Awake();
        if (Target == null)
        {
            Target = transform.GetTweenTarget();
        }
    }

    public override bool Show(bool force = false)
    {
        if (!base.Show(force))
        {
            return false;
        }

        // As in the other subclasses, the final action clears _tween so later calls are accepted.
        _tween = new Tween.Sequence(
            new EaseElasticOut(new ScaleTo(1f, 0.3f, Axes.Y | Axes.X | Axes.Z),MathHelper.Pi*0.25f),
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
            new EaseExponentialIn(new ScaleTo(0f, 0.3f, Axes.Y | Axes.X | Axes.Z)),
            new Tween.InvokeAction(() => { _tween = null; }, false));
        Target.RunTween(this._tween);
        return true;
    }
}
