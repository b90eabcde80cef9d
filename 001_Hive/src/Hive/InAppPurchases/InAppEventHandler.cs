/*
 * Handler signature for in-app purchase events, taking a sender and the arguments.
 */
namespace Hive.InAppPurchases
{
    public delegate void InAppEventHandler(object sender, InAppEventArgs args);
}
