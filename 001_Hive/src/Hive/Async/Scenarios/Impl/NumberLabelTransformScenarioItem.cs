/*
 * An empty class holding only a parameterless constructor.
 */
namespace Hive.Async.Scenarios.Impl
{
    public class NumberLabelTransformScenarioItem
    {
        public NumberLabelTransformScenarioItem()
        {
        }

    }
}
