/*
 * Builds a 3D voxel coloring model from a Coloring item's point grid and palette, then stages and
 * animates it on screen. In preview mode every voxel is baked straight into one merged model mesh.
 * Otherwise each voxel becomes its own hidden object, and separate shadow and number meshes are
 * created. CreateAsync must run first, because it fills _size, the mesh builders and _voxels,
 * which every later method reads. Painting enters through ShowProgress, DrawVoxel and
 * ShowMultipleColoredEffect, which mark voxels Colored and recolor the merged mesh, and
 * ShowPaintedLayers then rebuilds the meshes up to the first layer that is not fully colored.
 * ResetPose and the scale helpers tween this transform, its parent and its grandparent, taking
 * scale limits from the grandparent RectTransform's size.
 */
using UnityEngine;
using PixelArt.Gameplay;
using PixelArt.ColoringResult;
using System.Collections.Generic;
using Tween;

namespace PixelArt.D3
{
    /// <summary>
    /// The code expects a particular hierarchy. The parent transform receives the yaw, position and
    /// scale tweens. The grandparent must be a RectTransform: it gives the viewport size for all
    /// scale math and takes the X-axis pivot tilt.
    /// </summary>
    public class VoxelModel : MonoBehaviour
    {
        #region VARIABLES
        /// <summary>
        /// Holds the per-voxel objects and the merged mesh components. CreateAsync offsets it so
        /// the model is centred on this transform.
        /// </summary>
        public Transform Content;

        /// <summary>
        /// Sprite collection the voxel UVs come from. Each voxel uses the sprite "d3_" plus its
        /// 1-based palette index.
        /// </summary>
        public tk2dSpriteCollectionData Collection;

        /// <summary>
        /// Receives the baked shadow mesh, but only for non-preview models and only when lighting
        /// is enabled.
        /// </summary>
        public ShadowVolume Shadow;

        public ShadowVolumeSource ShadowCaster;

        /// <summary>
        /// Edge length of one voxel in local units. Every size, position and scale computation
        /// below multiplies voxel counts by this value.
        /// </summary>
        public float VoxelSize = 100f;

        /// <summary>
        /// Used for the preview pose and as the viewing angle in every preferred-scale projection.
        /// </summary>
        public static readonly Vector3 PREVIEW_ROTATION = new Vector3(-16f, -45f, 16f);

        /// <summary>
        /// Target yaw of the parent at the end of ResetPose.
        /// </summary>
        public static readonly Vector3 ROTATION = new Vector3(0f, -45f, 0f);

        /// <summary>
        /// Tilt applied to the grandparent around X only. CaptureVoxelModel adds it to ROTATION,
        /// giving (-16, -45, 0).
        /// </summary>
        public static readonly Vector3 PIVOT_ROTATION = new Vector3(-16f, 0f, 0f);

        private MeshFilter _meshFilter;

        private MeshRenderer _meshRenderer;

        /// <summary>
        /// Separate filter that displays the number mesh. It is set and cleared alongside
        /// _numberMesh.
        /// </summary>
        [SerializeField]
        private MeshFilter _numberMeshFilter;

        /// <summary>
        /// Merged mesh builders. _shadowMesh and _numberMesh stay null for preview models, which is
        /// why most methods check them for null.
        /// </summary>
        private VoxelModelMesh _modelMesh;

        private VoxelModelMesh _shadowMesh;

        private VoxelNumberMesh _numberMesh;

        /// <summary>
        /// Shadow receiver plane. Its presence switches the shader setup in CreateAsync and enables
        /// all of the per-frame work in Update, including the victory spin.
        /// </summary>
        public Transform plane;

        /// <summary>
        /// Grid dimensions in model coordinates. z counts the layers that the layer-by-layer reveal
        /// walks through.
        /// </summary>
        private Vector3Int _size;

        /// <summary>
        /// Stays -1 until ShowPaintedLayers first runs. After that it is the highest layer index
        /// that is shown.
        /// </summary>
        private int _currentLayer = -1;

        /// <summary>
        /// Set when a ResetPose with rotateTimes &gt; 0 finishes. While it is true and a plane
        /// exists, Update spins the parent.
        /// </summary>
        private bool _victoryRotation;

        /// <summary>
        /// Cleared while a pose tween runs and set again by the rotation tween's completion
        /// callback.
        /// </summary>
        private bool _allowOptimization;

        private bool _publishing;

        /// <summary>
        /// Allocated only for non-preview models. Cells whose palette index is out of range stay
        /// null, so loops test each entry.
        /// </summary>
        private Voxel[,,] _voxels;

        /// <summary>
        /// The running area effect together with its area and color. StopPaintArea needs all three
        /// to finish an interrupted effect instantly.
        /// </summary>
        private Coroutine _paintAreaCoroutine;

        private IEnumerable<Vector3Int> _previousArea;

        private Color _previousColor;

