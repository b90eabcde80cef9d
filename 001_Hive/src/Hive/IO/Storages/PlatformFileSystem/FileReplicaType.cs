/*
 * The current, backup and temporary replicas of a stored file.
 */
namespace Hive.IO.Storages.PlatformFileSystem
{
    public enum FileReplicaType
    {
        Current = 0,
        Backup,
        Temp,
    }
}
