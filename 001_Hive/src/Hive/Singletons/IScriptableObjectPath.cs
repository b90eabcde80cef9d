/*
 * Supplies the folder and object name that locate a scriptable object.
 */
namespace Hive.Singletons
{
    public interface IScriptableObjectPath
    {		
        string GetFolder();
        string GetObjectName();
    }
}
