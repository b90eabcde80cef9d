/*
 * Supplies a prefab's path through GetPrefabPath.
 */
namespace Hive.Singletons
{
    public interface IPrefabPath
    {
        string GetPrefabPath();
    }
}
