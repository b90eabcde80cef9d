/*
 * Draws a highlight effect as a mesh of equal tiles covering the RectTransform, with one quad for
 * each cell marked true, and drives the animation through global shader properties. SetPoints
 * fills a boolean grid sized by Size and raises a geometry rebuild, and UpdateGeometry then turns
 * each marked cell into a quad through AddQuad. Play shows the renderer, publishes the color and
 * runs a single Paint coroutine that ramps a global progress value, resets it and hides the
 * renderer again. Size has to be set before SetPoints, because that is where the grid is allocated
 * from it.
 */
using System.Collections.Generic;
using PixelArt;
using UnityEngine;

namespace Hive.RectGraphics.PixelArt
{
    public class ColoringEffectTileGrid : RectMesh
    {
        /// <summary>
        /// Filled from Materials.AreaPainterMaterial2D on the first read of MainMaterial and reused
        /// after that.
        /// </summary>
        private Material _material;

        /// <summary>
        /// Indexed [x, y]. UpdateGeometry takes the grid dimensions from this array, so changing
        /// Size later has no effect until SetPoints runs again.
        /// </summary>
        protected bool[,] _map;
        protected Vector2Int _size;
        private Coroutine _paintCoroutine;

        protected override Material MainMaterial
        {
            get
            {
                if (_material == null)
                {
                    _material = Materials.AreaPainterMaterial2D;
                }
                return _material;
            }
        }

        public void SetPoints(IEnumerable<Vector2Int> points)
        {
            // A new array is made on every call, so points from an earlier call are dropped. A
            // point with x outside 0..Size.x-1 or y outside 0..Size.y-1 throws
            // IndexOutOfRangeException.
            _map = new bool[_size.x, _size.y];
            for (int i = 0; i < _size.y; i++)
                for (int j = 0; j < _size.x; j++)
                    _map[j, i] = false;
            foreach (var voxel in points)
            {
                _map[voxel.x, voxel.y] = true;
            }
            // Raises the geometry-change mark so the mesh is rebuilt from the new grid.
            MarkRebuild(DityFlag.GeometryChange);
        }

        public Vector2Int Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        protected override void UpdateGeometry()
        {
            UpdateFilter();
            // The mesh is cleared first, so a null map or a rect with zero width or height leaves
            // an empty mesh.
            _mesh.Clear();

            if (_map != null)
            {
                Rect rect = rectTransform.rect;
                // Quads are offset by the rect's lower-left corner so the grid lines up with the
                // pivot-relative rect.
                Vector2 zeroShift = rect.min;
                if (rect.width > 0 && rect.height > 0)
                {
                    var gridSize = new Vector2Int(_map.GetLength(0), _map.GetLength(1));
                    Vector2 tileSize = rect.size;
                    // Example: a 200 x 100 rect with min (-100, -50) and a 4 x 2 grid gives 50 x
                    // 50 tiles, so cell (1, 0) spans x -50..0 and y -50..0.
                    tileSize.x /= gridSize.x;
                    tileSize.y /= gridSize.y;

                    List<Vector3> verticles = new List<Vector3>();
                    List<Vector2> uvs = new List<Vector2>();
                    List<int> triangles = new List<int>();
                    List<Color> colors = new List<Color>();
                    {

                        Vector4 vert, uv;

                        for (int i = 0; i < gridSize.y; i++)
                        {
                            for (int j = 0; j < gridSize.x; j++)
                            {
                                var isExist = _map[j, i];
                                if (!isExist)
                                    continue;
                                var quadUV = QuadGen.UVs();
                                // Elements 0 and 3 of the generated quad UVs are used as the
                                // minimum and maximum corners, so every tile gets the same full UV
                                // range.
                                uv = new Vector4(quadUV[0].x, quadUV[0].y, quadUV[3].x, quadUV[3].y);
                                // Packed as (xMin, yMin, xMax, yMax) for AddQuad.
                                vert = new Vector4(
                                    j * tileSize.x + zeroShift.x,
                                    i * tileSize.y + zeroShift.y,
                                    (j + 1) * tileSize.x + zeroShift.x,
                                    (i + 1) * tileSize.y + zeroShift.y
                                );
                                AddQuad(vert, uv, Color, ref verticles, ref uvs, ref triangles, ref colors);
                            }
                        }
                    }

                    // Assigned only after the loops, with vertices set before triangles, so every
                    // triangle index refers to a vertex that already exists.
                    _mesh.vertices = verticles.ToArray();
                    _mesh.uv = uvs.ToArray();
                    _mesh.triangles = triangles.ToArray();
                    _mesh.colors = colors.ToArray();
                }
            }

            //базовый RectMesh загружает базовый материал в прерывания
            this.RemoveMark(DityFlag.Material);
            this.RemoveMark(DityFlag.Visibility);
            this.RemoveMark(DityFlag.Color);
        }

        void AddQuad(Vector4 qVert, Vector4 qUV, Color color,
            ref List<Vector3> verticles, ref List<Vector2> uvs,
            ref List<int> triangles, ref List<Color> colors)
        {
            // Indices are offset by the vertex count before this quad, so quads appended one after
            // another share no vertices.
            int start = verticles.Count;
            // Corners run left-bottom, left-top, right-top, right-bottom, and the UVs below follow
            // the same order.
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

            // Two triangles, (0,1,2) and (2,3,0) relative to start, cover the quad.
            triangles.AddRange(new int[]
            {
                start, start + 1, start + 2,
                start + 2, start + 3, start,
            });

            colors.AddRange(BaseGen.Colors(color, 4));
        }

        public Color PaintColor
        {
            set
            {
                // Global shader values apply to every material that reads these names, not only to
                // this grid's material.
                Shader.SetGlobalColor("_SelectedViewColor", value);
            }
        }

        public void SetPaintProgress(float value)
        {
            Shader.SetGlobalFloat("_GlobalPaintProgress", value);
        }

        public void SetStartPosition(Vector3 position)
        {
            Shader.SetGlobalVector("_PainterPosition", position);
        }

        public void UpdateArea()
        {
            // The integer multiply happens first and the halving in float, so a 20 x 30 Size gives
            // 30 * 50 / 2 = 750.
            var radius = Mathf.Max(Size.x, Size.y) * 50 / 2f;
            Shader.SetGlobalFloat("_SphereSize", radius);
        }

        public void Play(Color color)
        {
            Renderer.enabled = true;
            PaintColor = color;
            ShowColoredEffect(color);
        }

        private void ShowColoredEffect(Color color)
        {
            // A running effect is stopped first, so only one coroutine writes the global progress
            // at a time.
            if (_paintCoroutine != null)
            {
                StopCoroutine(_paintCoroutine);
                _paintCoroutine = null;
            }

            _paintCoroutine = StartCoroutine(Paint(color));
        }

        System.Collections.IEnumerator Paint(Color color)
        {
            float t = 0;
            SetPaintProgress(t);
            // Progress climbs by a third of the frame time, so reaching 0.5 takes about 1.5
            // seconds, and the last value may slightly overshoot 0.5.
            while (t < 0.5f)
            {
                t += Time.deltaTime / 3f;
                SetPaintProgress(t);
                yield return null;
            }
            // Progress is reset before the half-second wait. The renderer is then hidden and the
            // handle cleared, so a later Play starts fresh.
            SetPaintProgress(0);

            yield return new WaitForSeconds(0.5f);
            Renderer.enabled = false;

            _paintCoroutine = null;
        }

    }
}
