/*
 * A camera rig (the VoxelModelCapture prefab) that photographs a voxel model into a texture: the
 * model is turned to the given angles and, for a positive scale, scaled, the camera renders only
 * the model's layer into a render texture of the given size and the pixels are read back. The
 * model's pose is put back afterwards. Dispose removes the rig.
 */
using System;
using UnityEngine;

namespace PixelArt.D3
{
    public class VoxelModelCapture : MonoBehaviour, IDisposable
    {
        [SerializeField]
        private Camera _camera;

        private RenderTexture _target;

        public static VoxelModelCapture Create()
        {
            return Instantiate(Resources.Load<VoxelModelCapture>(Prefabs.ModelCaptureCamera));
        }

        public Texture2D Capture(VoxelModel model, Vector3 eulerAngles, float scale, int antiAliasing, int width, int height)
        {
            var pose = model.transform;
            var rotation = pose.localRotation;
            var localScale = pose.localScale;
            pose.localRotation = Quaternion.Euler(eulerAngles);
            if (scale > 0f)
                pose.localScale = Vector3.one * scale;

            _target = new RenderTexture(width, height, 24);
            var active = RenderTexture.active;
            try
            {
                _camera.cullingMask = 1 << model.gameObject.layer;
                _camera.targetTexture = _target;
                _camera.Render();
                RenderTexture.active = _target;
                var texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
                texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                texture.Apply();
                return texture;
            }
            finally
            {
                RenderTexture.active = active;
                _camera.targetTexture = null;
                pose.localRotation = rotation;
                pose.localScale = localScale;
            }
        }

        public void Dispose()
        {
            if (_target != null)
                _target.Release();
            Destroy(gameObject);
        }
    }
}
