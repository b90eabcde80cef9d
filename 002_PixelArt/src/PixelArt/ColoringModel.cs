/*
 * Parses a picture's binary voxel model into a colour palette, grid dimensions and one byte per
 * cell, where NullPoint marks an empty cell. The layout is one count byte N, then N four-byte RGBA
 * entries, then three dimension bytes x, y and z, then x*y*z cell bytes with z varying fastest. A
 * byte count caps the palette at 255 entries, and each dimension is also capped at 255.
 * GetAdjacentVoxels turns a cell's filled neighbours into a bitmask based on the order of
 * AdjacentVoxels.
 */
using System.IO;
using UnityEngine;

namespace PixelArt
{
    public class ColoringModel
    {
        private const byte NullPoint = 0xff;

        /// <summary>
        /// Lists the 18 neighbours that share a face or an edge, with the 8 corners left out. The
        /// six face neighbours come first, then the edge neighbours off the z plane, then the four
        /// diagonals in the same z plane. Bit i of a mask matches entry i, so reordering this list
        /// changes every mask.
        /// </summary>
        private static readonly Vector3Int[] AdjacentVoxels = new Vector3Int[]
        {
            new Vector3Int( 0,  0, -1), new Vector3Int(-1,  0,  0), new Vector3Int( 0,  1,  0),
            new Vector3Int( 0, -1,  0), new Vector3Int( 1,  0,  0), new Vector3Int( 0,  0,  1),

            new Vector3Int(-1,  0, -1), new Vector3Int( 0,  1, -1), new Vector3Int( 0, -1, -1),
            new Vector3Int( 1,  0, -1), new Vector3Int(-1,  0,  1), new Vector3Int( 0,  1,  1),
            new Vector3Int( 0, -1,  1), new Vector3Int( 1,  0,  1), 

            new Vector3Int( 1,  1,  0), new Vector3Int( 1, -1,  0), new Vector3Int(-1, -1,  0),
            new Vector3Int(-1,  1,  0)
        };

        public readonly Color32[]  Palette;                    
        public readonly Vector3Int Size;
        public readonly byte[,,]   Points;
   
        public ColoringModel(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                var size = reader.ReadByte();
                Palette  = new Color32[size];
                for (int i = 0; i < size; i++)
                {
                    var components = reader.ReadBytes(4);
                    Palette[i] = new Color32(components[0], components[1], components[2], components[3]);
                }
     
                // Size is a readonly field, but its components can still be assigned here inside
                // the constructor.
                Size.x = reader.ReadByte();
                Size.y = reader.ReadByte();
                Size.z = reader.ReadByte();

                Points = new byte[Size.x, Size.y, Size.z];
                for (int x = 0; x < Size.x; x++)
                {
                    for (int y = 0; y < Size.y; y++)
                    {
                        for (int z = 0; z < Size.z; z++)
                        {
                            Points[x, y, z] = reader.ReadByte();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets bit i when neighbour i is inside the grid and not NullPoint. For example, a cell
        /// whose only filled neighbour is at x+1 gives entry 4, so the mask is 16.
        /// </summary>
        public int GetAdjacentVoxels(Vector3Int coords)
        {
            var index = 0;
            for (int i = 0; i < AdjacentVoxels.Length; i++)
            {
                var point = coords + AdjacentVoxels[i];
                // A neighbour that fails BetweenZeroAnd(Size) is skipped, so its bit stays clear.
                if (!point.BetweenZeroAnd(Size)) 
                    continue;
                if (Points[point.x, point.y, point.z] != NullPoint)
                    index |= 1 << i;
            }
            return index;
        }
    }
}
