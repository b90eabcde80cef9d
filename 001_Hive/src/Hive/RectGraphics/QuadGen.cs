/*
 * One quad over a rect, with its vertices in tk2d's order: lower-left, lower-right, upper-left,
 * upper-right. Corners 0 and 3 are therefore opposite, which the tile grids rely on.
 */
using UnityEngine;

namespace Hive.RectGraphics
{
    public static class QuadGen
    {
        public static Vector3[] Vertices(Rect rect)
        {
            return new[]
            {
                new Vector3(rect.xMin, rect.yMin), new Vector3(rect.xMax, rect.yMin),
                new Vector3(rect.xMin, rect.yMax), new Vector3(rect.xMax, rect.yMax)
            };
        }

        /// <summary>
        /// The whole texture: (0,0), (1,0), (0,1), (1,1).
        /// </summary>
        public static Vector2[] UVs()
        {
            return new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
        }

        /// <summary>
        /// Two clockwise triangles, as tk2d indexes a quad.
        /// </summary>
        public static int[] Triangles()
        {
            return new[] { 0, 3, 1, 2, 3, 0 };
        }
    }
}
