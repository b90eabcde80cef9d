/*
 * Builds a tile mesh from a ColoringMap, one quad per grid cell, textured with a tk2d sprite
 * chosen by the cell's value. Assigning Map raises a rebuild. UpdateGeometry then reads layer 0 of
 * the voxel array, looks up the sprite definition named after the value plus one, and appends a
 * quad with that sprite's UVs plus a second 0..1 UV set local to the tile. Cells holding 255, or
 * with no matching definition, stay empty. The nested Gen class builds grid arrays with shared
 * vertices: corner positions, alternating corner UVs and triangle indices.
 */
using System.Collections.Generic;
using LayoutControl;
using LayoutControl.Motor;
using UnityEngine;
using PixelArt;

namespace Hive.RectGraphics.PixelArt
{
    public class PixTilemap : BaseTkSprite
    {

        protected ColoringMap _map;

        public ColoringMap Map
        {
            get
            {
                return _map;
            }

            set
            {
                // Assigning the same reference again is ignored and raises no rebuild.
                if (_map == value)
                    return;
                _map = value;
                MarkRebuild(DityFlag.GeometryChange);
            }
        }

        protected tk2dSpriteDefinition SpriteDefinition(int number)
        {
            var collection = CollectionInst;
            // Sprites are looked up by name as the decimal number, so 7 becomes "7". With no
            // collection the result is null.
            return collection == null ? null : collection.GetSpriteDefinition(number.ToString());
        }

        public Vector2 TileSize
        {
            get
            {
                // Needs Map to be set. For example, a 300 x 200 rect over a 30 x 20 map gives 10 x
                // 10 tiles.
                var rect = rectTransform.rect;
                var size = rect.size;
                size.x /= _map.Size.x;
                size.y /= _map.Size.y;
                return size;
            }
        }

        protected override void UpdateGeometry()
        {
            var spriteDef = CurrentSpriteDefinition;
            // Without a current sprite definition, the base sprite geometry is built instead of
            // the tilemap.
            if (spriteDef == null)
            {
                base.UpdateGeometry();
                return;
            }
            UpdateFilter();
            _mesh.Clear();

            if (_map != null)
            {
                Rect rect = rectTransform.rect;
                Vector2 zeroShift = rect.min;
                if (rect.width > 0 && rect.height > 0)
                {
                    var gridSize = new Vector2Int(_map.Size.x, _map.Size.y);
                    Vector2 tileSize = rect.size;
                    tileSize.x /= gridSize.x;
                    tileSize.y /= gridSize.y;

                    List<Vector3> verticles = new List<Vector3>();
                    List<Vector2> uvs = new List<Vector2>();
                    List<Vector2> uvs2 = new List<Vector2>();
                    List<int> triangles = new List<int>();
                    List<Color> colors = new List<Color>();
                    {
                        int voxel;
                        Vector4 vert, uv;

                        for (int i = 0; i < _map.Size.y; i++)
                        {
                            for (int j = 0; j < _map.Size.x; j++)
                            {
                                // Only the first layer of the third index is drawn.
                                voxel = _map.Voxels[j, i, 0];
                                // A value of 255 leaves the cell without a quad.
                                if (voxel == 255)
                                    continue;
                                // Values map to sprite names shifted by one, so voxel 0 uses
                                // sprite "1". spriteDef is reused here, so after the loop it no
                                // longer holds the current definition.
                                spriteDef = SpriteDefinition(voxel + 1);
                                if (spriteDef == null)
                                    continue;
                                // Elements 0 and 3 of the sprite's UVs are taken as the opposite
                                // corners of its atlas area.
                                var quadUV = spriteDef.uvs;
                                uv = new Vector4(quadUV[0].x, quadUV[0].y, quadUV[3].x, quadUV[3].y);
                                vert = new Vector4(
                                    j * tileSize.x + zeroShift.x,
                                    i * tileSize.y + zeroShift.y,
                                    (j + 1) * tileSize.x + zeroShift.x,
                                    (i + 1) * tileSize.y + zeroShift.y
                                );
                                AddQuad(vert, uv, Color, ref verticles, ref uvs, ref uvs2, ref triangles, ref colors);
                            }
                        }
                    }

                    _mesh.vertices = verticles.ToArray();
                    _mesh.uv = uvs.ToArray();
                    // uv2 carries the per-tile 0..1 coordinates added in AddQuad, one entry per
                    // vertex, like uv.
                    _mesh.uv2 = uvs2.ToArray();
                    _mesh.triangles = triangles.ToArray();
                    _mesh.colors = colors.ToArray();
                }
            }

            //базовый RectMesh загружает базовый материал в прерывания
            RemoveMark(DityFlag.Material);
            RemoveMark(DityFlag.Visibility);
            RemoveMark(DityFlag.Color);
        }

