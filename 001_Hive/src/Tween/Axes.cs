using System;

namespace Tween
{
    // The vector components a tween changes. ALL and XYZ are aliases of All.
    [Flags]
    public enum Axes
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4,
        XY = X | Y,
        All = X | Y | Z,
        ALL = All,
        XYZ = All
    }
}
