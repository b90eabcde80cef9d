/*
 * An object that holds a material modificator and can mark its material for rebuild.
 */
namespace Hive.RectGraphics
{
    public interface IMaterialModified
    {
        void MarkRebuildMaterial();
        IMaterialModificator Modificator { get; }
    }
}
