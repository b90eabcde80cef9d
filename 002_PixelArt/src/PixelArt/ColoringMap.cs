/*
 * The colouring being played: the item's model (size, palette indexes per voxel, palette) and the
 * live paint state (what is left to paint per colour). A point belongs to the map when it lies
 * inside the model and holds a voxel (0xFF marks an empty cell).
 */
using UnityEngine;

namespace PixelArt
{
    public class ColoringMap
    {
        private const byte EmptyVoxel = 0xFF;

        public ColoringMap(Coloring item)
        {
            Item = item;
            State = new ProgressState(item);
        }

        public Coloring Item { get; }

        public ProgressState State { get; }

        public Vector3Int Size
        {
            get { return Item.Model.Size; }
        }

        public byte[,,] Voxels
        {
            get { return Item.Model.Points; }
        }

        public Color32[] Palette
        {
            get { return Item.Model.Palette; }
        }

        public bool IsMapPoint(Vector3Int point)
        {
            return point.BetweenZeroAnd(Size) && Voxels[point.x, point.y, point.z] != EmptyVoxel;
        }
    }
}
