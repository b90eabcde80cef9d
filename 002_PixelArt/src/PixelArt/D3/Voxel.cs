/*
 * Builds and drives one textured cube voxel in a Unity scene. Property setters never touch the
 * mesh; they only set bits in a dirty mask. The Update and OnEnable methods call Rebuild, which
 * handles pending bits in a fixed order: material, geometry, colors, then position. Geometry comes
 * from VoxelMeshBuilder, which produces a 24-vertex cube whose UVs span the bounding rectangle of
 * a tk2d sprite definition's UVs. Toggling Colored runs a short tween or collapse effect on the
 * renderer, the wave sprite and the collider, with processTween stopping a second effect from
 * overlapping a running one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tween;
using Hive.RectGraphics;

namespace PixelArt.D3
{
    public class Voxel : MonoBehaviour
    {
        /// <summary>
        /// Bit mask stored in _dity. All is ~0, so a forced rebuild sets every bit, including bits
        /// that Rebuild never tests.
        /// </summary>
        [Flags]
        public enum DityFlag
        {
            None     = 0,
            All      = ~0,
            Material = (1 << 0),
            Geometry = (1 << 1),
            Colors   = (1 << 2),
            Position = (1 << 3),
        }

        [SerializeField]
        private MeshRenderer _renderer;
        public MeshRenderer Renderer { get { return _renderer; } }

        [SerializeField]
        private ShadowVolume _shadowVolume;

        public ShadowVolume ShadowVolume { get { return _shadowVolume; } }

        [SerializeField]
        private MeshFilter _meshFilter;

        public MeshFilter Filter { get { return _meshFilter; } }

        [SerializeField]
        private BoxCollider _boxCollider;

        public BoxCollider Collider { get { return _boxCollider; } }

        private Mesh _mesh;

        public Mesh Mesh { get { return _mesh; } }

        /// <summary>
        /// Shared by every instance: each voxel adds itself in Awake and removes itself in
        /// OnDestroy.
        /// </summary>
        static private HashSet<Voxel> _linkedVoxels = new HashSet<Voxel>();

        [SerializeField]
        private tk2dSprite _waveSprite;

        [SerializeField]
        [HideInInspector]
        private Color _color = Color.white;

        /// <summary>
        /// The equality check means assigning the same color marks nothing. Only Colors is marked
        /// because a new color needs new vertex colors, not new geometry.
        /// </summary>
        public Color Color {
            get { return _color; }
            set {
                if (_color == value)
                    return;
                _color = value;
                MarkRebuild(DityFlag.Colors);
            }
        }

        [SerializeField]
        [HideInInspector]
        private bool _colored = false;

        /// <summary>
        /// Marks colors on any change. Setting true plays the build-up effect; setting false
        /// collapses the voxel at once. Nothing runs when the value is unchanged, so a voxel
        /// created with false never reaches HideColoredEffect.
        /// </summary>
        public bool Colored
        {
            get { return _colored; }
            set
            {
                if (_colored == value)
                    return;
                _colored = value;
                MarkRebuild(DityFlag.Colors);
                if (value)
                    ShowColoredEffect();
                else
                    HideColoredEffect();
            }
        }

        /// <summary>
        /// Set while the Construct tween or the Paint coroutine is running. It is cleared by the
        /// tween's final InvokeAction or at the end of Paint.
        /// </summary>
        bool processTween;
        public void ShowColoredEffect()
        {
            if (processTween)
                return;
            processTween = true;
            Construct();
        }

        /// <summary>
        /// Flattens the voxel onto its bottom face. With _size 10 the collider becomes center
        /// (0,-5,0) and size (10,0.1,10), and the renderer is moved down 5 units, scaled to 1%
        /// height and hidden.
        /// </summary>
        void HideColoredEffect()
        {
            _waveSprite.transform.localScale = Vector3.zero;
            _waveSprite.color = Color.white;

            _boxCollider.center = Vector3.down * _size / 2f;
            _boxCollider.size = new Vector3(1f, 0.01f, 1f) * _size;
            if (ShadowVolume)
                ShadowVolume.enabled = false;
            Renderer.enabled = false;
            Renderer.transform.localPosition = Vector3.down * _size / 2f;
            Renderer.transform.localScale = new Vector3(1f, 0.01f, 1f);
        }

        /// <summary>
        /// Static form of GetVerticlesColor for callers without an instance: RGB is kept and the
        /// opacity is set to 1 when colored and 0 otherwise.
        /// </summary>
        static public Color GetVoxelVerticesColor(Color voxelColor, bool colored)
        {
            return voxelColor.SetOpacity(colored ? 1f : 0f);
        }

        /// <summary>
        /// Same opacity rule applied to this voxel's fields; used both when building the mesh and
        /// when only recoloring it.
        /// </summary>
        public Color GetVerticlesColor()
        {
            return _color.SetOpacity(_colored ? 1f : 0f);
        }

        readonly VoxelPainter _painter = new VoxelPainter();
        public VoxelPainter Painter { get { return _painter; } }

        /// <summary>
        /// Advances paint progress from 0 by frame time, so it finishes after roughly one second.
        /// The voxel is scaled to 1.01 and the renderer is shown for the duration. Afterwards
        /// scale, visibility and progress are reset and processTween is cleared.
        /// </summary>
        IEnumerator Paint()
        {
            float t = 0;
            Painter.SetAsLocal(true);
            Painter.SetPaintProgress(t);
            transform.localScale = Vector3.one * 1.01f;
            Renderer.enabled = true;

            if (PaintEffect.IsCreated)
                PaintEffect.Instance.SprayOnce(transform.position);

            // Exits on the first frame where t reaches 1, so the last progress value can be
            // slightly above 1, for example 1.016.
            while (t < 1)
            {
                t += Time.deltaTime;
                Painter.SetPaintProgress(t);
                yield return null;
            }

            transform.localScale = Vector3.one;
            Renderer.enabled = false;
            Painter.SetPaintProgress(0);
            processTween = false;
        }

        /// <summary>
        /// The wave sprite starts at voxel size, color shifted by -0.1, and over 0.25 s grows to
        /// twice the size while fading to transparent, then snaps to scale 0. The renderer eases
        /// its X scale to 1.1 and its local position to zero in 0.12 s, settles back to 1 in 0.08
        /// s, and then clears processTween.
        /// </summary>
        void Construct()
        {
            _waveSprite.color = Color.Shift(-.1f);
            _waveSprite.transform.localScale = Vector3.one * _size;
            _waveSprite.RunTween(new Sequence(
                new Union(
                    new ScaleTo(_size * 2, .25f),
                    new ColorTo(new Color(0, 0, 0, 0), .25f)
                ),
                new ScaleTo(0, 0f)
            ));

            ShadowVolume.enabled = true;
            Renderer.enabled = true;
            Renderer.transform.RunTween(new Sequence(
                new EaseExponentialOut(new Union(
                    new ScaleTo(1.1f, .12f, Axes.X),
                    new PositionTo(Vector3.zero, .12f, Space.Self)
                )),
                new EaseExponentialIn(new ScaleTo(1f, .08f, Axes.X)),
                new InvokeAction(() => {
                    processTween = false;
                })
            ));

            // Restores the full cube collider that HideColoredEffect flattened.
            _boxCollider.center = Vector3.zero;
            _boxCollider.size = Vector3.one * _size;
        }

        [SerializeField]
        [HideInInspector]
        private float _size = 10;

        /// <summary>
        /// Size sets both the cube extents and the grid spacing in UpdatePosition, so both Geometry
        /// and Position are marked.
        /// </summary>
        public float Size
        {
            get { return _size; }
            set
            {
                if (_size == value)
                    return;
                _size = value;
                MarkRebuild(DityFlag.Geometry | DityFlag.Position);
            }
        }

        [SerializeField]
        [HideInInspector]
        private Vector3Int _position = Vector3Int.zero;

        /// <summary>
        /// Integer grid coordinates in model axes; UpdatePosition converts them into a local
        /// position.
        /// </summary>
        public Vector3Int Position {
            get { return _position; }
            set {
                if (_position == value)
                    return;
                _position = value;
                MarkRebuild(DityFlag.Position);
            }
        }

        /// <summary>
        /// Reads and writes the shared main material, so the value applies to every renderer using
        /// that material. Returns Color.clear when there is no material.
        /// </summary>
        public static Color ShaderSelectedPaletteColor {
            get {
                var material = Materials.MainMaterial;
                if (material == null)
                    return Color.clear;
                return material.GetColor("_SelectedPaletteColor");
            }
            set {
                var material = Materials.MainMaterial;
                if (material != null)
                    material.SetColor("_SelectedPaletteColor", value);
            }
        }

        /// <summary>
        /// Stored as a global shader float rather than on the material. The material is only
        /// checked for existence, so the getter returns 0 without a material even if the global is
        /// set.
        /// </summary>
        public static float ShaderScaleKoef
        {
            get
            {
                var material = Materials.MainMaterial;
                if (material == null)
                    return 0;
                return Shader.GetGlobalFloat("_Scale");
            }
            set
            {
                var material = Materials.MainMaterial;
                if (material != null)
                    Shader.SetGlobalFloat("_Scale", value);
            }
        }

        /// <summary>
        /// Per-material float on the shared main material; reads 0 and ignores writes when there is
        /// no material.
        /// </summary>
        public static float ShaderBritness
        {
            get
            {
                var material = Materials.MainMaterial;
                if (material == null)
                    return 0;
                return material.GetFloat("_Britness");
            }
            set
            {
                var material = Materials.MainMaterial;
                if (material != null)
                    material.SetFloat("_Britness", value);
            }
        }

        [SerializeField]
        [HideInInspector]
        private tk2dSpriteCollectionData _collection;

        /// <summary>
        /// The sprite id is reset to 0 because the old id may not exist in the new collection. The
        /// instance is then re-resolved, and Material and Geometry are marked.
        /// </summary>
        public tk2dSpriteCollectionData Collection {
            get { return _collection; }
            set {
                if (_collection == value)
                    return;
                _collection = value;
                _spriteId = 0;
                CollectionInstImpl();
            }
        }

        private tk2dSpriteCollectionData _collectionInst;

        /// <summary>
        /// Resolves the instance lazily when only the serialized collection is set.
        /// </summary>
        protected tk2dSpriteCollectionData CollectionInst {
            get {
                if (_collectionInst == null && _collection != null)
                    CollectionInstImpl();
                return _collectionInst;
            }
            set {
                _collectionInst = value;
            }
        }

        /// <summary>
        /// Marks Material and Geometry with two separate calls, which has the same effect as
        /// marking them together.
        /// </summary>
        private void CollectionInstImpl() {
            _collectionInst = _collection != null ? _collection.inst : null;
            MarkRebuild(DityFlag.Material);
            MarkRebuild(DityFlag.Geometry);
        }

        [SerializeField]
        [HideInInspector]
        private int _spriteId = 0;

        /// <summary>
        /// Ignored when there is no collection instance. Out-of-range values fall back to 0: with 5
        /// definitions, both 7 and -1 become 0. The equality test runs before the clamp, so
        /// assigning 7 while the id is 0 still marks Geometry.
        /// </summary>
        public int SpriteId {
            get { return _spriteId; }
            set {
                if (value == _spriteId)
                    return;
                var inst = CollectionInst;
                if (inst == null)
                    return;
                _spriteId = (value < 0 || value >= CollectionInst.spriteDefinitions.Length) ? 0 : value;
                MarkRebuild(DityFlag.Geometry);
            }
        }

        /// <summary>
        /// Indexes without a bounds check and relies on the SpriteId setter having clamped
        /// _spriteId.
        /// </summary>
        protected tk2dSpriteDefinition CurrentSpriteDefinition {
            get {
                tk2dSpriteCollectionData coll = CollectionInst;
                return coll == null ? null : coll.spriteDefinitions[_spriteId];
            }
        }

        public void SetSprite(tk2dSpriteCollectionData spriteCollection, int spriteId) {
            Collection = spriteCollection;
            SpriteId = spriteId;
        }

        /// <summary>
        /// When the collection or the named definition is missing, returns four zero UVs so the
        /// caller still gets a quad-sized array.
        /// </summary>
        public static Vector2[] GetVoxelUvs(tk2dSpriteCollectionData spriteCollection, string spriteName)
        {
            var definition = spriteCollection != null ? spriteCollection.GetSpriteDefinition(spriteName) : null;
            return definition != null ? definition.uvs : new[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };
        }

        /// <summary>
        /// Null when there is no collection instance or the id is outside the definitions array.
        /// </summary>
        public string SpriteName {
            get {
                var inst = CollectionInst;
                if (inst == null)
                    return null;
                var spriteDefinitions = CollectionInst.spriteDefinitions;
                if (_spriteId < 0 || _spriteId >= spriteDefinitions.Length)
                    return null;
                return spriteDefinitions[_spriteId].name;
            }
        }

        /// <summary>
        /// Dereferences CollectionInst directly, so Collection must be set first, as Create does.
        /// On a miss it logs, keeps the current sprite and returns false.
        /// </summary>
        public bool SetSprite(string spriteName) {
            int id = CollectionInst.GetSpriteIdByName(spriteName, -1);
            if (id != -1)
                SpriteId = id;
            else
                Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
            return id != -1;
        }

        public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection) {
            return Collection == spriteCollection;
        }

        /// <summary>
        /// Does nothing without a collection. Otherwise it clamps the sprite id, then rebuilds
        /// every flagged part regardless of the current mask.
        /// </summary>
        public void ForceBuild() {
            if (Collection == null)
                return;

            if (SpriteId < 0 || SpriteId >= CollectionInst.spriteDefinitions.Length)
                SpriteId = 0;

            Rebuild(true);
        }

        /// <summary>
        /// Starts fully dirty, so the first Rebuild from OnEnable or Update builds everything.
        /// </summary>
        private DityFlag _dity = DityFlag.All;

        protected void MarkRebuild(DityFlag value) {
            _dity |= value;
        }

        protected void RemoveMark(DityFlag value) {
            _dity &= ~value;
        }

        /// <summary>
        /// Tests whether any bit of value is set and clears those bits; returns whether any was
        /// set.
        /// </summary>
        bool TryMarkAndRemove(DityFlag value)
        {
            bool marked = (_dity & value) != DityFlag.None;
            if (marked)
                _dity &= ~value;
            return marked;
        }

        /// <summary>
        /// The mesh is owned by this instance, and DontSave keeps it out of saved scenes. OnDestroy
        /// releases it.
        /// </summary>
        void Awake() {
            _linkedVoxels.Add(this);

            _mesh = new Mesh();
            _mesh.hideFlags = HideFlags.DontSave;
        }

        void Start() {
        }

        void fd()
        {
            processTween = false;
        }

        /// <summary>
        /// Runs every frame; when the mask is empty it costs four bit tests.
        /// </summary>
        protected virtual void Update() {
            Rebuild();
        }

        protected void OnEnable() {
            Rebuild();
        }

        /// <summary>
        /// Detaches the material and mesh from the renderer and filter before destroying the owned
        /// mesh, then unregisters the voxel and disposes the painter.
        /// </summary>
        void OnDestroy() {
            Renderer.sharedMaterial = null;
            Filter.sharedMesh = null;
            if (_mesh != null)
                _mesh.SafeDestroy();
            _linkedVoxels.Remove(this);
            if (_painter != null)
                _painter.Dispose();
        }

        /// <summary>
        /// The order matters. UpdateGeometry writes colors into the new mesh and clears Colors, so
        /// colors are not rewritten in the same pass. UpdateColors needs the mesh's vertex count.
        /// Each flag is cleared before its update runs, so if UpdateGeometry returns early for lack
        /// of a sprite definition, geometry is not retried until something marks it again.
        /// </summary>
        protected void Rebuild(bool force = false) {
            if (force)
            {
                _dity = DityFlag.All;
            }

            if (TryMarkAndRemove(DityFlag.Material))
            {
                UpdateMaterial();
            }

            if (TryMarkAndRemove(DityFlag.Geometry))
            {
                UpdateGeometry();
            }

            if (TryMarkAndRemove(DityFlag.Colors))
            {
                UpdateColors();
            }

            if (TryMarkAndRemove(DityFlag.Position))
            {
                UpdatePosition();
            }
        }

        private void UpdateMaterial() {
            Renderer.sharedMaterial = Materials.MainMaterial;
        }

        /// <summary>
        /// Build clears and refills the same _mesh object, so the filter keeps its reference.
        /// UpdateFilter runs on both sides to attach the mesh if it was not attached yet.
        /// </summary>
        private void UpdateGeometry() {
            tk2dSpriteDefinition spriteData = CurrentSpriteDefinition;
            if (spriteData == null)
                return;

            UpdateFilter();

            CreateVoxelMesh(_mesh, _size, spriteData.uvs, GetVerticlesColor());

            _mesh.RecalculateBounds();

            UpdateFilter();
            RemoveMark(DityFlag.Colors);
        }

        /// <summary>
        /// Returns the given builder unchanged, or a new one when null. The new builder uses the
        /// defaults adjacentVoxels 0 and shadow false, so all six faces get triangles.
        /// </summary>
        public static VoxelMeshBuilder CreateVoxelGeometry(VoxelMeshBuilder meshBuilder, float voxelSize, Vector2[] voxelUvs, Color color)
        {
            if (meshBuilder == null)
                meshBuilder = new VoxelMeshBuilder(voxelSize, voxelUvs, color);
            return meshBuilder;
        }
        /// <summary>
        /// Fills the given mesh, or a new one when null, with a full six-face cube.
        /// </summary>
        public static Mesh CreateVoxelMesh(Mesh mesh, float voxelSize, Vector2[] voxelUvs, Color color)
        {
            var builder = CreateVoxelGeometry(null, voxelSize, voxelUvs, color);
            return builder.Build(mesh);
        }

        private void UpdateFilter() {
            if (Filter.sharedMesh != _mesh)
                Filter.sharedMesh = _mesh;
        }

        /// <summary>
        /// Recolors the existing vertices without rebuilding geometry. The color count follows the
        /// mesh's vertex count, which is 24 for a built cube.
        /// </summary>
        private void UpdateColors() {
            if (_mesh == null)
            {
                Debug.LogError("mesh is null");
                return;
            }

            _mesh.colors = Hive.RectGraphics.BaseGen.Colors(GetVerticlesColor(), _mesh.vertices.Length);
        }

        void UpdatePosition()
        {
            transform.localPosition = VoxelCoordsToLocalPosition(_position, _size);
        }

        /// <summary>
        /// Example: coords (2,3,1) with size 10 become (2,1,3), giving local position (20,10,30).
        /// </summary>
        public static Vector3 VoxelCoordsToLocalPosition(Vector3Int coords, float voxelSize)
        {
            coords = ModelToUnity(coords);
            return (Vector3)coords * voxelSize;
        }

        /// <summary>
        /// Swaps y and z, so model z becomes Unity's up axis.
        /// </summary>
        public static Vector3Int ModelToUnity(Vector3Int point)
        {
            return new Vector3Int(point.x, point.z, point.y);
        }

        /// <summary>
        /// Loads the prefab on each call. The setters here only mark flags; building happens in a
        /// later Rebuild. Collection must be assigned before SetSprite(spriteName), which needs the
        /// instance. Colored true starts the Construct effect immediately. The object is named by
        /// coordinates, for example "2:3:1".
        /// </summary>
        public static Voxel Create(Transform parent, float size, Vector3Int pos, Color color, bool colored, tk2dSpriteCollectionData collection, string spriteName, bool addCollider)
        {
            var prefab = UnityEngine.Resources.Load<Voxel>("Prefabs/Model/FlatVoxel");
            var voxel = GameObject.Instantiate<Voxel>(prefab, parent);
            voxel.gameObject.name = string.Format("{0}:{1}:{2}", pos.x, pos.y, pos.z);
            voxel.Size = size;
            voxel.Position = pos;
            voxel.Color = color;
            voxel.Colored = colored;

            voxel.Collection = collection;
            voxel.SetSprite(spriteName);

            voxel._boxCollider.enabled = addCollider;
            voxel._boxCollider.size = Vector3.one * voxel.Size;
            // Places the wave sprite on the bottom face, half a voxel below the center.
            voxel._waveSprite.transform.localPosition = Vector3.down * voxel.Size / 2f;
            return voxel;
        }
    }

    /// <summary>
    /// Precomputes cube arrays centered on the origin. Each face has its own 4 vertices, so normals
    /// and UVs stay per face. Faces are ordered DOWN, LEFT, FRONT, BACK, RIGHT, UP, and bit i of
    /// adjacentVoxels refers to face i.
    /// </summary>
    public class VoxelMeshBuilder
    {
        public readonly Vector3[] Vertices;
        public readonly Vector2[] Uvs;
        public readonly Color[] Colors;
        public readonly int[] Triangles;

        static readonly Vector3 up = Vector3.up;
        static readonly Vector3 down = Vector3.down;
        static readonly Vector3 front = Vector3.forward;
        static readonly Vector3 back = Vector3.back;
        static readonly Vector3 left = Vector3.left;
        static readonly Vector3 right = Vector3.right;

        /// <summary>
        /// Static and shared by every built mesh; it follows the same face order as Vertices.
        /// </summary>
        public static readonly Vector3[] Normals = new Vector3[]
        {
            down, down, down, down,
            left, left, left, left,
            front, front, front, front,
            back, back, back, back,
            right, right, right, right,
            up, up, up, up
        };

        /// <summary>
        /// v0..v3 are the bottom corners at y = -half and v4..v7 the top corners at y = +half. For
        /// example, size 10 puts v0 at (-5,-5,5).
        /// </summary>
        public VoxelMeshBuilder(float voxelSize, Vector2[] voxelUvs, Color color, int adjacentVoxels = 0, bool shadow = false)
        {
            Vector3 v0 = new Vector3( -voxelSize * 0.5f, -voxelSize * 0.5f,  voxelSize * 0.5f );
            Vector3 v1 = new Vector3(  voxelSize * 0.5f, -voxelSize * 0.5f,  voxelSize * 0.5f );
            Vector3 v2 = new Vector3(  voxelSize * 0.5f, -voxelSize * 0.5f, -voxelSize * 0.5f );
            Vector3 v3 = new Vector3( -voxelSize * 0.5f, -voxelSize * 0.5f, -voxelSize * 0.5f );
            Vector3 v4 = new Vector3( -voxelSize * 0.5f,  voxelSize * 0.5f,  voxelSize * 0.5f );
            Vector3 v5 = new Vector3(  voxelSize * 0.5f,  voxelSize * 0.5f,  voxelSize * 0.5f );
            Vector3 v6 = new Vector3(  voxelSize * 0.5f,  voxelSize * 0.5f, -voxelSize * 0.5f );
            Vector3 v7 = new Vector3( -voxelSize * 0.5f,  voxelSize * 0.5f, -voxelSize * 0.5f );

            Vertices = new Vector3[]
            {
                // DOWN
                v0, v1, v2, v3,
                // LEFT
                v7, v4, v0, v3,
                // FRONT
                v4, v5, v1, v0,
                // BACK
                v6, v7, v3, v2,
                // RIGHT
                v5, v6, v2, v1,
                // UP
                v7, v6, v5, v4,
            };

            // With null UVs, min and max stay zero and every face samples the point (0,0). A
            // non-null array needs at least one element, because voxelUvs[0] is read.
            Vector2 min = Vector2.zero;
            Vector2 max = Vector2.zero;

            if (voxelUvs != null)
            {
                min = voxelUvs[0];
                max = voxelUvs[0];
                for (int i = 1; i < voxelUvs.Length; i++)
                {
                    min = Vector2.Min(min, voxelUvs[i]);
                    max = Vector2.Max(max, voxelUvs[i]);
                }
            }

            // These are the remaining two corners of the bounding rectangle. The first five faces
            // map their vertices to max, (min.x,max.y), min and (max.x,min.y). UP uses the
            // opposite corners, which rotates its texture 180 degrees.
            var v0u = new Vector2(max.x, min.y);
            var v1u = new Vector2(min.x, max.y);

            Uvs = new[]
            {
                max,    v1u,        min,    v0u,
                max,    v1u,        min,    v0u,
                max,    v1u,        min,    v0u,
                max,    v1u,        min,    v0u,
                max,    v1u,        min,    v0u,
                min,    v0u,        max,    v1u,
            };

            // Capacity 108 is 36 indices for six faces plus 72 for the twelve shadow quads.
            var triangles = new List<int>(108);

            // Example: adjacentVoxels 33 (bits 0 and 5) drops DOWN and UP, leaving 24 indices.
            // Each kept face uses triangles (3,1,0) and (3,2,1) relative to its offset.
            if (!shadow)
            {
                for (int i = 0; i < 6; i++)
                {
                    int offset = 4 * i;

                    if ((adjacentVoxels & (1 << i)) != 0)
                        continue;

                    triangles.Add(3 + offset);
                    triangles.Add(1 + offset);
                    triangles.Add(0 + offset);

                    triangles.Add(3 + offset);
                    triangles.Add(2 + offset);
                    triangles.Add(1 + offset);
                }
            }
            else
            {
                // Shadow mode always keeps all six faces. It then adds twelve quads, each joining
                // an edge of one face to the coincident edge of a neighboring face. For example,
                // indices 3 and 0 on DOWN are v3 and v0, and indices 6 and 7 on LEFT are v0 and
                // v3, so in the built mesh each such quad has zero area.
                for (int i = 0; i < 6; i++)
                {
                    int offset = 4 * i;
                    triangles.Add(3 + offset);
                    triangles.Add(1 + offset);
                    triangles.Add(0 + offset);
                    triangles.Add(3 + offset);
                    triangles.Add(2 + offset);
                    triangles.Add(1 + offset);
                }

                // BOTTOM
                AddShadowQuad(triangles, adjacentVoxels, 0, 1, 6, 3, 0, 6, 7);

                AddShadowQuad(triangles, adjacentVoxels, 0, 2, 7, 0, 1, 10, 11);

                AddShadowQuad(triangles, adjacentVoxels, 0, 3, 8, 2, 3, 14, 15);

                AddShadowQuad(triangles, adjacentVoxels, 0, 4, 9, 1, 2, 18, 19);

                // TOP
                AddShadowQuad(triangles, adjacentVoxels, 5, 1, 10, 23, 20, 4, 5);

                AddShadowQuad(triangles, adjacentVoxels, 5, 2, 11, 22, 23, 8, 9);

                AddShadowQuad(triangles, adjacentVoxels, 5, 3, 12, 20, 21, 12, 13);

                AddShadowQuad(triangles, adjacentVoxels, 5, 4, 13, 21, 22, 16, 17);

                // MIDDLE
                AddShadowQuad(triangles, adjacentVoxels, 2, 4, 14, 9, 10, 19, 16);

                AddShadowQuad(triangles, adjacentVoxels, 4, 3, 15, 17, 18, 15, 12);

                AddShadowQuad(triangles, adjacentVoxels, 3, 1, 16, 13, 14, 7, 4);

                AddShadowQuad(triangles, adjacentVoxels, 1, 2, 17, 5, 6, 11, 8);
            }

            // One color per vertex, 24 in all.
            Triangles = triangles.ToArray();

            Colors = BaseGen.Colors(color, Vertices.Length);
        }

        /// <summary>
        /// Appends two triangles, (idx1,idx2,idx3) and (idx3,idx4,idx1), covering the quad
        /// idx1-idx2-idx3-idx4.
        /// </summary>
        static void AddShadowQuad(IList<int> triangles, int adjacentVoxels, int side1, int side2, int side3, int idx1, int idx2, int idx3, int idx4)
        {
            triangles.Add(idx1);
            triangles.Add(idx2);
            triangles.Add(idx3);

            triangles.Add(idx3);
            triangles.Add(idx4);
            triangles.Add(idx1);
        }

        /// <summary>
        /// An existing mesh is cleared first, so its old triangles cannot reference indices that
        /// are invalid for the new arrays. Vertices are assigned before triangles because Unity
        /// checks triangle indices against the vertex count.
        /// </summary>
        public Mesh Build(Mesh mesh = null)
        {
            if (mesh == null)
                mesh = new Mesh();
            else
                mesh.Clear();

            mesh.vertices  = Vertices;
            mesh.colors    = Colors;
            mesh.uv        = Uvs;
            mesh.normals   = Normals;
            mesh.triangles = Triangles;
            mesh.RecalculateBounds();
            return mesh;
        }
    }
}
