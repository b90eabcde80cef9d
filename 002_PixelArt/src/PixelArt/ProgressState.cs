/*
 * Tracks how many voxels remain uncolored, both in total and per palette color. The constructor
 * classifies each voxel from the model and saved progress and counts the unpainted ones. OnColored
 * marks a voxel painted and lowers both counts. It raises OnPaletteComplete when a color's count
 * reaches zero and OnComplete when the total does. OnClearProgress resets every non-missing voxel
 * to unpainted and rebuilds the counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PixelArt
{
    public class ProgressState
    {
        public delegate void OnProgressStateComplete();
        public delegate void OnProgressPaletteComplete();

        public enum PixelState : int
        {
            MissPixel = 0,
            NotColoring = 1,
            Coloring = 2
        }

        public event OnProgressStateComplete OnComplete;
        /// <summary>
        /// This is already true after construction when no unpainted voxels exist.
        /// </summary>
        public bool IsComplete => _count <= 0;

        int _count = 0;
        readonly PixelState[,,] _voxels;

        /// <summary>
        /// Maps each color to its remaining unpainted voxel count. A color with no entry counts as
        /// finished, so IsDrawedAll is also true for colors that do not appear in the model.
        /// </summary>
        Dictionary<Color32, int> _paletteProgress = new Dictionary<Color32, int>();

        public bool IsDrawedAll(Color32 color) => !_paletteProgress.ContainsKey(color);

        public event OnProgressPaletteComplete OnPaletteComplete;

        void FillPaletteProgress(Color32 color)
        {
            if (!_paletteProgress.ContainsKey(color))
            {
                _paletteProgress.Add(color, 1);
            }
            else
            {
                ++_paletteProgress[color];
            }
        }

        /// <summary>
        /// Returns false for colors without a remaining count. At zero the entry is removed before
        /// the event fires, so handlers already see the color as finished.
        /// </summary>
        bool SetPaletteProgress(Color32 color)
        {
            if (!_paletteProgress.ContainsKey(color))
            {
                return false;
            }

            int current = _paletteProgress[color] - 1;

            if (current == 0)
            {
                _paletteProgress.Remove(color);
                OnPaletteComplete?.Invoke();
            }
            else
            {
                _paletteProgress[color] = current;
            }

            return true;
        }

        public void OnColored(Vector3Int point, Color32 color)
        {
            // Only unpainted voxels change state. Repeated calls and missing voxels are ignored,
            // so each voxel lowers the counts at most once. Example: a color with 3 voxels left
            // drops to 2.
            if (_voxels[point.x, point.y, point.z] == PixelState.NotColoring)
            {
                _voxels[point.x, point.y, point.z] = PixelState.Coloring;
                --_count;

                SetPaletteProgress(color);

                if (IsComplete)
                {
                    OnComplete?.Invoke();
                }
            }
        }

        public void OnClearProgress(Coloring item)
        {
            var size = item.Model.Size;

            _count = 0;
            _paletteProgress.Clear();

            for (int i = 0; i < size.x; ++i)
            {
                for (int j = 0; j < size.y; ++j)
                {
                    for (int k = 0; k < size.z; ++k)
                    {
                        var pixel = _voxels[i, j, k];

                        // Missing voxels keep the classification set by the constructor. Voxels
                        // whose palette color is clear still count toward the total but get no
                        // palette entry.
                        if (pixel ==  PixelState.MissPixel)
                        {
                            continue;
                        }

                        _voxels[i, j, k] = PixelState.NotColoring;
                        ++_count;

                        var color = Color.clear;

                        var index = item.Model.Points[i, j, k];
                        color = item.Model.Palette[index];

                        if (color != Color.clear)
                        {
                            FillPaletteProgress(color);
                        }
                    }
                }
            }
        }

        public ProgressState(Coloring item)
        {
            var size = item.Model.Size;

            _voxels = new PixelState[size.x, size.y, size.z];

            for (int i = 0; i < size.x; ++i)
            {
                for (int j = 0; j < size.y; ++j)
                {
                    for (int k = 0; k < size.z; ++k)
                    {
                        var painted = item.Progress.IsPainted(i, j, k);
                        var index = item.Model.Points[i, j, k];
                        // Palette index 255 marks a voxel as missing; such voxels are never
                        // counted or colored.
                        var missPixel = index == 255;
                        // A voxel is classified as missing first, then as painted if saved
                        // progress says so, and otherwise as unpainted.
                        var current = missPixel ? PixelState.MissPixel : painted ? PixelState.Coloring : PixelState.NotColoring;
                        _voxels[i, j, k] = current;

                        if (current == PixelState.NotColoring)
                        {
                            ++_count;
                            var color = (Color)item.Model.Palette[index];
                            FillPaletteProgress(color);
                        }
                    }
                }
            }
        }
    }
}
