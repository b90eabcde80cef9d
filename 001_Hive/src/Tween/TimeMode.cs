namespace Tween
{
    // The clock a tween runs on. Default lets TweenManager choose (see IgnoreTimeScaleByDefault);
    // Time follows Time.timeScale, UnscaledTime ignores it. The other names are aliases.
    public enum TimeMode
    {
        Default = 0,
        Time = 1,
        UnscaledTime = 2,
        Scaled = Time,
        GameTime = Time,
        RealTime = UnscaledTime
    }
}
