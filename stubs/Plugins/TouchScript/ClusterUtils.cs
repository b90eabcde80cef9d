// Stand-in for TouchScript's ClusterUtils: centre of a set of pointers on the screen.
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Utils
{
    /// <summary>
    /// Averages the pointers' current or previous positions; an empty list gives (NaN, NaN).
    /// </summary>
    public static class ClusterUtils
    {
        public static Vector2 Get2DCenterPosition(IList<TouchPoint> touches)
        {
            return Center(touches, false);
        }

        public static Vector2 GetPrevious2DCenterPosition(IList<TouchPoint> touches)
        {
            return Center(touches, true);
        }

        private static Vector2 Center(IList<TouchPoint> touches, bool previous)
        {
            if (touches.Count == 0)
                return new Vector2(float.NaN, float.NaN);
            var sum = Vector2.zero;
            foreach (var t in touches)
                sum += previous ? t.PreviousPosition : t.Position;
            return sum / touches.Count;
        }
    }
}
