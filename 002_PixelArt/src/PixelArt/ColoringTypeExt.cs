/*
 * Extension predicates that each compare a ColoringType with one value. Coloring uses them to
 * decide premium unlocking and the daily bonus and subscription locks.
 */
namespace PixelArt
{
    public static class ColoringTypeExt
    {
        public static bool IsPremium(this ColoringType type)      => type == ColoringType.Premium;
        public static bool IsBlockingAds(this ColoringType type)  => type == ColoringType.BlockingAds;
        public static bool IsDailyBonus(this ColoringType type)   => type == ColoringType.DailyBonus;
        public static bool IsBlockingSubs(this ColoringType type) => type == ColoringType.BlockingSubs;
    }
}
