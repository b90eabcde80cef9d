/*
 * Marker attribute with no data, for tagging serialized fields so that a property drawer can pick
 * them out.
 */
using UnityEngine;

namespace Hive
{
    //===========================================

    public class EnumFlagsAttribute : PropertyAttribute
    {
        public EnumFlagsAttribute() { }
    }
}
