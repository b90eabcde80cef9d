// Stand-in for Unity's Renderer, MeshRenderer, SpriteRenderer and ParticleSystemRenderer: nothing
// is drawn; materials, sorting and shadow settings are kept, and bounds come from the mesh.
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        private bool _instanced;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { _materials = new[] { value }; _instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = (Material[])(value ?? new Material[0]).Clone(); _instanced = false; }
        }

        // Unity gives the renderer its own copies of its materials on first access.
        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { sharedMaterial = value; _instanced = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _materials = _materials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    _instanced = true;
                }
                return (Material[])_materials.Clone();
            }
            set { sharedMaterials = value; _instanced = true; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // The world box around a local box under this renderer's transform.
        internal Bounds WorldBounds(Bounds local)
        {
            var matrix = transform.localToWorldMatrix;
            var result = new Bounds(matrix.MultiplyPoint3x4(local.center), Vector3.zero);
            var e = local.extents;
            for (int i = 0; i < 8; i++)
                result.Encapsulate(matrix.MultiplyPoint3x4(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return result;
        }
    }

    public partial class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                return filter != null && filter.sharedMesh != null ? WorldBounds(filter.sharedMesh.bounds) : base.bounds;
            }
        }
    }

    public sealed partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed partial class ParticleSystemRenderer : Renderer
    {
    }
}
