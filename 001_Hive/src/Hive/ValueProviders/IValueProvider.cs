/*
 * A typed value holder that also exposes the value untyped through ValueObj.
 */
namespace Hive.ValueProviders
{
    public interface IValueProvider<TValue> : IValueObjProvider
    {
        TValue Value { get; set; }
    }
}
