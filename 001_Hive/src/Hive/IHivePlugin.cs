/*
 * A named plugin with a Configure step and a Run step that receives a host context.
 */
namespace Hive
{
    public interface IHivePlugin
    {
        string Name { get; }

        void Configure();
        void Run(IHostRunningContext context);
    }
}
