/*
 * Callback signature that receives the loaded RootObject.
 */
namespace Hive
{
    public delegate void RootLoadedHandler(RootObject root);
}