        /// <summary>
        /// Seconds spent in the victory spin. Input is ignored until it exceeds 1.
        /// </summary>
        private float _rotationTime;

        /// <summary>
        /// MaxScale lets one voxel grow to at most a fifth of the viewport's shorter side.
        /// </summary>
        private const float MaxScaleVoxelsAcrossView = 5f;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Fetched or added on Content the first time it is read, then cached.
        /// </summary>
        public MeshFilter MeshFilter
        {
            get
            {
                return _meshFilter ?? (_meshFilter = Content.gameObject.GetOrAddComponent<MeshFilter>());
            }
        }

        public MeshRenderer MeshRenderer
        {
            get
            {
                return _meshRenderer ?? (_meshRenderer = Content.gameObject.GetOrAddComponent<MeshRenderer>());
            }
        }

        public Vector3Int ModelSize
        {
            get
            {
                return _size;
            }
        }
        #endregion

        #region MODEL CREATION
        /// <summary>
        /// Sets the whole model mesh to opacity 0. It needs _modelMesh from CreateAsync and throws
        /// after Clear.
        /// </summary>
        public void ResetColoring()
        {
            _modelMesh.SetVoxelsOpacity(0f);
        }

        /// <summary>
        /// Runs CreateAsync to completion in one call. hideUncolored is passed as coloredOnly, so
        /// in preview mode true keeps only painted voxels.
        /// </summary>
        public void Create(Coloring item, bool showProgress = true, bool preview = false, bool hideUncolored = false)
        {
            Hive.CoroutineHelper.ExecuteCoroutineSynchronously(CreateAsync(item, showProgress, preview, hideUncolored));
        }

