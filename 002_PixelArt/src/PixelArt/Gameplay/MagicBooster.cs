/*
 * The magic wand booster: a hit floods the tapped voxel's colour area on the current layer, the
 * run of same-colour voxels joined side by side, and paints every unpainted one of it. The area
 * plays the spreading paint effect from the tapped voxel, one booster is spent and the use is
 * reported. A hit below the current layer, on an empty cell or on an area with nothing left to
 * paint spends nothing. The count lives in GameData.
 */
using System.Collections.Generic;
using Hive.IO.StorageFiles;
using PixelArt.D3;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public class MagicBooster : Booster
    {
        private const float AreaEffectTime = 1.5f;

        private static readonly Vector3Int[] Sides =
        {
            new Vector3Int(1, 0, 0), new Vector3Int(-1, 0, 0), new Vector3Int(0, 1, 0), new Vector3Int(0, -1, 0)
        };

        public override string NameKey => "MagicWand";

        protected override void Start()
        {
            Rebuild(StorageFileSingleton<GameData>.Instance.BoosterMagicCount);
            StorageFileSingleton<GameData>.Instance.OnBoosterMagicChanged += Rebuild;

            base.Start();
        }

        private void OnDestroy()
        {
            StorageFileSingleton<GameData>.Instance.OnBoosterMagicChanged -= Rebuild;
        }

        public override void Add(int count, bool animate)
        {
            base.Add(count, animate);
            StorageFileSingleton<GameData>.Instance.BoosterMagicCount += count;
        }

        public override void Hit(Vector3Int point, ColoringMap map, IPen pen)
        {
            var model = Singleton<GameField3D>.Instance.voxelModel;
            if (point.z < model.CurrentLayer || !map.IsMapPoint(point))
            {
                BrakeHit();
                return;
            }

            var area = new List<Vector3Int>();
            foreach (var p in ColorArea(point, map))
            {
                if (map.Item.Progress.IsPainted(p))
                    continue;
                pen.Paint(p, false, PaintType.FillArea);
                area.Add(p);
            }

            if (area.Count == 0)
            {
                BrakeHit();
                return;
            }

            PaintArea3DEffect(point, area);
            model.ShowPaintedLayers(AreaEffectTime);
            BaseHit();
        }

        /// <summary>
        /// The voxels of the start voxel's palette index reached from it through side neighbours
        /// in its layer, the start first.
        /// </summary>
        private static List<Vector3Int> ColorArea(Vector3Int start, ColoringMap map)
        {
            byte index = map.Voxels[start.x, start.y, start.z];
            var area = new List<Vector3Int> { start };
            var seen = new HashSet<Vector3Int> { start };
            for (int i = 0; i < area.Count; i++)
            {
                foreach (var side in Sides)
                {
                    var p = area[i] + side;
                    if (!map.IsMapPoint(p) || map.Voxels[p.x, p.y, p.z] != index || !seen.Add(p))
                        continue;
                    area.Add(p);
                }
            }
            return area;
        }

        /// <summary>
        /// Spreads the paint over the area from the start voxel in that voxel's colour, far enough
        /// to cover the whole model.
        /// </summary>
        public static void PaintArea3DEffect(Vector3Int start, List<Vector3Int> area)
        {
            var model = Singleton<GameField3D>.Instance.voxelModel;
            var voxel = model.GetVoxel(start);
            VoxelPainter.SetGlobalPaintParameters(voxel.transform.position, voxel.Color, model.ModelSize.magnitude * model.VoxelSize);
            model.ShowMultipleColoredEffect(area, voxel.Color);
        }

        private void BaseHit()
        {
            Booster.Selected = null;
            StorageFileSingleton<GameData>.Instance.BoosterMagicCount--;
            SoundManager.Instance.PlaySfx(Sound.PowerUpMagicWand);

            GameplayScreen.Instance.BoosterIsUsed(Analytics.BoosterType.MagicWand);
        }
    }
}
