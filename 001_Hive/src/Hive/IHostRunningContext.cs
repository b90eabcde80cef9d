/*
 * The context given to a plugin's Run, with a single RunNext call.
 */
namespace Hive
{
    public interface IHostRunningContext
    {
        void RunNext();
    }
}