        public System.Collections.IEnumerator CreateAsync(Coloring item, bool showProgress = true, bool preview = false, bool coloredOnly = true)
        {
            gameObject.layer = (int)Layers.VoxelModel;
            _size = item.Model.Size;
            _modelMesh = new VoxelModelMesh(_size, VoxelSize);
            // Preview mode skips the per-voxel objects, the shadow and number meshes and the
            // _voxels grid entirely.
            if (!preview)
            {
                _shadowMesh = new VoxelModelMesh(_size, VoxelSize);
                _voxels = new Voxel[_size.x, _size.y, _size.z];
                _numberMesh = new VoxelNumberMesh(_size, VoxelSize);
            }
            byte[,,] model = item.Model.Points;
            Color32[] palette = item.Model.Palette;
            ColoringProgressHistory progress = item.Progress;
            MeshRenderer.enabled = false;
            for (int x = 0; x < _size.x; x++)
            {
                for (int y = 0; y < _size.y; y++)
                {
                    for (int z = 0; z < _size.z; z++)
                    {
                        byte paletteIndex = model[x, y, z];
                        // An index at or beyond the palette length marks an empty cell. It gets no
                        // voxel, and its _voxels entry stays null.
                        if (paletteIndex >= palette.Length) continue;
                        Color color = palette[paletteIndex];
                        Vector3Int p = new Vector3Int(x, y, z);
                        // Sprite names are 1-based: palette index 0 maps to "d3_1".
                        string spriteName = string.Format("d3_{0}", paletteIndex + 1);
                        // When showProgress is false, every voxel starts unpainted regardless of
                        // the saved history.
                        bool painted = showProgress ? progress.IsPainted(x, y, z) : false;
                        if (preview)
                        {
                            // In preview mode the voxel goes straight into the model mesh, with
                            // its vertex color adjusted for the painted state.
                            Vector2[] uvs = Voxel.GetVoxelUvs(Collection, spriteName);
                            color = Voxel.GetVoxelVerticesColor(color, painted);
                            if (painted || !coloredOnly)
                            {
                                _modelMesh.AddVoxel(p, uvs, color, 0, false);
                            }
                        }
                        else
                        {
                            // The voxel object is built, then hidden, and its collider is
                            // disabled. ShowPaintedLayers later decides which voxels are merged
                            // into meshes and which become clickable.
                            Voxel voxel = Voxel.Create(Content, VoxelSize, p, color, painted, Collection, spriteName, !preview);
                            _voxels[x, y, z] = voxel;
                            voxel.ForceBuild();
                            voxel.Renderer.enabled = false;
                            if (voxel.Collider)
                            {
                                voxel.Collider.enabled = false;
                            }
                        }
                    }
                    // Yields once per (x, y) column, which spreads creation over frames when the
                    // method runs as a coroutine.
                    yield return null;
                }
            }
            // uSize is the model extent in units. delta moves Content back by half that extent
            // minus half a voxel. For example, 4 voxels of size 100 give uSize 400 and delta -(200
            // - 50) = -150.
            Vector3 uSize = (Vector3)Voxel.ModelToUnity(_size) * VoxelSize;
            Vector3 delta = -(uSize / 2f - Vector3.one * 0.5f * VoxelSize);
            Content.localPosition = delta;
            // The shader scale factor starts at 0. ResetPose later eases it toward the normalised
            // target scale.
            Voxel.ShaderScaleKoef = 0f;
            var coloringRoot = BaseColoringRoot.Instance;
            // Applies the current palette selection immediately and follows later selections.
            // OnDestroy removes this handler.
            if (coloringRoot != null)
            {
                OnSelectColor(coloringRoot.SelectedPaletteColor);
                coloringRoot.OnSelectColor += OnSelectColor;
            }
            // Meshes are built before they are assigned to their filters.
            yield return _modelMesh.BuildAsync(false);
            if (!preview)
            {
                yield return _numberMesh.BuildAsync(false);
            }
            // The shadow mesh is built and handed to Shadow only when Shadow is assigned and
            // lighting is on. ShowPaintedLayers still feeds it voxels in other cases.
            if (!preview && Shadow && GameData.Instance.LightEnabled)
            {
                yield return _shadowMesh.BuildAsync(false);
                Shadow.ShadowMesh = _shadowMesh.Mesh;
                Shadow.enabled = true;
            }
            MeshRenderer.sharedMaterial = Materials.MainMaterial;
            _modelMesh.Mesh.name = "Model";
            MeshFilter.sharedMesh = _modelMesh.Mesh;
            if (!preview)
            {
                _numberMesh.Mesh.name = "Numbers";
                _numberMeshFilter.sharedMesh = _numberMesh.Mesh;
            }
            if (plane)
            {
                // Places the plane at the model's far x/z corner, at a fixed height of -50.
                Vector3 pos = uSize + delta;
                pos.y = -50f;
                plane.localPosition = pos;
                Shader.SetGlobalColor("_ShadowColor", Game.Instance.WorldCamera.backgroundColor);
            }
            else
            {
                // With no plane, the receiver matrix is a translation of Vector3.down times
                // float.MinValue, an extreme offset.
                Shader.SetGlobalMatrix("_World2Receiver", Matrix4x4.Translate(Vector3.down * float.MinValue));
            }
            if (GameField3D.IsCreated)
            {
                // h is the largest model extent times the maximum scale. The field is placed 2h
                // forward and the far clip plane is set to 4h. For example, a largest extent of
                // 1000 units with a max scale of 1.6 gives h = 1600, a field distance of 3200 and
                // a far clip of 6400.
                float h = Mathf.Max(new float[] { uSize.x, uSize.y, uSize.z }) * MinMaxScale().y;
                GameField3D.Instance.transform.localPosition = Vector3.forward * h * 2f;
                Game.Instance.WorldCamera.farClipPlane = h * 4f;
                if (ShadowCaster)
                {
                    // The shadow is extruded 1.5 times the model's height in units.
                    ShadowCaster.ExtrudeAmount = uSize.y * 1.5f;
                }
            }
            if (preview)
            {
                transform.localRotation = Quaternion.Euler(PREVIEW_ROTATION);
                transform.localScale = Vector3.one * PrefferedStartScale();
                MeshRenderer.enabled = true;
            }
            else
            {
                // Snaps instantly (duration 0) to the preferred scale (-1), with no spin. It
                // unlocks control and positions the model by its painted layers.
                ResetPose(preview, 0f, -1f, 0, true, true);
            }
        }

        /// <summary>
        /// Starts the pose coroutine and returns at once. Flags and control lock change over the
        /// following frames.
        /// </summary>
        public void ResetPose(bool preview, float duration, float scale, int rotateTimes, bool returnControl, bool layerBasedVerticalPosition)
        {
            StartCoroutine(ResetPoseCoroutine(preview, duration, scale, rotateTimes, returnControl, layerBasedVerticalPosition));
        }

        /// <summary>
        /// True only after the last pose's rotation tween has finished and no victory spin is
        /// active.
        /// </summary>
        public bool AllowOptimization
        {
            get
            {
                return !_victoryRotation && _allowOptimization;
            }
        }

