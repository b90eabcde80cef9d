// Stand-in for Unity's VertexHelper and UIVertex: the vertex and index lists a Graphic fills in
// OnPopulateMesh.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct UIVertex
    {
        /// <summary>
        /// Unity's UIVertex also carries a normal, a tangent and further UV channels; this stub
        /// keeps only position, color and the first UV set.
        /// </summary>
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }
}

namespace UnityEngine.UI
{
    public partial class VertexHelper
    {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();
        private readonly List<int> _indices = new List<int>();

        public int currentVertCount
        {
            get { return _vertices.Count; }
        }

        public int currentIndexCount
        {
            get { return _indices.Count; }
        }

        public void Clear()
        {
            _vertices.Clear();
            _indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = _vertices[i];
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            _vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            _indices.Add(idx0);
            _indices.Add(idx1);
            _indices.Add(idx2);
        }
    }
}
