// Stand-in for Unity's Font, Sprite and TextAnchor: art assets are blank placeholders here.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    public partial class Font : Object
    {
    }

    public sealed partial class Sprite : Object
    {
    }
}
