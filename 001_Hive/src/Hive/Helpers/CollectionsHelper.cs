/*
 * Count-based emptiness checks for non-generic collections: IsEmpty dereferences its argument and
 * throws on null, while IsNullOrEmpty counts null as empty.
 */
using System.Collections;

namespace Hive.Helpers
{
    public static class CollectionsHelper
    {
        public static bool IsEmpty(ICollection collection)
        {
            return collection.Count == 0;
        }

        public static bool IsNullOrEmpty(ICollection collection)
        {
            return collection == null || collection.Count == 0;
        }
    }
}
