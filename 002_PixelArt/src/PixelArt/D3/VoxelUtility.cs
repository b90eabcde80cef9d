/*
 * Fitting a voxel model into a view: the size a model's box takes on screen once rotated, and the
 * scale at which that projection fits the viewport.
 */
using UnityEngine;

namespace PixelArt.D3
{
    public static class VoxelUtility
    {
        /// <summary>
        /// The axis-aligned size of a box of the given size turned by the given euler angles.
        /// </summary>
        public static Vector3 GetWorldSizeModelProjection(Vector3 size, Vector3 eulerAngles)
        {
            var rotation = Quaternion.Euler(eulerAngles);
            var half = size / 2f;
            var min = Vector3.one * float.MaxValue;
            var max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                var turned = rotation * corner;
                min = Vector3.Min(min, turned);
                max = Vector3.Max(max, turned);
            }
            return max - min;
        }

        /// <summary>
        /// The largest scale at which the turned model still fits the viewport in width and height.
        /// </summary>
        public static float GetWorldScaleModelProjection(Vector2 viewportSize, Vector3 modelSize, Vector3 eulerAngles)
        {
            var projection = GetWorldSizeModelProjection(modelSize, eulerAngles);
            return Mathf.Min(viewportSize.x / projection.x, viewportSize.y / projection.y);
        }
    }
}
