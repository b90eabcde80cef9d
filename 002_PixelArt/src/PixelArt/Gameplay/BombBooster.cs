/*
 * Bomb booster: on a tap, paints every unpainted voxel within a small radius of the tapped point
 * on the model's current layer, and spends one stored bomb if anything was painted. Its count
 * lives in GameData. Start syncs the base badge to that count and follows its change event, Add
 * raises it, and a successful Hit lowers it. The blast shape is kept as five 5x5 slices, which
 * RadiusDPoints3d stacks into centered 3D offsets.
 */
using Hive.IO.StorageFiles;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public class BombBooster : Booster
    {
        /// <summary>
        /// Cache of the stacked offsets (5+13+21+13+5 = 57), filled on the first read of
        /// RadiusDPoints3d.
        /// </summary>
        private static Vector3Int[] _radiusDPoints3d;

        private static Vector3Int[] RADIUS_POINTS_X3
        {
            get //x=3
            {
                // Works on the X1 array itself rather than a new one, so after this runs
                // RADIUS_POINTS_X1 holds x=3.
                Vector3Int[] result = RADIUS_POINTS_X1;
                for (int i = 0; i < result.Length; i++)
                {
                    Vector3Int point = result[i];
                    point.x = 3;
                    result[i] = point;
                }

                return result;
            }
        }

        private static Vector3Int[] RADIUS_POINTS_X4
        {
            get
            {
                // Works on the X0 array itself, so after this runs RADIUS_POINTS_X0 holds x=4.
                Vector3Int[] result = RADIUS_POINTS_X0;
                for (int i = 0; i < result.Length; i++)
                {
                    Vector3Int point = result[i];
                    point.x = 4;
                    result[i] = point;
                }

                return result;
            }
        }
        
        private static Vector3Int[] RadiusDPoints3d
        {
            get
            {
                if (_radiusDPoints3d == null)
                {
                    var list = new System.Collections.Generic.List<Vector3Int>();
                    // X0 and X1 are appended before X3 and X4 are read, because those getters
                    // rewrite the X1 and X0 arrays. AddRange has already copied the struct values
                    // by then.
                    list.AddRange(RADIUS_POINTS_X0);
                    list.AddRange(RADIUS_POINTS_X1);
                    list.AddRange(RADIUS_POINTS_X2);
                    list.AddRange(RADIUS_POINTS_X3);
                    list.AddRange(RADIUS_POINTS_X4);
                    
                    // Subtracting (2,2,2) centers the slices: grid point (2,2,2) in the x=2 slice
                    // becomes offset (0,0,0), and every offset ends up in -2..2 on each axis.
                    Vector3Int delta = Vector3Int.one * 2;
                    for (int i = 0; i < list.Count; i++)
                    {
                        Vector3Int point = list[i];
                        point -= delta;
                        list[i] = point;
                    }

                    _radiusDPoints3d = list.ToArray();
                }

                return _radiusDPoints3d;
            }
        }

        /// <summary>
        /// The slices hold 5 points (a plus), 13 (a diamond of radius 2) and 21 (a 5x5 square
        /// without corners). X3 and X4 reuse the X1 and X0 shapes.
        /// </summary>
        private static readonly Vector3Int[] RADIUS_POINTS_X0 =
        {
            new Vector3Int(0, 2, 2),
            new Vector3Int(0, 2, 3),
            new Vector3Int(0, 3, 2),
            new Vector3Int(0, 1, 2),
            new Vector3Int(0, 2, 1)
        };

        private static readonly Vector3Int[] RADIUS_POINTS_X1 =
        {
            new Vector3Int(1, 3, 3),
            new Vector3Int(1, 2, 3),
            new Vector3Int(1, 1, 3),
            new Vector3Int(1, 2, 4),
            new Vector3Int(1, 4, 2),
            new Vector3Int(1, 3, 2),
            new Vector3Int(1, 2, 2),
            new Vector3Int(1, 1, 2),
            new Vector3Int(1, 0, 2),
            new Vector3Int(1, 3, 1),
            new Vector3Int(1, 2, 1),
            new Vector3Int(1, 1, 1),
            new Vector3Int(1, 2, 0)
        };

        private static readonly Vector3Int[] RADIUS_POINTS_X2 =
        {
            new Vector3Int(2, 3, 4),
            new Vector3Int(2, 2, 4),
            new Vector3Int(2, 1, 4),
            new Vector3Int(2, 4, 3),
            new Vector3Int(2, 3, 3),
            new Vector3Int(2, 2, 3),
            new Vector3Int(2, 1, 3),
            new Vector3Int(2, 0, 3),
            new Vector3Int(2, 4, 2),
            new Vector3Int(2, 3, 2),
            new Vector3Int(2, 2, 2),
            new Vector3Int(2, 1, 2),
            new Vector3Int(2, 0, 2),
            new Vector3Int(2, 4, 1),
            new Vector3Int(2, 3, 1),
            new Vector3Int(2, 2, 1),
            new Vector3Int(2, 1, 1),
            new Vector3Int(2, 0, 1),
            new Vector3Int(2, 1, 0),
            new Vector3Int(2, 2, 0),
            new Vector3Int(2, 3, 0)
        };
        
        protected override void Start()
        {
            // Syncs the badge to the stored count before base.Start, which redraws it from _count.
            Rebuild(StorageFileSingleton<GameData>.Instance.BoosterBombCount);
            StorageFileSingleton<GameData>.Instance.OnBoosterBombChanged += Rebuild;
            
            base.Start();
        }

        private void OnDestroy()
        {
            // Unsubscribes so GameData no longer calls Rebuild on this destroyed booster.
            StorageFileSingleton<GameData>.Instance.OnBoosterBombChanged -= Rebuild;
        }
        
        public override string NameKey => "ColorBomb";

        public override void Add(int count, bool animate)
        {
            base.Add(count, animate);
            // base.Add only changes the on-screen count; the stored value is raised here.
            StorageFileSingleton<GameData>.Instance.BoosterBombCount += count;
        }

        public override void Hit(Vector3Int point, ColoringMap map, IPen pen)
        {
            bool hasPaint = false;
            System.Collections.Generic.List<Vector3Int> changePoints = new System.Collections.Generic.List<Vector3Int>();

            int currentLayer = Singleton<GameField3D>.Instance.voxelModel.CurrentLayer;

            // A point with z below the current layer is rejected without spending a bomb.
            if (point.z < currentLayer)
            {
                BrakeHit();
                return;
            }

            foreach (Vector3Int offset in RadiusDPoints3d)
            {
                Vector3Int p = point + offset;

                // Keeps only offsets that land on the current layer. A tap at z equal to the layer
                // uses the 21 offsets with z 0, and a tap one above it uses the 13 offsets with z
                // -1. The x and y bounds come from map.Size.
                if ((p.z != currentLayer) || (p.y < 0) || (p.y >= map.Size.y) || (p.x < 0) || (p.x >= map.Size.x))
                    continue;

                byte id = map.Voxels[p.x, p.y, p.z];

                // Voxels whose id is byte.MaxValue and ones already painted are skipped, so they
                // neither get painted nor count toward hasPaint.
                if ((id == byte.MaxValue) || map.Item.Progress.IsPainted(p))
                    continue;

                pen.Paint(p, true, PaintType.Radius);
                changePoints.Add(p);
                hasPaint = true;
            }

            // Runs whether or not anything was painted.
            Singleton<GameField3D>.Instance.voxelModel.ShowPaintedLayers(0);
            // The bomb is spent, with its effect and sound, only when at least one voxel changed;
            // otherwise BrakeHit runs.
            if (hasPaint)
            {
                var voxel = Singleton<GameField3D>.Instance.voxelModel.GetVoxel(point);
                Singleton<PaintEffect>.Instance.Bomb(voxel.transform.position, voxel.Color);
                BaseHit();
            }
            else
            {
                BrakeHit();
            }
        }

        private void BaseHit()
        {
            // Clearing Selected plays the unselect animation before the stored count drops.
            Booster.Selected = null;
            StorageFileSingleton<GameData>.Instance.BoosterBombCount--;
            SoundManager.Instance.PlaySfx(Sound.PowerUpBomb);
            
            GameplayScreen.Instance.BoosterIsUsed(Analytics.BoosterType.Bomb);
        }
    }
}