        private System.Collections.IEnumerator ResetPoseCoroutine(bool preview, float duration, float scale, int rotateTimes, bool returnControl, bool layerBasedVerticalPosition)
        {
            // A preview only needs its scale set and the renderer turned on. No tweens, locks or
            // flags are involved.
            if (preview)
            {
                transform.localScale = Vector3.one * scale;
                MeshRenderer.enabled = true;
                yield break;
            }
            // Optimisation and model control stay locked until the rotation tween's completion
            // callback below.
            _allowOptimization = false;
            GameField3D.Instance.lockModelControl = true;
            yield return null;
            if (layerBasedVerticalPosition)
            {
                // If some layers are still unfinished, the caller's scale is replaced by a fit for
                // the painted layers only. It is then clamped 0.3 inside the current limits. When
                // every layer is painted, the passed scale is kept.
                int layers = NumberOfPaintedLayers();
                if (layers < _size.z)
                {
                    scale = StartScaleForTopLayer(layers);
                    Vector2 tempLimits = MinMaxScale();
                    scale = Mathf.Clamp(scale, tempLimits.x + 0.3f, tempLimits.y - 0.3f);
                }
                transform.RunTween(new EaseSinIn(new PositionTo(LayerBasedVerticalPosition(layers), duration, Space.Self)));
            }
            yield return null;
            // A negative scale means "use the preferred start scale".
            if (scale < 0f)
            {
                scale = PrefferedStartScale();
            }
            float t = duration;
            RotationDirection direction = RotationDirection.Default;
            // With a spin, the duration is 3 s per full turn along the positive direction.
            // Example: a parent yaw of 0 against the target -45 gives turn = -45, so t = 3 * 315 /
            // 360 = 2.625 s. Without a spin, the rotation uses duration.
            if (rotateTimes > 0)
            {
                Vector3 forward = transform.parent.rotation * Vector3.forward;
                Vector3 targetForward = Quaternion.Euler(ROTATION) * Vector3.forward;
                float angle = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
                float targetAngle = Mathf.Atan2(targetForward.x, targetForward.z) * Mathf.Rad2Deg;
                float turn = Mathf.DeltaAngle(angle, targetAngle);
                if (turn > 0f)
                {
                    t = 3f * turn / 360f;
                }
                else
                {
                    t = 3f * (360f + turn) / 360f;
                }
                direction = RotationDirection.BackwardsVisible;
            }
            // The completion callback starts the spin when rotateTimes > 0 and re-enables
            // optimisation. It keeps control locked unless returnControl is set.
            transform.parent.RunTween(
                new Sequence(
                new EaseSinIn(new RotationTo(ROTATION, t, direction, Space.Self)),
                new InvokeAction(() =>
                {
                    _victoryRotation = (rotateTimes > 0);
                    _allowOptimization = true;
                    GameField3D.Instance.lockModelControl = (!returnControl);
                })
                ));
            // The parent's position and scale tween together over the same duration.
            transform.parent.RunTween(new EaseSinIn(
                new Union(
                new PositionTo(Vector3.zero, duration, Space.Self),
                new ScaleTo(scale, duration))));
            transform.parent.parent.RunTween(
                new EaseSinIn(new RotationTo(PIVOT_ROTATION, duration, RotationDirection.BackwardsVisible, Space.Self, Axes.X)));
            // The shader scale easing and the renderer both start only after the tweens are
            // running, with end-of-frame waits between the steps.
            yield return new UnityEngine.WaitForEndOfFrame();
            StartCoroutine(SoftScaleShaderScaleKoefCoroutine(scale, duration));
            yield return new UnityEngine.WaitForEndOfFrame();
            MeshRenderer.enabled = true;
            yield break;
        }

        /// <summary>
        /// Maps the target scale into the 0..1 range of MinMaxScale and lerps the static shader
        /// factor toward it. For example, limits (0.5, 2.5) and scale 1.5 give a target of 0.5.
        /// With duration 0 the first step divides by zero, which Clamp01 turns into 1, so the
        /// target applies at once. The target itself is not clamped.
        /// </summary>
        private System.Collections.IEnumerator SoftScaleShaderScaleKoefCoroutine(float value, float duration)
        {
            float t = 0f;
            Vector2 scaleLimits = MinMaxScale();
            float current = Voxel.ShaderScaleKoef;
            float target = (value - scaleLimits.x) / (scaleLimits.y - scaleLimits.x);
            while (t <= duration)
            {
                t += Time.deltaTime;
                Voxel.ShaderScaleKoef = Mathf.Lerp(current, target, Mathf.Clamp01(t / duration));
                yield return null;
            }
            yield break;
        }

        /// <summary>
        /// Returns zero when every layer is painted. Otherwise it lifts the model by (z/2 - layers)
        /// voxels. For example, z = 10 and layers = 3 give 2 * 100 = 200 units up.
        /// </summary>
        public Vector3 LayerBasedVerticalPosition(int layers)
        {
            if (layers == _size.z)
            {
                return Vector3.up * ((_size.z - layers) / 2f) * VoxelSize;
            }
            return Vector3.up * (_size.z / 2f - layers) * VoxelSize;
        }

        /// <summary>
        /// True when every existing voxel in layer z = index is Colored, and a layer with no voxels
        /// counts as painted. It returns false past the top layer or when there is no grid, which
        /// ends the count in NumberOfPaintedLayers.
        /// </summary>
        private bool IsPaintedLayer(int index)
        {
            if (_voxels == null || index >= _voxels.GetLength(2))
            {
                return false;
            }
            bool painted = true;
            for (int x = 0; x < _voxels.GetLength(0); x++)
            {
                for (int y = 0; y < _voxels.GetLength(1); y++)
                {
                    Voxel voxel = _voxels[x, y, index];
                    if (voxel)
                    {
                        painted &= voxel.Colored;
                        if (!painted)
                        {
                            return false;
                        }
                    }
                }
            }
            return painted;
        }

