/*
 * Turns a pointer press on a flat rect into a map cell, then paints that cell or hands it to a
 * booster. Paint(Booster) reads the mouse in the rect's local space with y flipped to grow
 * downward, and reports that point through OnPaintPoint. It then scales the point to map cells,
 * inverting the vertical axis, and calls either Booster.Hit or PaintImpl with the selected palette
 * index. PaintImpl draws only when that index matches the cell's own index; on a mismatch it gives
 * haptic feedback instead.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PixelArt.D3;

namespace PixelArt.Gameplay
{
    public class ColoringPen : MonoBehaviour, IPen
    {
        /// <summary>
        /// This entry point, used by boosters, passes no palette index. The cell's own index is
        /// therefore used and the match check passes.
        /// </summary>
        public void Paint(Vector3Int point, bool showEffect, PaintType type)
        {
            PaintImpl(BaseColoringRoot.Instance, point, showEffect, type);
        }

        public event Action<Vector2> OnPaintPoint;

        public void Paint(Booster booster = null)
        {
            var rt = transform as RectTransform;
            Vector2 localPointerPosition = MousePosToLocalTopLeft(rt);

            if (OnPaintPoint != null)
            {
                OnPaintPoint(localPointerPosition);
            }

            var root = BaseColoringRoot.Instance;
            var region = new Vector2Int(root.Map.Size.x, root.Map.Size.y);

            var textureCoord = RectToTexture(localPointerPosition, rt.rect.size, region);
            var point = new Vector3Int(textureCoord.x, textureCoord.y, 0);

            if (booster != null)
            {
                booster.Hit(point, root.Map, this);
            }
            else
            {
                PaintImpl(root, point, true, PaintType.Point, root.SelectedPaletteIndex);
            }
        }

        /// <summary>
        /// The default int.MaxValue means "no index given": the cell's stored index is used
        /// instead. Points outside the map are ignored before the voxel array is read.
        /// </summary>
        private static void PaintImpl(BaseColoringRoot root, Vector3Int point, bool showEffect, PaintType type, int paletteIndex = int.MaxValue)
        {
            if (!root.Map.IsMapPoint(point))
            {
                return;
            }

            var mapPaletteIndex = root.Map.Voxels[point.x, point.y, point.z];

            if (paletteIndex == int.MaxValue)
            {
                paletteIndex = mapPaletteIndex;
            }

            if (paletteIndex == mapPaletteIndex)
            {
                root.Draw(point, paletteIndex, showEffect, type);
            }
            else
            {
                Singleton<GameState>.Instance.DoTaptic();
            }
        }

        private Vector2Int RectToTexture(Vector2 position, Vector2 fieldSize, Vector2Int mapSize)
        {
            // Example: a rect 400 wide, a map 20 wide and a pointer at x 210 give 0.525, so the
            // cell is 10. The y ratio is inverted because the local y grows downward while map
            // rows count the other way.
            position.x = Mathf.Clamp01(position.x / (fieldSize.x));
            position.y = 1f - Mathf.Clamp01(position.y / fieldSize.y);

            return new Vector2Int((int)(position.x * mapSize.x), (int)(position.y * mapSize.y));
        }

        private static Vector2 MousePosToLocalTopLeft(RectTransform rt)
        {
            Vector2 localPointerPosition;

            // If the screen point cannot be projected onto the rect, an error is logged and the
            // origin is returned, so painting still goes ahead at cell x 0.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, Input.mousePosition, Game.Instance.WorldCamera, out localPointerPosition))
            {
                Debug.LogError("Out of bounds");

                return Vector2.zero;
            }

            // The projected point is relative to the rect's pivot. Negating y makes downward
            // movement positive.
            localPointerPosition.y = -localPointerPosition.y;

            return localPointerPosition;
        }
    }
}
