using UnityEngine;

namespace Tween
{
    // Changes the alpha of the target's colour to the given opacity.
    public class OpacityTo : ColorTo
    {
        public OpacityTo(float opacity, float duration) : base(new Color(0, 0, 0, opacity), duration, ColorChannels.A)
        {
        }
    }
}
