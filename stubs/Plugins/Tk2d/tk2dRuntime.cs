// Stand-in for 2D Toolkit's tk2dRuntime namespaces: the interface of objects that rebuild when a sprite
// collection changes. The game imports tk2dRuntime.TileMap but uses nothing from it.
namespace tk2dRuntime
{
    public interface ISpriteCollectionForceBuild
    {
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}

namespace tk2dRuntime.TileMap
{
}
