using System;

namespace Tween
{
    // The colour channels ColorTo changes. ALL and Default are aliases of RGBA.
    [Flags]
    public enum ColorChannels
    {
        R = 1,
        G = 2,
        B = 4,
        A = 8,
        RGBA = R | G | B | A,
        ALL = RGBA,
        Default = RGBA
    }
}
