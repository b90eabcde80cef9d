/*
 * Paints the voxel under the mouse in the 3D view. A physics raycast from the world camera finds a
 * collider that carries a Voxel component. Its grid position is then passed to a booster or drawn
 * with the selected palette index. The point overload, used by boosters, draws with the voxel's
 * own stored palette index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PixelArt.D3;

namespace PixelArt.Gameplay
{
    public class ColoringPen3D : MonoBehaviour, IPen
    {
        public void Paint(Booster booster = null)
        {
            var ray = Game.Instance.WorldCamera.ScreenPointToRay(Input.mousePosition);

            // Missing every collider, or hitting one without a Voxel component, does nothing.
            if (Physics.Raycast(ray, out var hit))
            {
                var voxel = hit.transform.GetComponent<Voxel>();

                if (voxel != null)
                {
                    var voxelPos = voxel.Position;

                    var root = BaseColoringRoot.Instance;

                    if (booster != null)
                    {
                        booster.Hit(voxelPos, root.Map, this);
                    }
                    else
                    {
                        root.Draw(voxelPos, BaseColoringRoot.Instance.SelectedPaletteIndex, true, PaintType.Point);
                    }
                }
            }
        }

        public void Paint(Vector3Int point, bool showEffect, PaintType type)
        {
            var root = BaseColoringRoot.Instance;
            root.Draw(point, root.Map.Voxels[point.x, point.y, point.z], showEffect, type);
        }
    }
}
