/*
 * The root of the 3D colouring scene. Init builds the item's voxel model in the scene's game
 * field, shows its painted layers, hands the model to the scroll root and opens the gameplay
 * toolbar, which waits for the map. A painted point colours its voxel (a single point also reveals
 * the next layer once its layer is done); clearing the progress wipes the voxels back to the saved
 * state. Show sets the model at its starting scale; Hide shrinks it away before the scene goes.
 */
using System;
using PixelArt.D3;
using Tween;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public class ColoringRoot3D : BaseColoringRoot
    {
        private const float HideTime = 0.3f;

        private static VoxelModel Model
        {
            get { return GameField3D.Instance.voxelModel; }
        }

        public override void Init(Coloring item)
        {
            base.Init(item);
            Model.Create(item);
            Model.ShowPaintedLayers();
            ScrollRoot.Init3D(Model);
            var screen = GameplayScreen.Instance;
            if (screen && screen.ToolBar)
                screen.ToolBar.SetActive(true);
        }

        protected override void DrawPoint(Vector3Int point, Color32 color, bool showEffect, PaintType type)
        {
            Model.DrawVoxel(point, color, type);
            if (showEffect)
                SoundManager.Instance.PlaySfx(Sound.Paint);
        }

        protected override void OnClearProgress()
        {
            base.OnClearProgress();
            Model.ClearVoxels();
            Model.ShowProgress(Map.Item);
        }

        public override void Show(float startedScale)
        {
            Model.transform.localScale = Vector3.one * startedScale;
            gameObject.SetActive(true);
        }

        public override void Hide(Action hidden)
        {
            Model.transform.parent.RunTween(new Sequence(
                new EaseBackIn(new ScaleTo(0f, HideTime, Axes.XYZ)),
                new InvokeAction(() => hidden?.Invoke())));
        }
    }
}
