/*
 * An untyped read-write value holder that exposes its value as object.
 */
namespace Hive.ValueProviders
{
    public interface IValueObjProvider
    {
        object ValueObj { get; set; }
    }
}
