/*
 * Tracks which voxels of a picture have been painted, keeping both a bool grid for quick lookup
 * and a list in paint order. The serialized form is consecutive x, y, z Int32 triples in paint
 * order, which takes 12 bytes per voxel. Paint ignores repeats, so the grid and the list stay in
 * step. Clear resets both the grid and the list.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PixelArt
{
    public class ColoringProgressHistory
    {
        private readonly Vector3Int               _size;
        private readonly bool[,,]                 _indexes;
        private readonly List<Vector3Int>         _history = new List<Vector3Int>();

        public ColoringProgressHistory(Vector3Int size)
        {
            _size    = size;
            _indexes = new bool[_size.x, _size.y, _size.z];
        }

        /// <summary>
        /// Reads triples until the stream ends; a length that is not a multiple of 12 makes the
        /// last read throw. Coordinates outside the size throw when the grid is indexed.
        /// </summary>
        public ColoringProgressHistory(Vector3Int size, byte[] bytes) : this(size)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                while (ms.Position != ms.Length)
                {
                    Vector3Int point = new Vector3Int();
                    point.x = reader.ReadInt32();
                    point.y = reader.ReadInt32();
                    point.z = reader.ReadInt32();
     
                    _indexes[point.x, point.y, point.z] = true;
                    _history.Add(point);
                }
            }
        }

        /// <summary>
        /// Three painted voxels serialize to 36 bytes.
        /// </summary>
        public byte[] ToBytes()
        {
            using(MemoryStream   ms = new MemoryStream())
            using(BinaryWriter writer = new BinaryWriter(ms))
            {
                for (int i = 0; i < _history.Count; i++)
                {
                    writer.Write(_history[i].x);
                    writer.Write(_history[i].y);
                    writer.Write(_history[i].z);
                } 
                return ms.ToArray();
            }
        }

        public void Paint(Vector3Int point) => Paint(point.x, point.y, point.z);

        /// <summary>
        /// A voxel that is already painted returns early, which keeps the history free of
        /// duplicates.
        /// </summary>
        public void Paint(int x, int y, int z)
        {
            if(IsPainted(x, y, z))
            {
                return;
            }
            _indexes[x, y, z] = true;
            _history.Add(new Vector3Int(x, y, z));
        }

        public bool IsPainted(int x, int y, int z) => IsPainted(new Vector3Int(x, y, z));
        public bool IsPainted(Vector3Int point) => _indexes[point.x, point.y, point.z];

        /// <summary>
        /// Returns a copy, so callers cannot change the internal list.
        /// </summary>
        public Vector3Int[] History() => _history.ToArray();

        public void Clear()
        {
            _history.Clear();
            for (int x = 0; x < _size.x; x++)
                for (int y = 0; y < _size.y; y++)
                    for (int z = 0; z < _size.z; z++)
                        _indexes[x, y, z] = false;
        }

        /// <summary>
        /// Becomes true once any voxel has been painted.
        /// </summary>
        public bool Exist => _history.Count > 0;
    }
}
