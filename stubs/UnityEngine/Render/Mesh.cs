// Stand-in for Unity's Mesh and MeshFilter: the mesh holds its arrays (copies in and out, as
// Unity does) and recalculates its normals and bounds for real; nothing is uploaded or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Color[] _colors = new Color[0];
        private readonly Vector2[][] _uvs = { new Vector2[0], new Vector2[0], new Vector2[0], new Vector2[0] };
        private List<int[]> _subMeshes = new List<int[]> { new int[0] };

        public Mesh()
        {
            name = string.Empty;
        }

        internal void CopyFrom(Mesh source)
        {
            _vertices = source._vertices;
            _normals = source._normals;
            _colors = source._colors;
            for (int i = 0; i < _uvs.Length; i++)
                _uvs[i] = source._uvs[i];
            _subMeshes = new List<int[]>(source._subMeshes);
            bounds = source.bounds;
        }

        public Bounds bounds { get; set; }

        public int vertexCount
        {
            get { return _vertices.Length; }
        }

        public int subMeshCount
        {
            get { return _subMeshes.Count; }
            set
            {
                while (_subMeshes.Count < value)
                    _subMeshes.Add(new int[0]);
                if (value >= 1 && _subMeshes.Count > value)
                    _subMeshes.RemoveRange(value, _subMeshes.Count - value);
            }
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])_normals.Clone(); }
            set { _normals = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])_colors.Clone(); }
            set { _colors = (Color[])(value ?? new Color[0]).Clone(); }
        }

        public Color32[] colors32
        {
            get { return System.Array.ConvertAll(_colors, c => (Color32)c); }
            set { _colors = System.Array.ConvertAll(value ?? new Color32[0], c => (Color)c); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uvs[0].Clone(); }
            set { _uvs[0] = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])_uvs[1].Clone(); }
            set { _uvs[1] = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        }

        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (var sub in _subMeshes)
                    all.AddRange(sub);
                return all.ToArray();
            }
            set
            {
                // These indices are stored without checking them against the vertex count. Unity
                // rejects triangles that point past the last vertex.
                _subMeshes = new List<int[]> { (int[])(value ?? new int[0]).Clone() };
                RecalculateBounds();
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])_subMeshes[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            // An index past the last submesh grows subMeshCount to fit it here. Unity refuses a
            // submesh index that is out of range.
            if (submesh >= _subMeshes.Count)
                subMeshCount = submesh + 1;
            _subMeshes[submesh] = (int[])triangles.Clone();
            RecalculateBounds();
        }

        public void SetTriangles(List<int> triangles, int submesh)
        {
            SetTriangles(triangles.ToArray(), submesh);
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            _vertices = inVertices.ToArray();
        }

        public void SetColors(List<Color> inColors)
        {
            _colors = inColors.ToArray();
        }

        public void SetColors(List<Color32> inColors)
        {
            colors32 = inColors.ToArray();
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            _uvs[channel] = uvs.ToArray();
        }

        public void Clear(bool keepVertexLayout = true)
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _colors = new Color[0];
            for (int i = 0; i < _uvs.Length; i++)
                _uvs[i] = new Vector2[0];
            _subMeshes = new List<int[]> { new int[0] };
            bounds = default(Bounds);
        }

        public void MarkDynamic()
        {
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = default(Bounds);
                return;
            }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (var v in _vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var normals = new Vector3[_vertices.Length];
            foreach (var sub in _subMeshes)
                for (int i = 0; i + 2 < sub.Length; i += 3)
                {
                    int a = sub[i], b = sub[i + 1], c = sub[i + 2];
                    var n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
                    normals[a] += n;
                    normals[b] += n;
                    normals[c] += n;
                }
            for (int i = 0; i < normals.Length; i++)
                normals[i] = normals[i].normalized;
            _normals = normals;
        }

        // Tangents are not kept (nothing reads them back), so there is nothing to recalculate.
        public void RecalculateTangents()
        {
        }
    }

    public sealed partial class MeshFilter : Component
    {
        private Mesh _mesh;
        private bool _ownsMesh;

        public Mesh sharedMesh
        {
            get { return _mesh; }
            set { _mesh = value; _ownsMesh = false; }
        }

        // Unity gives each filter its own copy of the shared mesh on first access.
        public Mesh mesh
        {
            get
            {
                if (_mesh == null)
                    _mesh = new Mesh();
                else if (!_ownsMesh)
                {
                    var copy = new Mesh { name = _mesh.name + " Instance" };
                    copy.CopyFrom(_mesh);
                    _mesh = copy;
                }
                _ownsMesh = true;
                return _mesh;
            }
            set { _mesh = value; _ownsMesh = true; }
        }
    }
}
