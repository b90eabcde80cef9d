/*
 * Draws a ColoringMap as a sprite mesh with one quad for each filled cell, spreading the map's
 * grid evenly over the RectTransform rect. Setting Map marks the geometry dirty. UpdateGeometry
 * then clears the mesh and walks layer 0 of Voxels row by row, skipping cells that hold 0xFF. For
 * each remaining cell, AddQuad appends four vertices, uvs and colours plus two triangles, and the
 * lists are copied into the mesh at the end. Every quad uses the same sprite uv rectangle and the
 * component's Color. The nested Gen helper builds a different kind of grid, where neighbouring
 * tiles share corner vertices.
 */
using System.Collections.Generic;
using UnityEngine;
using PixelArt;

namespace Hive.RectGraphics.PixelArt
{
    public class TileGrid : BaseTkSprite
    {
        protected ColoringMap _map;
        public TileGrid()
        {
        }

        public ColoringMap Map
        {
            get { return _map; }
            set
            {
                // Assigning the same map does nothing. A new map only sets the dirty mark, and the
                // mesh is rebuilt later by UpdateGeometry.
                if (_map == value) return;
                _map = value;
                MarkRebuild(DityFlag.Geometry);
            }
        }

        protected override void UpdateGeometry()
        {
            var spr = CurrentSpriteDefinition;
            if (spr == null)
            {
                base.UpdateGeometry();
                return;
            }
            UpdateFilter();
            // The mesh is cleared before the checks below, so a null map or a zero-sized rect
            // leaves an empty mesh rather than the old tiles.
            _mesh.Clear();
            if (_map != null)
            {
                var rect = rectTransform.rect;
                if (rect.width > 0f && rect.height > 0f)
                {
                    var gridSize = new Vector2Int(_map.Size.x, _map.Size.y);
                    var tileSize = rect.size;
                    // The rect is divided evenly by the map size. For example, a 200x100 rect with
                    // a 20x10 map gives 10x10 tiles, and cell (3,2) covers x 30..40 and y 20..30,
                    // counted from the rect's bottom-left corner.
                    tileSize.x /= gridSize.x;
                    tileSize.y /= gridSize.y;
                    var vertices = new List<Vector3>();
                    var uvs = new List<Vector2>();
                    var triangles = new List<int>();
                    var colors = new List<Color>();
                    for (var j = 0; j < _map.Size.y; j++)
                    {
                        for (var i = 0; i < _map.Size.x; i++)
                        {
                            var voxel = _map.Voxels[i, j, 0];
                            // A value of 0xFF makes no vertices, so a map whose cells are all 0xFF
                            // yields a mesh with no triangles.
                            if(voxel == 0xFF) continue;
                            var spUVs = spr.uvs;
                            // Sprite uv corners 0 and 3 are used as opposite corners of the uv
                            // rectangle for every tile.
                            var uv = new Vector4(spUVs[0].x, spUVs[0].y, spUVs[3].x, spUVs[3].y);
                            var vert = new Vector4(rect.xMin + i*tileSize.x, rect.yMin + j*tileSize.y,
                                rect.xMin + (i+1)*tileSize.x, rect.yMin + (j+1)*tileSize.y);
                            AddQuad(vert, uv, Color, ref vertices, ref uvs, ref triangles, ref colors);
                        }
                    }
                    _mesh.vertices = vertices.ToArray();
                    _mesh.uv = uvs.ToArray();
                    _mesh.triangles = triangles.ToArray();
                    _mesh.colors = colors.ToArray();
                }
            }
            RemoveMark(DityFlag.Texture);
            RemoveMark(DityFlag.TextureUpdate);
            RemoveMark(DityFlag.Mesh);
        }

