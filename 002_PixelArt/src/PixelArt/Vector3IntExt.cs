/*
 * Bounds test for voxel coordinates: inside [0, size) on every axis.
 */
using UnityEngine;

namespace PixelArt
{
    public static class Vector3IntExt
    {
        public static bool BetweenZeroAnd(this Vector3Int point, Vector3Int size)
        {
            return point.x >= 0 && point.y >= 0 && point.z >= 0
                && point.x < size.x && point.y < size.y && point.z < size.z;
        }
    }
}
