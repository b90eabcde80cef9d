/*
 * Draws a 2D Toolkit sprite definition as a nine-slice mesh inside a RectTransform, so the borders
 * keep their size while the middle stretches. UpdateGeometry turns the BordersData into border
 * ratios of the sprite's native bounds, asks tk2dSpriteGeomGen for a 4×4 vertex grid and its
 * triangle list, then shifts the centred mesh into the rect and gives every vertex the Color. The
 * setters and any size change mark the geometry dirty so it gets rebuilt. The layout members
 * report the native sprite size as a floor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using tk2dRuntime.TileMap;

namespace Hive.RectGraphics
{
    [AddComponentMenu("Hive/RectGraphics/SlicedTkSprite", 5)]
    public class SlicedTkSprite : BaseTkSprite, ILayoutElement
    {
        /// <summary>
        /// Starts in pixel mode with zero borders, because the constructor's ratioEnabled argument
        /// defaults to false.
        /// </summary>
        [SerializeField]
        protected BordersData _borders = new BordersData(0f, 0f, 0f, 0f);

        [SerializeField]
        protected bool _fillCenter = true;

        public BordersData Borders
        {
            get
            {
                return _borders;
            }
            set
            {
                // Always marks the geometry dirty, even when given the same instance, so edits
                // made to its fields in place can be applied by assigning it again.
                _borders = value;
                MarkRebuild(DityFlag.Geometry);
            }
        }

        public bool FillCenter
        {
            get
            {
                return _fillCenter;
            }
            set
            {
                if (_fillCenter == value)
                    return;

                _fillCenter = value;
                MarkRebuild(DityFlag.Geometry);
            }
        }

        protected override void UpdateGeometry()
        {
            var definition = CurrentSpriteDefinition;
            // Without a definition the base class geometry is used instead.
            if (definition == null)
            {
                base.UpdateGeometry();
                return;
            }

            UpdateFilter();
            _mesh.Clear();

            // This is the native sprite size in local units; borders are measured against it, not
            // against the rect.
            var uiSize = definition.GetBounds().size;

            // This clamps the stored borders in place, then yields ratios (x left, y bottom, z
            // right, w top), each between 0 and 0.5.
            var retionBordersData = _borders.GetRatioContentBorders(uiSize);
            var borderBottomLeft = new Vector2(retionBordersData.x, retionBordersData.y);
            var borderTopRight = new Vector2(retionBordersData.z, retionBordersData.w);

            var rect = rectTransform.rect;

            Vector3[] vertices;
            Vector2[] uvs;
            SetSlicedSpriteGeom(out vertices, out uvs, definition, rect.size, borderBottomLeft, borderTopRight);

            // The 4×4 grid forms nine quads of six indices each (54); leaving out the centre quad
            // gives 48.
            var indicesCount = _fillCenter ? 54 : 48;
            var triangles = new int[indicesCount];
            tk2dSpriteGeomGen.SetSlicedSpriteIndices(triangles, 0, 0, CurrentSpriteDefinition, !FillCenter);

            var halfSize = rect.size / 2;

            var colors = new Color[vertices.Length];
            for (var i = 0; i < vertices.Length; i++)
            {
                // tk2d built the mesh around the origin (MiddleCenter anchor), so adding
                // rect.position plus half the size moves it onto the rect's centre; for a rect at
                // (-50, -25) sized 100×50 the offset is (0, 0).
                vertices[i] = (Vector2) vertices[i] + rect.position + halfSize;
                colors[i] = Color;
            }

            _mesh.vertices = vertices;
            _mesh.triangles = triangles;
            _mesh.colors = colors;
            _mesh.uv = uvs;

            _mesh.RecalculateBounds();
            _mesh.RecalculateNormals();
            _mesh.RecalculateTangents();

            // This rebuild applies the colour, size and pivot, so their dirty flags are cleared
            // here.
            RemoveMark(DityFlag.Colors);
            RemoveMark(DityFlag.Size);
            RemoveMark(DityFlag.Pivot);
        }

        /// <summary>
        /// Wraps tk2d's generator with unit scale, a centred anchor and no extra offset; the
        /// collider bounds it outputs are dropped.
        /// </summary>
        private static void SetSlicedSpriteGeom(out Vector3[] vertices, out Vector2[] uvs, tk2dSpriteDefinition sd, Vector2 dimensions, Vector2 borderBottomLeft, Vector2 borderTopRight)
        {
            vertices = new Vector3[16];
            uvs = new Vector2[16];

            var colliderMin = Vector3.zero;
            var colliderMax = Vector3.zero;

            tk2dSpriteGeomGen.SetSlicedSpriteGeom
            (
                vertices,
                uvs,
                0,
                out colliderMin,
                out colliderMax,
                sd,
                Vector3.one,
                dimensions,
                borderBottomLeft,
                borderTopRight,
                tk2dBaseSprite.Anchor.MiddleCenter,
                0f,
                0f
            );
        }

        /// <summary>
        /// Per-side border sizes, read either as fractions of the native sprite size or as pixels,
        /// depending on RatioEnabled.
        /// </summary>
        [Serializable]
        public class BordersData
        {
            /// <summary>
            /// true - In ratio to content mode
            /// false - In pixels mode
            /// </summary>
            public bool RatioEnabled = true;

            public float Top = 0.5f;
            public float Bottom = 0.5f;
            public float Left = 0.5f;
            public float Right = 0.5f;

            public BordersData(float top, float bottom, float left, float right, bool ratioEnabled = false)
            {
                Top = top;
                Bottom = bottom;
                Left = left;
                Right = right;

                RatioEnabled = ratioEnabled;
            }

            /// <summary>
            /// Overwrites the fields with clamped values so each side covers at most half the
            /// content: 0 to 0.5 in ratio mode, 0 to half the size in pixel mode.
            /// </summary>
            public void RebuildContentLimits(Vector2 content)
            {
                Left = Clamp(Left, content.x, RatioEnabled);
                Bottom = Clamp(Bottom, content.y, RatioEnabled);

                Right = Clamp(Right, content.x, RatioEnabled);
                Top = Clamp(Top, content.y, RatioEnabled);
            }

            /// <summary>
            /// Example in pixel mode with content 100 wide: Left 30 becomes 0.3, while Left 80 is
            /// first clamped to 50 and becomes 0.5.
            /// </summary>
            public Vector4 GetRatioContentBorders(Vector2 content)
            {
                RebuildContentLimits(content);

                var ratioBorders = new Vector4
                {
                    x = FillContent(Left, content.x, RatioEnabled),
                    y = FillContent(Bottom, content.y, RatioEnabled),
                    z = FillContent(Right, content.x, RatioEnabled),
                    w = FillContent(Top, content.y, RatioEnabled)
                };

                return ratioBorders;
            }

            private static float Clamp(float value, float contentSize, bool ratioEnabled)
            {
                return ratioEnabled
                    ? Mathf.Clamp(value, 0f, 0.5f)
                    : Mathf.Clamp(value, 0f, contentSize / 2f);
            }

            private static float FillContent(float value, float contentSize, bool ratioEnabled)
            {
                // Pixel values are divided by the content size; ratio values pass through
                // unchanged.
                if (!ratioEnabled)
                    value /= contentSize;

                return value;
            }
        }

        /// <summary>
        /// Border slices depend on the rect size, so any resize redoes the full mesh rather than
        /// rescaling it.
        /// </summary>
        protected override void UpdateSize(Vector2 last)
        {
            UpdateGeometry();
        }

        // -- ILayoutElement --

        public float minWidth
        {
            get
            {
                // The minimum is the sprite's native bounds; it is 0 when no definition is set.
                var definition = CurrentSpriteDefinition;
                if (definition == null)
                    return 0;

                return definition.GetBounds().size.x;
            }
        }

        public float minHeight
        {
            get
            {
                var definition = CurrentSpriteDefinition;
                if (definition == null)
                    return 0;

                return definition.GetBounds().size.y;
            }
        }

        public float preferredWidth
        {
            get
            {
                // Prefers the current rect size, but never less than the native width.
                return Mathf.Max(minWidth, rectTransform.rect.width);
            }
        }

        public float preferredHeight
        {
            get
            {
                return Mathf.Max(minHeight, rectTransform.rect.height);
            }
        }

        public float flexibleWidth
        {
            get
            {
                // In Unity UI layout, -1 means this element sets no flexible size.
                return -1;
            }
        }

        public float flexibleHeight
        {
            get
            {
                return -1;
            }
        }

        public int layoutPriority
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Empty because every layout value is computed when it is read.
        /// </summary>
        public void CalculateLayoutInputHorizontal()
        { }

        public void CalculateLayoutInputVertical()
        { }
    }
}
