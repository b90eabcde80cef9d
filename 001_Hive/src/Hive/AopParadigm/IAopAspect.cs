/*
 * An aspect identified by Id that gets an OnRegister call.
 */
namespace Hive.AopParadigm
{
    public interface IAopAspect
    {
        string Id { get; }
        void OnRegister();
    }
}
