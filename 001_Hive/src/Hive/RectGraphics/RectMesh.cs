/*
 * A rect graphic drawn by its own mesh through a MeshFilter and MeshRenderer. Changes only mark
 * what is dirty; LateUpdate (and OnEnable) rebuild what is marked, in this order: the material,
 * the geometry (the mesh filled anew), a size or pivot change alone (the existing vertices
 * moved), the vertex colours, the renderer's visibility. UpdateGeometry removes the marks of the
 * later steps that its rebuild already covers or that the subclass handles itself. The base
 * geometry is one quad over the rect showing the whole texture.
 */
using System;
using UnityEngine;

namespace Hive.RectGraphics
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class RectMesh : RectGraphic
    {
        [Flags]
        public enum DityFlag
        {
            None           = 0,
            Material       = 1 << 0,
            Texture        = 1 << 1,
            TextureUpdate  = 1 << 2,
            Geometry       = 1 << 3,
            GeometryChange = 1 << 4,
            Mesh           = 1 << 5,
            Size           = 1 << 6,
            Pivot          = 1 << 7,
            Colors         = 1 << 8,
            Color          = 1 << 9,
            Visibility     = 1 << 10,
            All            = ~0,
        }

        private const DityFlag GeometryFlags = DityFlag.Geometry | DityFlag.GeometryChange | DityFlag.Mesh;
        private const DityFlag MaterialFlags = DityFlag.Material | DityFlag.Texture | DityFlag.TextureUpdate;
        private const DityFlag ColorFlags = DityFlag.Colors | DityFlag.Color;

        [SerializeField]
        private Material _material;

        protected Mesh _mesh;

        /// <summary>
        /// The pivot the vertices were built for; a subclass that moves the pivot together with its
        /// vertices sets it so the move is not applied twice.
        /// </summary>
        protected Vector2 _lastPivot;

        private Vector2 _lastSize;
        private DityFlag _dity = DityFlag.All;
        private MeshFilter _filter;
        private MeshRenderer _renderer;

        public MeshRenderer Renderer
        {
            get
            {
                if (_renderer == null)
                    _renderer = GetComponent<MeshRenderer>();
                return _renderer;
            }
        }

        protected MeshFilter Filter
        {
            get
            {
                if (_filter == null)
                    _filter = GetComponent<MeshFilter>();
                return _filter;
            }
        }

        protected virtual Material MainMaterial
        {
            get { return _material; }
        }

        public override Color Color
        {
            get { return base.Color; }
            set
            {
                if (base.Color == value)
                    return;
                base.Color = value;
                MarkRebuild(DityFlag.Colors);
            }
        }

        protected void MarkRebuild(DityFlag value)
        {
            _dity |= value;
        }

        protected void RemoveMark(DityFlag value)
        {
            _dity &= ~value;
        }

        private bool TakeMark(DityFlag value)
        {
            var marked = (_dity & value) != DityFlag.None;
            _dity &= ~value;
            return marked;
        }

        protected virtual void Awake()
        {
            _mesh = new Mesh();
            _mesh.name = name;
            _mesh.hideFlags = HideFlags.DontSave;
        }

        protected virtual void OnEnable()
        {
            MarkRebuild(DityFlag.Visibility);
            Rebuild();
        }

        protected virtual void OnDisable()
        {
            if (Renderer != null)
                Renderer.enabled = false;
        }

        protected virtual void LateUpdate()
        {
            Rebuild();
        }

        protected virtual void OnDestroy()
        {
            if (Filter != null && Filter.sharedMesh == _mesh)
                Filter.sharedMesh = null;
            if (_mesh != null)
                _mesh.SafeDestroy();
        }

        private void Rebuild()
        {
            if (_mesh == null)
                return;

            var rt = rectTransform;
            if (rt.rect.size != _lastSize)
                MarkRebuild(DityFlag.Size);
            if (rt.pivot != _lastPivot)
                MarkRebuild(DityFlag.Pivot);

            if (TakeMark(MaterialFlags))
                UpdateMaterial();

            if (TakeMark(GeometryFlags))
            {
                UpdateGeometry();
                _lastSize = rt.rect.size;
                _lastPivot = rt.pivot;
            }

            if (TakeMark(DityFlag.Size))
            {
                var last = _lastSize;
                _lastSize = rt.rect.size;
                UpdateSize(last);
            }

            if (TakeMark(DityFlag.Pivot))
            {
                var last = _lastPivot;
                _lastPivot = rt.pivot;
                UpdatePivot(last);
            }

            if (TakeMark(ColorFlags))
                UpdateColors();

            if (TakeMark(DityFlag.Visibility))
                Renderer.enabled = isActiveAndEnabled;
        }

        protected void UpdateFilter()
        {
            if (Filter.sharedMesh != _mesh)
                Filter.sharedMesh = _mesh;
        }

        protected virtual void UpdateGeometry()
        {
            UpdateFilter();
            _mesh.Clear();

            _mesh.vertices = QuadGen.Vertices(rectTransform.rect);
            _mesh.uv = QuadGen.UVs();
            _mesh.triangles = QuadGen.Triangles();
            _mesh.colors = BaseGen.Colors(Color, 4);
            _mesh.RecalculateBounds();

            RemoveMark(ColorFlags | DityFlag.Size | DityFlag.Pivot);
        }

        /// <summary>
        /// The vertices lie around the pivot, so scaling them by new size / last size maps the old
        /// rect onto the new one: a vertex at (50, 20) of a 100×40 rect goes to (100, 20) when the
        /// rect becomes 200×40.
        /// </summary>
        protected virtual void UpdateSize(Vector2 last)
        {
            if (last.x == 0f || last.y == 0f)
            {
                UpdateGeometry();
                return;
            }

            var size = rectTransform.rect.size;
            var scale = new Vector3(size.x / last.x, size.y / last.y, 1f);
            var vertices = _mesh.vertices;
            for (var i = 0; i < vertices.Length; i++)
                vertices[i] = Vector3.Scale(vertices[i], scale);
            _mesh.vertices = vertices;
            _mesh.RecalculateBounds();
        }

        /// <summary>
        /// Moving the pivot by a delta moves the rect by -delta × size in local space.
        /// </summary>
        private void UpdatePivot(Vector2 last)
        {
            var shift = Vector2.Scale(rectTransform.pivot - last, rectTransform.rect.size);
            var vertices = _mesh.vertices;
            for (var i = 0; i < vertices.Length; i++)
                vertices[i] -= (Vector3)shift;
            _mesh.vertices = vertices;
            _mesh.RecalculateBounds();
        }

        private void UpdateMaterial()
        {
            var material = MainMaterial;
            if (material != null)
                Renderer.sharedMaterial = material;
        }

        private void UpdateColors()
        {
            _mesh.colors = BaseGen.Colors(Color, _mesh.vertexCount);
        }
    }
}
