/*
 * Event handler types; the generic form adds a typed data value.
 */
namespace Facebook.Unity
{
    public delegate void FBEventHandler(FBEventArgs args);
    public delegate void FBEventHandler<T>(FBEventArgs args, T data);
}
