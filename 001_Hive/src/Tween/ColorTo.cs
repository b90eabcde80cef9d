/*
 * Captures the target's colour when started; each update then blends the selected channels
 * linearly from that start colour to the end colour.
 */
using UnityEngine;

namespace Tween
{
    // Changes the target's colour to the given one on the chosen channels.
    public class ColorTo : TweenInterval
    {
        protected Color _startValue;
        protected Color _endValue;
        protected ColorChannels _channels;

        public ColorTo(Color color, float duration, ColorChannels channels = ColorChannels.Default) : base(duration)
        {
            _endValue = color;
            _channels = channels;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);

            _startValue = _target.Color;
        }

        protected internal override void Update(float f)
        {
            Color c = _target.Color;
            // Bit i of the flags is colour index i, so R=1 is index 0 and A=8 is index 3.
            // Unselected channels keep the target's current value. For example, with A only, alpha
            // 1 to 0 at f=0.5 gives 0.5.
            for (int i = 0; i < 4; i++)
                if (((int)_channels & (1 << i)) != 0)
                    c[i] = _startValue[i] + (_endValue[i] - _startValue[i]) * f;
            _target.Color = c;
        }
    }
}