        /// <summary>
        /// qVert and qUV pack min x, min y, max x and max y as x, y, z and w. Vertices are added
        /// bottom-left, top-left, top-right, bottom-right. idx is the vertex count before adding,
        /// so the two triangles (idx, idx+1, idx+2) and (idx+2, idx+3, idx) stay valid across
        /// repeated calls.
        /// </summary>
        private void AddQuad(Vector4 qVert, Vector4 qUV, Color color,
            ref List<Vector3> verticles,
            ref List<Vector2> uvs,
            ref List<int> triangles,
            ref List<Color> colors)
        {
            var idx = verticles.Count;
            verticles.AddRange(new []
            {
                new Vector3(qVert.x, qVert.y),
                new Vector3(qVert.x, qVert.w),
                new Vector3(qVert.z, qVert.w),
                new Vector3(qVert.z, qVert.y),
            });
            uvs.AddRange(new []
            {
                new Vector2(qUV.x, qUV.y),
                new Vector2(qUV.x, qUV.w),
                new Vector2(qUV.z, qUV.w),
                new Vector2(qUV.z, qUV.y),
            });
            triangles.AddRange(new []
            {
                idx, idx+1, idx+2, idx+2, idx+3, idx
            });
            // Four colours are requested so the colour list stays the same length as the vertex
            // list.
            colors.AddRange(BaseGen.Colors(color, 4));
        }


        private static class Gen
        {
            /// <summary>
            /// Returns the (w+1)*(h+1) grid corners row by row, with x varying fastest; a 2x1 grid
            /// gives six points.
            /// </summary>
            public static Vector3[] Vetricles(Rect rect, Vector2Int gridSize)
            {
                var tileSize = rect.size;
                tileSize.x /= gridSize.x;
                tileSize.y /= gridSize.y;
                var vertices = new Vector3[(gridSize.x + 1) * (gridSize.y + 1)];
                var i = 0;
                for (var j = 0; j <= gridSize.y; j++)
                {
                    for (var k = 0; k <= gridSize.x; k++)
                    {
                        var pos2 = (Vector2)new Vector3(rect.xMin + k * tileSize.x, rect.yMin + j * tileSize.y);
                        vertices[i] = pos2;
                        i++;
                    }
                }
                return vertices;
            }

            public static Vector2[] UVs(Vector2Int size, Vector4 tileUV)
            {
                return UVs(size.x, size.y, tileUV);
            }

            public static Vector2[] UVs(int w, int h, Vector4 tileUV)
            {
                var uvs = new Vector2[(w + 1) * (h + 1)];
                var tileUVs = new[,]
                {
                    {new Vector2(tileUV.x, tileUV.y), new Vector2(tileUV.w, tileUV.y)},
                    {new Vector2(tileUV.x, tileUV.z), new Vector2(tileUV.w, tileUV.z)}
                };
                var i = 0;
                for (var j = 0; j <= h; j++)
                {
                    for (var k = 0; k <= w; k++)
                    {
                        // Column parity (k&1) chooses between tileUV.y and tileUV.z for v, and row
                        // parity (j&1) chooses between tileUV.x and tileUV.w for u. Because
                        // vertices are shared, neighbouring tiles get mirrored uvs.
                        uvs[i] = tileUVs[k & 1, j & 1];
                        i++;
                    }
                }
                return uvs;
            }

            public static int[] Triangles(Vector2Int size)
            {
                return Triangles(size.x, size.y);
            }

            public static int[] Triangles(int w, int h)
            {
                // i2 is the lower-left corner of each cell, which emits (i2, i2+w+1, i2+1) and
                // (i2+1, i2+w+1, i2+w+2). With w=2, the first cell gives 0,3,1,1,3,4.
                var triangles = new int[w * h * 6];
                var j = 0;
                var i2 = 0;
                for (var i = 0; i < h; i++)
                {
                    for (var k = 0; k < w; k++)
                    {
                        triangles[j] = i2;
                        triangles[j + 3] = (triangles[j + 2] = i2 + 1);
                        triangles[j + 4] = (triangles[j + 1] = i2 + w + 1);
                        triangles[j + 5] = i2 + w + 2;
                        j += 6;
                        i2++;
                    }
                    // Each row has w+1 points but only w cells, so the last point of the row is
                    // skipped.
                    i2++;
                }
                return triangles;
            }
        }
    }
}
