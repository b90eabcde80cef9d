/*
 * VoxelModelSourcePreview shows a coloring as a 3D voxel model plus a black shadow copy, built
 * through the shared VoxelModelLoadingQueue while a waiter is shown. Unload cancels a queued build
 * and clears the model, so StartLoad can queue a fresh one. SetPreviewImage replaces the 3D model
 * with a flat texture and destroys the model object, which is why later steps test Model for null.
 */
using Hive.RectGraphics;
using System.Collections;
using UnityEngine;

namespace PixelArt.D3
{
    public class VoxelModelSourcePreview : ImagePreview
    {
        public VoxelModel Model;
        public VoxelModel ModelShadow;
        public TextureMesh PreviewImage;

        [SerializeField] private VoxelModelLoadingWaiter _waiter;

        /// <summary>
        /// Non-null while a build is queued or running; it keeps StartLoad from queuing a second
        /// build.
        /// </summary>
        private Hive.CoroutineExecutor _loadingCoroutine;

        protected override void StartLoad()
        {
            _waiter.Show();

            if (_loadingCoroutine == null)
                _loadingCoroutine = VoxelModelLoadingQueue.Instance.AddCoroutine(SetVoxelModelCoroutine());
        }

        private IEnumerator SetVoxelModelCoroutine()
        {
            yield return Model.CreateAsync(_item, true, true);
            // The shadow is built from the same item, then given the shared black material.
            yield return ModelShadow.CreateAsync(_item, false, true, false);

            ModelShadow.MeshRenderer.sharedMaterial = Materials.BlackMaterial;

            // Resets the shared shader palette highlight so the preview shows no selected color.
            Voxel.ShaderSelectedPaletteColor = Color.clear;
            _loadingCoroutine = null;
            _isLoaded = true;
            _waiter.Hide();

            EndLoad();
        }

        protected override void Unload()
        {
            base.Unload();

            // Removing the queued build first stops it from finishing later and marking an
            // unloaded preview as loaded.
            if (_loadingCoroutine != null)
            {
                VoxelModelLoadingQueue.Instance.RemoveCoroutine(_loadingCoroutine);
                _loadingCoroutine = null;
            }

            if(Model != null)
                Model.Clear();

            _waiter.Hide();

            _isLoaded = false;
        }

        public void SetPreviewImage(Texture2D texture)
        {
            // Pulls the preview 0.1 units along negative z before the texture is assigned.
            transform.localPosition = transform.localPosition.Translate(0, 0 , -0.1f);
            PreviewImage.Texture = texture;

            if (Model != null)
            {
                Destroy(Model.gameObject);
                Model = null;
            }

            _isLoaded = true;
            EndLoad();
        }

        /// <summary>
        /// Reloads from scratch: Unload drops the current model and StartLoad queues a new build.
        /// </summary>
        public override void RebuildClearColoringView()
        {
            base.RebuildClearColoringView();
            Unload();
            StartLoad();
        }
    }
}
