/*
 * Product fetch states; Available is an alias that shares Updated's value.
 */
namespace Hive.InAppPurchases
{
    public enum InAppProductState
    {
        NotFetched = 0,
        OutOfDate,
        Updated,
        Available = Updated,
    }
}
