// Stand-in for TouchScript's TouchPoint: one pointer (finger or mouse) with its screen positions, the
// camera it came through and the gestures that receive it.
using System.Collections.Generic;
using TouchScript.Gestures;
using UnityEngine;

namespace TouchScript
{
    public class TouchPoint
    {
        internal readonly List<Gesture> Receivers = new List<Gesture>();

        internal TouchPoint(int id, Vector2 position)
        {
            Id = id;
            Position = position;
            PreviousPosition = position;
        }

        public int Id { get; private set; }
        public Vector2 Position { get; internal set; }
        public Vector2 PreviousPosition { get; internal set; }
        internal Camera Camera { get; set; }
    }
}
