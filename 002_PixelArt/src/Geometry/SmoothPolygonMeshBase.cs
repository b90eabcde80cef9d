/*
 * MeshBuilder gathers vertices, uvs and colours in parallel lists and copies them into a Unity
 * Mesh, optionally creating triangle-strip triangles as vertices are added. SmoothPolygonMeshBase
 * is an abstract MeshFilter component that stores outline polygons and holes. Any change to those,
 * or to the reshaper settings, sets _dirty. In play mode, UpdateView calls the subclass's
 * RebuildMesh only when dirty or when forced. ReshapePolygon merges short edges by meeting the
 * neighbouring edges at their line crossing, using CalculateLinesCrossPoint for the intersection
 * and MoveIndex to wrap around the closed outline.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Geometry
{
    public class MeshBuilder
    {
        public List<Vector3> Vertices { get; private set; }
        public List<int> Triangles { get; private set; }
        public List<Vector2> Uvs { get; private set; }
        public List<Color> Colors { get; private set; }
        public MeshBuilderAutoshape Autoshape { get; private set; }
        public Vector2 DefaultUv { get; set; }
        public Color DefaultColor { get; set; }
        public MeshBuilder()
        {
            Autoshape = MeshBuilderAutoshape.None;
            Vertices = new List<Vector3>();
            Triangles = new List<int>();
            Uvs = new List<Vector2>();
            Colors = new List<Color>();
            DefaultUv = Vector2.zero;
            // The overloads that omit a uv or colour use these defaults.
            DefaultColor = Color.white;
        }

        public MeshBuilder SetAutoshape(MeshBuilderAutoshape autoshape)
        {
            // Resetting the counter before switching keeps a new strip from joining vertices added
            // earlier.
            ApplyAutoshape();
            Autoshape = autoshape;
            return this;
        }

        public MeshBuilder ApplyAutoshape()
        {
            _autoshapeVerticesCount = 0;
            return this;
        }

        public MeshBuilder AddVertex(Vector3 vertex)
        {
            return AddVertex(vertex, DefaultUv, DefaultColor);
        }
        
        public MeshBuilder AddVertex(Vector3 vertex, Vector2 uv)
        {
            return AddVertex(vertex, uv, DefaultColor);
        }

        public MeshBuilder AddVertex(Vector3 vertex, Color color)
        {
            return AddVertex(vertex, DefaultUv, color);
        }

        public MeshBuilder AddVertex(Vector3 vertex, Vector2 uv, Color color)
        {
            // Each vertex adds one entry to each of three lists, keeping indices aligned for Fill.
            Vertices.Add(vertex);
            Uvs.Add(uv);
            Colors.Add(color);
            switch (Autoshape)
            {
                case MeshBuilderAutoshape.None:
                    break;
                case MeshBuilderAutoshape.TriangleStrip:
                    ++_autoshapeVerticesCount;
                    // From the third strip vertex on, each new vertex forms a triangle with the
                    // two before it. The order alternates so every triangle faces the same way:
                    // vertices 0..3 give (2,1,0), then (1,2,3).
                    if (_autoshapeVerticesCount > 2)
                    {
                        var idx = Vertices.Count - 1;
                        if (_autoshapeVerticesCount % 2 == 1)
                        {
                            Triangles.Add(idx);
                            Triangles.Add(idx - 1);
                            Triangles.Add(idx - 2);
                        }
                        else
                        {
                            Triangles.Add(idx - 2);
                            Triangles.Add(idx - 1);
                            Triangles.Add(idx);
                        }
                    }
                    break;
                default:
                    // For other shapes the vertex is still added but no triangles are made.
                    Debug.LogFormat("{0} is not supported", Autoshape);
                    break;
            }
            return this;
        }

        public MeshBuilder AddTriangle(int vertexIdx1, int vertexIdx2, int vertexIdx3)
        {
            Triangles.Add(vertexIdx1);
            Triangles.Add(vertexIdx2);
            Triangles.Add(vertexIdx3);
            return this;
        }

        public Mesh Build()
        {
            var mesh = new Mesh();
            Fill(mesh);
            return mesh;
        }

        public void Fill(Mesh mesh)
        {
            // Clearing first removes old triangles that could index past the new vertex list. All
            // triangles go into submesh 0.
            mesh.Clear();
            mesh.SetVertices(Vertices);
            mesh.SetTriangles(Triangles, 0);
            mesh.SetUVs(0, Uvs);
            mesh.SetColors(Colors);
            mesh.RecalculateBounds();
        }
        
        public void Clear()
        {
            // Autoshape and the strip counter are left unchanged.
            Vertices.Clear();
            Triangles.Clear();
            Uvs.Clear();
            Colors.Clear();
        }

        /// <summary>
        /// Counts the vertices added since the last ApplyAutoshape or SetAutoshape.
        /// </summary>
        private int _autoshapeVerticesCount;
    }

    /// <summary>
    /// Base class for complex mesh generation
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    public abstract class SmoothPolygonMeshBase : MonoBehaviour
    {
        public const bool DefaultReshaperEnabled = false;
        public const float DefaultReshaperThreshold = 20f;

        /// <summary>
        /// Set whenever polygons, holes or reshaper settings change, and cleared after RebuildMesh.
        /// </summary>
        protected bool _dirty;
        protected Mesh _mesh;
        private MeshFilter _meshFilter;
        [SerializeField]
        private bool _reshaperEnabled;
        [SerializeField]
        private float _reshaperThreshold = DefaultReshaperThreshold;
        protected List<Vector3[]> _polygons = new List<Vector3[]>();
        protected List<Vector3[]> _holes = new List<Vector3[]>();

        protected MeshFilter MeshFilter
        {
            get { return _meshFilter ?? (_meshFilter = GetComponent<MeshFilter>()); }
        }

        public bool ReshaperEnabled
        {
            get { return _reshaperEnabled; }
            set
            {
                // Using |= keeps an earlier pending change; assigning the same value does not set
                // the flag.
                _dirty |= _reshaperEnabled != value;
                _reshaperEnabled = value;
            }
        }

        public float ReshaperThreshold
        {
            get { return _reshaperThreshold; }
            set
            {
                _dirty |= _reshaperThreshold != value;
                _reshaperThreshold = value;
            }
        }

        [ContextMenu("Add Debug Polygon")]
        private void AddDebugPolygon()
        {
            // Four points, with the last repeating the first.
            var v = new[] {Vector3.one, new Vector3(1f, 0f), Vector3.zero, Vector3.one };
            AddPolygon(v);
        }

        public void AddPolygon(Vector3[] polygonVertices)
        {
            // The array is stored as given. Later edits to it are not flagged dirty and only
            // appear after a rebuild triggered by something else.
            if (polygonVertices == null || polygonVertices.Length < 3)
            {
                Debug.LogError("Failed to add polygon");
                return;
            }
            _polygons.Add(polygonVertices);
            _dirty = true;
        }

        public void AddHole(Vector3[] polygonVertices)
        {
            if (polygonVertices == null || polygonVertices.Length < 3)
            {
                Debug.LogError("Failed to add hole polygon");
                return;
            }
            _holes.Add(polygonVertices);
            _dirty = true;
        }

        public void RemoveAllPolygons()
        {
            _polygons.Clear();
            _dirty = true;
        }

        public void RemoveAllHoles()
        {
            _holes.Clear();
            _dirty = true;
        }

        public void Clear()
        {
            RemoveAllPolygons();
            RemoveAllHoles();
        }

        protected virtual void Start()
        {
            // Only play mode rebuilds; in edit mode this returns early.
            if (!Application.isPlaying)
            {
                return;
            }
            UpdateView(false);
        }

        protected virtual void Update()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            UpdateView(false);
        }

        protected virtual void OnDestroy()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            if (_mesh != null)
            {
                // The mesh is destroyed only in play mode.
                Destroy(_mesh);
                _mesh = null;
            }
        }
        
        protected Vector3[] ReshapePolygon(Vector3[] polygonVertices, float threshold)
        {
            int len = polygonVertices.Length;
            var result = new List<Vector3>(len);
            int startIdx = -1;
            var vertCurrent = Vector3.zero;
            var vertNext = Vector3.zero;
            // Finds the first edge from i-1 to i that is longer than threshold. The closing edge
            // from the last point back to the first is not tested. If no such edge exists, the
            // input is returned as is.
            for (int i = 1; i < len; i++)
            {
                vertCurrent = polygonVertices[i - 1];
                vertNext = polygonVertices[i];
                if (Vector3.Distance(vertCurrent, vertNext) > threshold) 
                {
                    startIdx = i;
                    break;
                }
            }
            if (startIdx < 0)
            {
                return polygonVertices;
            }
            // The walk starts at the vertex after that edge, with vertCurrent and vertNext as the
            // edge's ends, and goes once around the outline.
            startIdx = MoveIndex(startIdx, 1, len);
            int idx = startIdx;
            bool mixAdded = false;
            do
            {
                // Casting to Vector2 drops z, so points taken from here come out with z 0.
                var vertMain = (Vector2) polygonVertices[idx];
                // If the edge from vertNext to vertMain is short, vertNext moves to where line
                // vertCurrent-vertNext crosses line vertMain-vertAdd, and vertMain is dropped.
                // Example with threshold 20: A(0,0), B(100,0), C(105,5), D(105,100). B-C is about
                // 7 long, and AB meets CD at (105,0), so B and C become the single corner (105,0).
                if (Vector3.Distance(vertNext, vertMain) < threshold)
                {
                    var vertAdd = (Vector2) polygonVertices[MoveIndex(idx, 1, len)];
                    Vector2 crossPoint;
                    if (CalculateLinesCrossPoint(vertCurrent, vertNext, vertMain, vertAdd, out crossPoint))
                    {
                        vertNext = crossPoint;
                        mixAdded = true;
                        idx = MoveIndex(idx, 1, len);
                        continue;
                    }
                }
                result.Add(vertNext);
                mixAdded = false;
                vertCurrent = vertNext;
                vertNext = vertMain;
                idx = MoveIndex(idx, 1, len);
            }
            while (idx != startIdx);
            // A merge on the last step leaves the merged point pending, so it is added here.
            if (mixAdded)
            {
                result.Add(vertNext);
            }
            // Fewer than three points cannot form a polygon, so the input is kept.
            if (result.Count < 3)
            {
                return polygonVertices;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Writes each line as a*x + b*y + c = 0 and solves the pair with Cramer's rule. The lines
        /// are infinite, so the point can lie outside both segments. When d is 0 (parallel or
        /// zero-length lines), it returns false with cp set to zero.
        /// </summary>
        protected static bool CalculateLinesCrossPoint(Vector2 line1_p1, Vector2 line1_p2, Vector2 line2_p1, Vector2 line2_p2, out Vector2 cp)
        {
            cp = Vector2.zero;
            // line 1
            var direction = line1_p2 - line1_p1;
            float a1 = -direction.y;
            float b1 = direction.x;
            float c1 = direction.y * line1_p1.x - direction.x * line1_p1.y;
            // line 2
            direction = line2_p2 - line2_p1;
            float a2 = -direction.y;
            float b2 = direction.x;
            float c2 = direction.y * line2_p2.x - direction.x * line2_p2.y;
            // denominator
            float d = a1 * b2 - a2 * b1;
            if (d == 0f)
            {
                return (false);
            }
            cp.x = (c2 * b1 - c1 * b2) / d;
            cp.y = (c1 * a2 - c2 * a1) / d;
            return (true);
        }

        /// <summary>
        /// Wraps the result into 0..len-1 for either sign. For example, index 0 with offset -1 and
        /// len 5 gives -1 % 5 = -1, which becomes 4.
        /// </summary>
        protected static int MoveIndex(int index, int offset, int len)
        {
            index = (index + offset) % len;
            if (index < 0)
            {
                index += len;
            }
            return index;
        }

        public void UpdateView(bool force = false)
        {
            // Passing force rebuilds even when nothing is dirty.
            if (!_dirty && !force)
            {
                return;
            }
            RebuildMesh();
            // The flag clears only after RebuildMesh returns, so if RebuildMesh throws, the next
            // Update retries.
            _dirty = false;
        }

        protected abstract void RebuildMesh();
    }
}
