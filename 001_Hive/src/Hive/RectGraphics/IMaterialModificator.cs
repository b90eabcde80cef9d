/*
 * Takes a source Unity Material and returns a modified Material.
 */
using UnityEngine;

namespace Hive.RectGraphics
{
    public interface IMaterialModificator
    {
        Material Modify(Material source);
    }
}
