namespace Tween
{
    // Float constants for tween parameters, e.g. MathHelper.Pi * 0.25f as an elastic period.
    public static class MathHelper
    {
        public const float Pi = (float)System.Math.PI;
    }
}
