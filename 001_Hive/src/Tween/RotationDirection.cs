namespace Tween
{
    // The way RotationTo turns to its end angles. Default and SHORTEST are aliases of ShortestArc;
    // BackwardsVisible is the positive turn (Counterclockwise), the long way round when the short
    // way is negative, so the back of the model passes into view.
    public enum RotationDirection
    {
        ShortestArc = 0,
        Clockwise = 1,
        Counterclockwise = 2,
        SHORTEST = ShortestArc,
        Default = ShortestArc,
        BackwardsVisible = Counterclockwise
    }
}
