/*
 * Shared helpers for building rect graphic meshes.
 */
using UnityEngine;

namespace Hive.RectGraphics
{
    public static class BaseGen
    {
        /// <summary>
        /// One colour repeated for count vertices.
        /// </summary>
        public static Color[] Colors(Color color, int count)
        {
            var colors = new Color[count];
            for (var i = 0; i < count; i++)
                colors[i] = color;
            return colors;
        }
    }
}