        /// <summary>
        /// Counts consecutive fully colored layers from z = 0, giving 0 to _size.z. A preview
        /// model, which has no grid, gives 0.
        /// </summary>
        private int NumberOfPaintedLayers()
        {
            int layers = 0;
            while (IsPaintedLayer(layers))
            {
                layers++;
            }
            return layers;
        }

        public int CurrentLayer
        {
            get
            {
                return _currentLayer;
            }
        }

        /// <summary>
        /// The new value takes effect only after a 2 s scaled-time delay, and the getter reports
        /// the old value until then. Setting true reinitialises every voxel's Painter and reveals
        /// the painted layers again.
        /// </summary>
        public bool publishing
        {
            get
            {
                return _publishing;
            }
            set
            {
                transform.RunTween(new Sequence(new TweenFiniteTime[]
				{
					new Delay(2f),
					new InvokeAction(delegate
					{
						_publishing = value;
						if (_publishing)
						{
							Voxel[,,] voxels = _voxels;
							int length = voxels.GetLength(0);
							int length2 = voxels.GetLength(1);
							int length3 = voxels.GetLength(2);
							for (int i = 0; i < length; i++)
							{
								for (int j = 0; j < length2; j++)
								{
									for (int k = 0; k < length3; k++)
									{
										Voxel voxel = voxels[i, j, k];
										if (voxel)
										{
											voxel.Painter.Initialize(voxel);
										}
									}
								}
							}
							ShowPaintedLayers(0f);
						}
					}, false)
				}), TimeMode.Scaled);
            }
        }

        /// <summary>
        /// Example: 10 layers all painted give a count of 10, clamped to 9 so the loop covers every
        /// layer. The rebuild runs inside a tween after the delay and reads _currentLayer at that
        /// moment.
        /// </summary>
        public void ShowPaintedLayers(float delay = 0f)
        {
            if (_voxels == null)
            {
                return;
            }
            _currentLayer = Mathf.Min(NumberOfPaintedLayers(), _voxels.GetLength(2) - 1);
            transform.RunTween(new Sequence(new TweenFiniteTime[]
			{
				new Delay(delay),
				new InvokeAction(delegate
				{
					for (int i = 0; i < _voxels.GetLength(0); i++)
					{
						for (int j = 0; j < _voxels.GetLength(1); j++)
						{
							for (int k = 0; k <= _currentLayer; k++)
							{
								Voxel voxel = _voxels[i, j, k];
								if (voxel)
								{
									// Uncolored voxels on the current layer become clickable and
									// get a number. Every other voxel up to that layer is merged
									// into the model and shadow meshes, and its own renderer and
									// shadow are switched off.
									if ((k == _currentLayer) && !voxel.Colored)
									{
										if (voxel.Collider)
										{
											voxel.Collider.enabled = true;
										}
										if (_numberMesh != null)
										{
											_numberMesh.AddVoxel(voxel, 0);
										}
									}
									else
									{
										_modelMesh.AddVoxel(voxel, 0);
										if (_shadowMesh != null)
										{
											_shadowMesh.AddVoxel(voxel.Position, null, Color.black, 0, true);
										}
										voxel.Renderer.enabled = false;
										if (voxel.ShadowVolume)
										{
											voxel.ShadowVolume.enabled = false;
										}
									}
								}
							}
						}
					}
					_modelMesh.Build(true);
					if (_shadowMesh != null)
					{
						_shadowMesh.Build(false);
					}
					if (_numberMesh != null)
					{
						_numberMesh.Build(true);
					}
				}, false)
			}), TimeMode.Scaled);
        }

        /// <summary>
        /// Destroys every voxel object, detaches both filters and clears and drops all mesh
        /// builders. _size and the _voxels array are left as they are.
        /// </summary>
        public void Clear()
        {
            if (_voxels != null)
            {
                Voxel[,,] voxels = _voxels;
                int length = voxels.GetLength(0);
                int length2 = voxels.GetLength(1);
                int length3 = voxels.GetLength(2);
                for (int i = 0; i < length; i++)
                {
                    for (int j = 0; j < length2; j++)
                    {
                        for (int k = 0; k < length3; k++)
                        {
                            Voxel voxel = voxels[i, j, k];
                            if (voxel != null)
                            {
                                Destroy(voxel.gameObject);
                            }
                        }
                    }
                }
            }
            MeshFilter.sharedMesh = null;
            MeshRenderer.sharedMaterial = null;
            if (_modelMesh != null)
            {
                _modelMesh.Clear();
                _modelMesh = null;
            }
            if (_shadowMesh != null)
            {
                _shadowMesh.Clear();
                _shadowMesh = null;
            }
            if (_numberMesh != null)
            {
                _numberMesh.Clear();
                _numberMesh = null;
                _numberMeshFilter.sharedMesh = null;
            }
        }

