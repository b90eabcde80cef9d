/*
 * The root of a colouring scene: it holds the map being played and the selected palette entry,
 * and Draw is where a paint stroke lands. Draw paints a point only when it is a voxel of the map,
 * not yet painted and of the given palette index: the point joins the item's progress history,
 * the live paint state counts it off (raising palette and image completion) and the subclass shows
 * it. The first painted point puts the item in work; a completed image goes to the gameplay
 * screen's completion. Clearing the item's progress restarts the paint state.
 */
using System;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public abstract class BaseColoringRoot : MonoBehaviour
    {
        public static BaseColoringRoot Instance { get; private set; }

        public ScrollRoot ScrollRoot;

        private int _selectedPaletteIndex;

        public event Action<Color32> OnSelectColor;

        public ColoringMap Map { get; private set; }

        public int SelectedPaletteIndex
        {
            get { return _selectedPaletteIndex; }
            set
            {
                _selectedPaletteIndex = value;
                OnSelectColor?.Invoke(SelectedPaletteColor);
            }
        }

        public Color SelectedPaletteColor
        {
            get
            {
                if (Map == null || _selectedPaletteIndex < 0 || _selectedPaletteIndex >= Map.Palette.Length)
                    return Color.clear;
                return Map.Palette[_selectedPaletteIndex];
            }
        }

        protected virtual void Awake()
        {
            Instance = this;
        }

        protected virtual void OnDestroy()
        {
            if (Map != null)
                Map.Item.OnClearProgress -= OnClearProgress;
            if (Instance == this)
                Instance = null;
        }

        public virtual void Init(Coloring item)
        {
            Map = new ColoringMap(item);
            Map.State.OnComplete += OnComplete;
            item.OnClearProgress += OnClearProgress;
        }

        public void Draw(Vector3Int point, int paletteIndex, bool showEffect, PaintType type)
        {
            if (!Map.IsMapPoint(point) || Map.Voxels[point.x, point.y, point.z] != paletteIndex)
                return;
            var item = Map.Item;
            if (item.Progress.IsPainted(point))
                return;
            item.Progress.Paint(point);
            if (item.Data.State.IsInactive())
                item.Data.State = ColoringState.InWork;
            Color32 color = Map.Palette[paletteIndex];
            DrawPoint(point, color, showEffect, type);
            Map.State.OnColored(point, color);
        }

        protected abstract void DrawPoint(Vector3Int point, Color32 color, bool showEffect, PaintType type);

        public abstract void Show(float startedScale);

        public abstract void Hide(Action hidden);

        protected virtual void OnClearProgress()
        {
            Map.State.OnClearProgress(Map.Item);
        }

        private void OnComplete()
        {
            if (GameplayScreen.Instance)
                GameplayScreen.Instance.CompleteImage();
        }
    }
}