        void AddQuad(Vector4 qVert, Vector4 qUV, Color color,
            ref List<Vector3> verticles, ref List<Vector2> uvs, ref List<Vector2> uvs2,
            ref List<int> triangles, ref List<Color> colors)
        {
            int start = verticles.Count;
            verticles.AddRange(new Vector3[]
            {
                new Vector3(qVert.x, qVert.y),
                new Vector3(qVert.x, qVert.w),
                new Vector3(qVert.z, qVert.w),
                new Vector3(qVert.z, qVert.y),
            });

            uvs.AddRange(new Vector2[]
            {
                new Vector2 (qUV.x, qUV.y),
                new Vector2 (qUV.x, qUV.w),
                new Vector2 (qUV.z, qUV.w),
                new Vector2 (qUV.z, qUV.y),
            });
            // Each quad also gets its own 0..1 coordinates in the same corner order as the
            // vertices, whatever part of the atlas the sprite uses.
            uvs2.AddRange(new Vector2[]
            {
                new Vector2 (0, 0),
                new Vector2 (0, 1),
                new Vector2 (1, 1),
                new Vector2 (1, 0),
            });

            // Two triangles, (0,1,2) and (2,3,0) relative to start. Start is the vertex count
            // before this quad, so quads share no vertices.
            triangles.AddRange(new int[]
            {
                start, start + 1, start + 2,
                start + 2, start + 3, start,
            });

            colors.AddRange(BaseGen.Colors(color, 4));
        }

        /// <summary>
        /// Unlike UpdateGeometry, these helpers make one shared vertex per grid corner and start at
        /// the origin rather than at rect.min.
        /// </summary>
        static class Gen
        {
            public static Vector3[] Vetricles(Rect rect, Vector2Int gridSize)
            {
                Vector2 tileSize = rect.size;
                tileSize.x /= gridSize.x;
                tileSize.y /= gridSize.y;

                // A w x h grid has (w+1) x (h+1) corners, stored row by row. A 2 x 1 grid gives 6
                // vertices, in rows y = 0 and y = tile height.
                Vector3[] verticles = new Vector3[(gridSize.x + 1) * (gridSize.y + 1)];

                for (int i = 0, id = 0; i <= gridSize.y; ++i)
                {
                    for (int j = 0; j <= gridSize.x; ++j)
                    {
                        Vector2 position = new Vector3(j * tileSize.x, i * tileSize.y);
                        verticles[id] = position;
                        ++id;
                    }
                }


                return verticles;
            }

            public static Vector2[] UVs(Vector2Int size, Vector4 tileUV)
            {
                return UVs(size.x, size.y, tileUV);
            }

            public static Vector2[] UVs(int w, int h, Vector4 tileUV)
            {
                Vector2[] uvs = new Vector2[(w + 1) * (h + 1)];
                // Entry [a, b] picks a corner by column parity a and row parity b. Tracing the
                // indexer, (j=1, i=0) gets (tileUV.x, tileUV.z) and (j=0, i=1) gets (tileUV.w,
                // tileUV.y).
                Vector2[,] tileUVs = new Vector2[,]
                    {
                        { new Vector2(tileUV.x, tileUV.y), new Vector2(tileUV.w, tileUV.y) },
                        { new Vector2(tileUV.x, tileUV.z), new Vector2(tileUV.w, tileUV.z) },
                    };
                for (int i = 0, id = 0; i <= h; ++i)
                {
                    for (int j = 0; j <= w; ++j)
                    {
                        // A corner shared by up to four tiles can hold only one UV, so
                        // neighbouring corners alternate between the opposite values.
                        uvs[id] = tileUVs[j % 2, i % 2];
                        ++id;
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
                // Six indices per cell, for two triangles.
                int[] triangles = new int[w * h * 6];

                for (int i = 0, k = 0, id = 0; i < h; ++i)
                {
                    for (int j = 0; j < w; ++j, ++id)
                    {
                        // For the cell at vertex id, the triangles are (id, id+w+1, id+1) and
                        // (id+1, id+w+1, id+w+2), where id+w+1 is the matching corner in the next
                        // row.
                        triangles[k] = id;

                        triangles[k + 3] = triangles[k + 2] = id + 1;
                        triangles[k + 4] = triangles[k + 1] = id + w + 1;

                        triangles[k + 5] = id + w + 2;

                        k += 6;
                    }

                    // Rows hold w+1 vertices but only w cells, so id skips each row's last corner.
                    // With w = 2, the second row's first cell starts at id 3.
                    ++id;
                }

                return triangles;
            }
        }
    }
}
