// Stand-in for the haptics plug-in's HapticFeedback: the device's taptic engine. A call does
// nothing here, as on a device without one.
public static partial class HapticFeedback
{
    public enum HapticForce
    {
        ImpactLight
    }

    public enum NotificationType
    {
        Error
    }

    public static void DoHaptic(HapticForce force)
    {
    }

    public static void DoHaptic(NotificationType type)
    {
    }
}