        /// <summary>
        /// Marks every voxel uncolored without touching the meshes. It needs _voxels, so it is only
        /// valid after a non-preview CreateAsync.
        /// </summary>
        public void ClearVoxels()
        {
            Voxel[,,] voxels = _voxels;
            int length = voxels.GetLength(0);
            int length2 = voxels.GetLength(1);
            int length3 = voxels.GetLength(2);
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < length2; j++)
                {
                    for (int k = 0; k < length3; k++)
                    {
                        Voxel voxel = voxels[i, j, k];
                        if (voxel)
                        {
                            voxel.Colored = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region MODEL CONTROL
        /// <summary>
        /// Collects each painted cell with its palette color and applies all of them to the mesh in
        /// one call. It marks the matching voxels Colored and then refreshes the revealed layers.
        /// </summary>
        public void ShowProgress(Coloring item)
        {
            ColoringProgressHistory progress = item.Progress;
            ColoringModel model = item.Model;
            List<KeyValuePair<Vector3Int, Color>> list = new List<KeyValuePair<Vector3Int, Color>>();
            for (int x = 0; x < _size.x; x++)
            {
                for (int y = 0; y < _size.y; y++)
                {
                    for (int z = 0; z < _size.z; z++)
                    {
                        if (progress.IsPainted(x, y, z))
                        {
                            if (_voxels != null)
                            {
                                Voxel voxel = _voxels[x, y, z];
                                voxel.Colored = true;
                            }
                            int index = model.Points[x, y, z];
                            list.Add(new KeyValuePair<Vector3Int, Color>(new Vector3Int(x, y, z), model.Palette[index]));
                        }
                    }
                }
            }
            if (_modelMesh != null)
            {
                _modelMesh.SetVoxelsColors(list);
            }
            ShowPaintedLayers(0f);
        }

        /// <summary>
        /// A voxel is painted only if it is not yet colored and the color matches its own. A wrong
        /// color is silently ignored. Only PaintType.Point refreshes the layers here, after 0.1 s.
        /// </summary>
        public void DrawVoxel(Vector3Int p, Color32 color, PixelArt.Gameplay.PaintType type)
        {
            if (_voxels == null)
            {
                return;
            }
            Voxel voxel = GetVoxel(p);
            if (voxel == null || voxel.Colored)
            {
                return;
            }
            if (voxel != null && voxel.Color == color)
            {
                voxel.Colored = true;
                if (_modelMesh != null)
                {
                    _modelMesh.SetVoxelColor(p, color);
                }
                if (type == PaintType.Point)
                {
                    ShowPaintedLayers(0.1f);
                }
            }
        }

        /// <summary>
        /// Only one area effect runs at a time. A running one is stopped and its area finished
        /// immediately in its own color. The area is kept and enumerated again later, so a lazy
        /// sequence is evaluated several times.
        /// </summary>
        public void ShowMultipleColoredEffect(IEnumerable<Vector3Int> area, Color color)
        {
            if (_paintAreaCoroutine != null)
            {
                StopPaintArea();
            }
            _paintAreaCoroutine = StartCoroutine(PaintArea(area, color));
            _previousArea = area;
            _previousColor = color;
        }

        /// <summary>
        /// Resets the scale and hides the renderer of every voxel, not just the previous area. It
        /// then bakes the previous color into the mesh.
        /// </summary>
        private void StopPaintArea()
        {
            StopCoroutine(_paintAreaCoroutine);
            Voxel[,,] voxels = _voxels;
            int length = voxels.GetLength(0);
            int length2 = voxels.GetLength(1);
            int length3 = voxels.GetLength(2);
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < length2; j++)
                {
                    for (int k = 0; k < length3; k++)
                    {
                        Voxel voxel = voxels[i, j, k];
                        if (voxel != null)
                        {
                            voxel.transform.localScale = Vector3.one;
                            voxel.Renderer.enabled = false;
                        }
                    }
                }
            }
            SetMeshVoxels(_previousArea, _previousColor);
        }

        /// <summary>
        /// Shows the area's voxel objects at 1.01 scale over the merged mesh and drives the global
        /// paint progress from 0 to 1 in about 1.5 s. At 60 fps each frame adds about 0.011. It
        /// then bakes the color into the mesh, hides the voxels and resets the progress to 0.
        /// </summary>
        private System.Collections.IEnumerator PaintArea(IEnumerable<Vector3Int> area, Color color)
        {
            float t = 0f;
            VoxelPainter.SetGlobalPaintProgress(t);
            foreach (Vector3Int p in area)
            {
                Voxel voxel = GetVoxel(p);
                if (voxel != null)
                {
                    voxel.Painter.SetAsLocal(false);
                    voxel.transform.localScale = Vector3.one * 1.01f;
                    voxel.Renderer.enabled = true;
                }
            }
            while (t < 1f)
            {
                t += Time.deltaTime / 1.5f;
                VoxelPainter.SetGlobalPaintProgress(t);
                yield return null;
            }
            SetMeshVoxels(area, color);
            foreach (Vector3Int p in area)
            {
                Voxel voxel = GetVoxel(p);
                if (voxel != null)
                {
                    voxel.transform.localScale = Vector3.one;
                    voxel.Renderer.enabled = false;
                }
            }
            VoxelPainter.SetGlobalPaintProgress(0f);
            _paintAreaCoroutine = null;
            yield break;
        }

        /// <summary>
        /// Does nothing once the model mesh has been cleared.
        /// </summary>
        private void SetMeshVoxels(IEnumerable<Vector3Int> area, Color color)
        {
            if (_modelMesh != null)
            {
                _modelMesh.SetVoxelsColor(area, color);
            }
        }

        /// <summary>
        /// Has no bounds check. An out-of-range position throws IndexOutOfRangeException, and an
        /// empty cell returns null.
        /// </summary>
        public Voxel GetVoxel(Vector3Int p)
        {
            return _voxels[p.x, p.y, p.z];
        }

        /// <summary>
        /// The capture helper is disposed in finally, so it is released even if Capture throws.
        /// </summary>
        public Texture2D CaptureVoxelModel()
        {
            Texture2D result = null;
            VoxelModelCapture voxelModelCapture = VoxelModelCapture.Create();
            try
            {
                result = voxelModelCapture.Capture(this,
                    ROTATION + PIVOT_ROTATION,
                    -1f, 4, 512, 512);
            }
            finally
            {
                if (voxelModelCapture != null)
                {
                    voxelModelCapture.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns control to GameField3D's pose reset and clears the spin state, so a later spin
        /// starts its one-second input grace period again.
        /// </summary>
        public void StopVictoryRotation()
        {
            GameField3D.Instance.ResetModelPose(ColoringResultScreen.Instance.Frame, true, false, 1f, true, true);
            _victoryRotation = false;
            _rotationTime = 0f;
        }

        /// <summary>
        /// All of the work depends on a plane being assigned, including the victory spin. The
        /// receiver matrix is refreshed every frame.
        /// </summary>
        private void Update()
        {
            if (plane)
            {
                Shader.SetGlobalMatrix("_World2Receiver", plane.worldToLocalMatrix);
                // A plane whose up vector has positive world z is moved 1e8 units down. Otherwise
                // it sits half a voxel below the origin.
                if (plane.up.z > 0f)
                {
                    plane.localPosition = Vector3.down * 1e+08f;
                }
                else
                {
                    plane.localPosition = Vector3.down * VoxelSize / 2f;
                }
                if (_victoryRotation)
                {
                    // Spins at 60 degrees per second, a full turn in 6 s. A touch or held mouse
                    // button stops it only after the first second of spinning.
                    transform.parent.Rotate(Vector3.up, 60f * Time.deltaTime);
                    _rotationTime += Time.deltaTime;
                    if ((Input.touchCount > 0 || Input.GetMouseButton(0)) &&
                        _rotationTime > 1f)
                    {
                        StopVictoryRotation();
                    }
                }
            }
        }
        #endregion

        private void OnDestroy()
        {
            var coloringRoot = BaseColoringRoot.Instance;
            if (coloringRoot != null)
            {
                // Removes the handler that CreateAsync added.
                coloringRoot.OnSelectColor -= OnSelectColor;
            }
        }

        private void OnSelectColor(Color32 value)
        {
            // Writes the selected palette color to a static shared by all voxels.
            Voxel.ShaderSelectedPaletteColor = (Color)value;
        }

        #region Scale
        /// <summary>
        /// Takes the viewport from the grandparent RectTransform and the model extent in units,
        /// projected at PREVIEW_ROTATION. Without a RectTransform grandparent, the cast gives null
        /// and this throws.
        /// </summary>
        public float PrefferedStartScale()
        {
            Vector2 viewportSize = (transform.parent.parent as RectTransform).rect.size;
            Vector3 modelSize = (Vector3)Voxel.ModelToUnity(_size) * VoxelSize;
            return VoxelUtility.GetWorldScaleModelProjection(viewportSize, modelSize, PREVIEW_ROTATION);
        }

        /// <summary>
        /// Same computation as PrefferedStartScale, but against the given rect instead of the
        /// grandparent.
        /// </summary>
        public float PrefferedScaleForRect(RectTransform rectTransform)
        {
            Vector2 viewportSize = rectTransform.rect.size;
            Vector3 modelSize = (Vector3)Voxel.ModelToUnity(_size) * VoxelSize;
            return VoxelUtility.GetWorldScaleModelProjection(viewportSize, modelSize, PREVIEW_ROTATION);
        }

        /// <summary>
        /// Replaces only the depth with the painted layer count, so the extent covers just the
        /// painted part.
        /// </summary>
        public float StartScaleForTopLayer(int layersPainted)
        {
            Vector2 viewportSize = (transform.parent.parent as RectTransform).rect.size;
            Vector3Int tempSize = _size;
            tempSize.z = layersPainted;
            Vector3 modelSize = (Vector3)Voxel.ModelToUnity(tempSize) * VoxelSize;
            return VoxelUtility.GetWorldScaleModelProjection(viewportSize, modelSize, PREVIEW_ROTATION);
        }

        /// <summary>
        /// Both limits are divided by this transform's own x scale. Example: viewport 1000x800,
        /// unity size (10, 8, 6) and voxel 100 give MinScale min(500/1000, 400/800) = 0.5 and
        /// MaxScale 800/5/100 = 1.6. At a local scale of 1, that returns (0.5, 1.6).
        /// </summary>
        public Vector2 MinMaxScale()
        {
            Vector2 viewportSize = (transform.parent.parent as RectTransform).rect.size;
            float scaleMin = MinScale(viewportSize);
            float scaleMax = MaxScale(viewportSize);
            return new Vector2(scaleMin, scaleMax) / transform.localScale.x;
        }

        /// <summary>
        /// The width limit uses the larger of the x and z extents, so the wider horizontal side
        /// decides. Both axes aim to fill half the view.
        /// </summary>
        private float MinScale(Vector2 viewSize)
        {
            Vector3Int voxelSize = Voxel.ModelToUnity(_size);
            float widthScale = GetMinAxisScale(viewSize.x, Mathf.Max(voxelSize.x, voxelSize.z), 0.5f);
            float heightScale = GetMinAxisScale(viewSize.y, voxelSize.y, 0.5f);
            return Mathf.Min(widthScale, heightScale);
        }

        /// <summary>
        /// Returns the scale at which the model length covers viewFraction of the view length.
        /// </summary>
        private float GetMinAxisScale(float viewLength, float voxelCount, float viewFraction = 0.5f)
        {
            float modelLength = VoxelSize * voxelCount;
            float fitLength = viewLength * viewFraction;
            return fitLength / modelLength;
        }

        /// <summary>
        /// Returns the scale at which one voxel spans a fifth of the viewport's shorter side.
        /// </summary>
        private float MaxScale(Vector2 viewSize)
        {
            float viewLength = Mathf.Min(viewSize.x, viewSize.y);
            float voxelLength = viewLength / MaxScaleVoxelsAcrossView;
            return voxelLength / VoxelSize;
        }
        #endregion

        #region DEBUG
        /// <summary>
        /// The blue box shows the model extent in local space. The red box shows the projected
        /// axis-aligned size at the world position, scaled by lossy x.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            Vector3 size = (Vector3)Voxel.ModelToUnity(_size) * VoxelSize;
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(Vector3.zero, size);
            size = VoxelUtility.GetWorldSizeModelProjection(size, transform.rotation.eulerAngles);
            float scale = transform.lossyScale.x;
            Gizmos.matrix = Matrix4x4.identity;
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(transform.position, size * scale);
        }
        #endregion

        /// <summary>
        /// Does the same merge as ShowPaintedLayers' deferred step, but runs immediately and uses
        /// _currentLayer as it stands. At -1 no voxels are visited and only the Build calls run.
        /// </summary>
        private void BuildPaintedLayersMeshes()
        {
            for (int i = 0; i < _voxels.GetLength(0); i++)
            {
                for (int j = 0; j < _voxels.GetLength(1); j++)
                {
                    for (int k = 0; k <= _currentLayer; k++)
                    {
                        Voxel voxel = _voxels[i, j, k];
                        if (voxel)
                        {
                            if ((k == _currentLayer) && !voxel.Colored)
                            {
                                if (voxel.Collider)
                                {
                                    voxel.Collider.enabled = true;
                                }
                                if (_numberMesh != null)
                                {
                                    _numberMesh.AddVoxel(voxel, 0);
                                }
                            }
                            else
                            {
                                _modelMesh.AddVoxel(voxel, 0);
                                if (_shadowMesh != null)
                                {
                                    _shadowMesh.AddVoxel(voxel.Position, null, Color.black, 0, true);
                                }
                                voxel.Renderer.enabled = false;
                                if (voxel.ShadowVolume)
                                {
                                    voxel.ShadowVolume.enabled = false;
                                }
                            }
                        }
                    }
                }
            }
            _modelMesh.Build(true);
            if (_shadowMesh != null)
            {
                _shadowMesh.Build(false);
            }
            if (_numberMesh != null)
            {
                _numberMesh.Build(true);
            }
        }
    }
}
