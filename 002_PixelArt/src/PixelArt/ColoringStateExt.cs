/*
 * Extension predicates that each compare a ColoringState with one value, so callers can write
 * state.IsInactive() instead of an equality check.
 */
namespace PixelArt
{
    public static class ColoringStateExt
    {
        public static bool IsInactive(this ColoringState state)  => state == ColoringState.Inactive;
        public static bool InWork(this ColoringState state)      => state == ColoringState.InWork;
        public static bool IsCompleted(this ColoringState state) => state == ColoringState.Completed;
    }
}
