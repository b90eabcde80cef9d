/*
 * Backup setting, either Disabled (zero) or KeepPreviousCopy.
 */
namespace Hive.IO.Storages.PlatformFileSystem
{
    public enum BackupMode
    {
        Disabled = 0,
        KeepPreviousCopy = 1,
    }
}
