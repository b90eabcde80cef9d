namespace Tween
{
    // A tween that ends after a known time, so Sequence, Union and Repeat can lay it out.
    public abstract class TweenFiniteTime : BaseTween
    {
        public abstract float Duration { get; }
    }
}
