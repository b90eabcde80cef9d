/*
 * One mesh for many voxels of a model. Voxels are added by model position (a later add replaces
 * the earlier one) and Build merges them into the mesh, each a VoxelMeshBuilder cube placed at its
 * position, then starts the next collection afresh. The built voxels keep their place in the mesh,
 * so their colours can be changed afterwards without a rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PixelArt.D3
{
    public class VoxelModelMesh
    {
        /// <summary>
        /// Everything needed to make one voxel's cube, held from AddVoxel until the next Build.
        /// </summary>
        private struct Entry
        {
            public Vector2[] Uvs;
            public Color Color;
            public int AdjacentVoxels;
            public bool Shadow;
        }

        private readonly Vector3Int _size;
        private readonly float _voxelSize;
        private readonly Dictionary<Vector3Int, Entry> _added = new Dictionary<Vector3Int, Entry>();
        /// <summary>
        /// Maps the position of each voxel in the current mesh to the index of its first vertex;
        /// Recolor uses it to find the cube's vertex colours.
        /// </summary>
        private readonly Dictionary<Vector3Int, int> _built = new Dictionary<Vector3Int, int>();
        /// <summary>
        /// Vertex colours of the current mesh, kept so that recolouring edits this array and
        /// reassigns it instead of rebuilding.
        /// </summary>
        private Color[] _colors = new Color[0];

        public VoxelModelMesh(Vector3Int size, float voxelSize)
        {
            _size = size;
            _voxelSize = voxelSize;
            Mesh = new Mesh();
        }

        public Mesh Mesh { get; private set; }

        public void AddVoxel(Vector3Int position, Vector2[] uvs, Color color, int adjacentVoxels, bool shadow)
        {
            // Positions outside the model size are silently dropped.
            if (position.BetweenZeroAnd(_size))
                _added[position] = new Entry { Uvs = uvs, Color = color, AdjacentVoxels = adjacentVoxels, Shadow = shadow };
        }

        public virtual void AddVoxel(Voxel voxel, int adjacentVoxels)
        {
            AddVoxel(voxel.Position, Voxel.GetVoxelUvs(voxel.Collection, voxel.SpriteName), voxel.GetVerticlesColor(), adjacentVoxels, false);
        }

        /// <summary>
        /// Builds entirely on its first step and yields nothing.
        /// </summary>
        public IEnumerator BuildAsync(bool markDynamic)
        {
            Build(markDynamic);
            yield break;
        }

        public void Build(bool markDynamic)
        {
            var vertices = new List<Vector3>();
            var uvs = new List<Vector2>();
            var normals = new List<Vector3>();
            var colors = new List<Color>();
            var triangles = new List<int>();
            // The mesh is rebuilt from the pending voxels alone. Voxels from an earlier Build that
            // were not added again leave the mesh and can no longer be recoloured.
            _built.Clear();
            foreach (var pair in _added)
            {
                var entry = pair.Value;
                var cube = new VoxelMeshBuilder(_voxelSize, entry.Uvs, entry.Color, entry.AdjacentVoxels, entry.Shadow);
                var offset = Voxel.VoxelCoordsToLocalPosition(pair.Key, _voxelSize);
                // With n vertices per cube, the k-th voxel enumerated starts at k·n. Its triangle
                // indices are shifted by this start so they point at its own vertices.
                int start = vertices.Count;
                _built[pair.Key] = start;
                foreach (var v in cube.Vertices)
                    vertices.Add(v + offset);
                uvs.AddRange(cube.Uvs);
                normals.AddRange(VoxelMeshBuilder.Normals);
                colors.AddRange(cube.Colors);
                foreach (var t in cube.Triangles)
                    triangles.Add(start + t);
            }
            _added.Clear();
            _colors = colors.ToArray();
            Mesh.Clear();
            Mesh.vertices = vertices.ToArray();
            Mesh.uv = uvs.ToArray();
            Mesh.normals = normals.ToArray();
            Mesh.colors = _colors;
            Mesh.triangles = triangles.ToArray();
            Mesh.RecalculateBounds();
            if (markDynamic)
                Mesh.MarkDynamic();
        }

        public void SetVoxelColor(Vector3Int position, Color32 color)
        {
            // Reassigns the mesh colours only when the position was built; an unknown position
            // changes nothing.
            if (Recolor(position, color))
                Mesh.colors = _colors;
        }

        public void SetVoxelsColor(IEnumerable<Vector3Int> positions, Color color)
        {
            // Positions not in the mesh are skipped; the colours are pushed to the mesh once,
            // after the loop.
            foreach (var position in positions)
                Recolor(position, color);
            Mesh.colors = _colors;
        }

        public void SetVoxelsColors(List<KeyValuePair<Vector3Int, Color>> colors)
        {
            foreach (var pair in colors)
                Recolor(pair.Key, pair.Value);
            Mesh.colors = _colors;
        }

        public void SetVoxelsOpacity(float opacity)
        {
            // Sets the alpha of every vertex while keeping RGB; a later recolour overwrites alpha
            // with the new colour's.
            for (int i = 0; i < _colors.Length; i++)
                _colors[i].a = opacity;
            Mesh.colors = _colors;
        }

        public void Clear()
        {
            // Drops pending and built voxels and empties the mesh; recolour calls then do nothing
            // until the next Build.
            _added.Clear();
            _built.Clear();
            _colors = new Color[0];
            Mesh.Clear();
        }

        private bool Recolor(Vector3Int position, Color color)
        {
            if (!_built.TryGetValue(position, out int start))
                return false;
            // Each cube adds one normal per vertex from VoxelMeshBuilder.Normals, so its length is
            // the cube's vertex count, counted from the recorded index.
            for (int i = 0; i < VoxelMeshBuilder.Normals.Length; i++)
                _colors[start + i] = color;
            return true;
        }
    }
}
