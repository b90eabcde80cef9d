/*
 * An operation whose completion is checked by polling IsComplete.
 */
namespace Hive.Async
{
    public interface IAsyncOperation
    {
        bool IsComplete();
    }
    
}
