/*
 * Central controller for the 3D coloring scene: it owns the voxel model, light and vignette
 * sprite, and drives the shared post-processing profile reached through GameState. Start turns on
 * ambient occlusion and puts every effect back to neutral, and OnDestroy does the same reset with
 * AO off. Each public setter maps a 0..1 slider value onto an effect parameter. It also records in
 * _usedFilters which effects ended up non-neutral. Gesture scripts read lockModelControl to decide
 * whether touches may move the model.
 */
using System.Collections;
using Hive.IO.StorageFiles;
using PixelArt.ColoringResult;
using PixelArt.Gameplay;
using PixelArt.D3;
using UnityEngine;
using UnityEngine.PostProcessing;

namespace PixelArt
{
	public class GameField3D : Singleton<GameField3D>
	{
		public enum VoxelModelScale
		{
			Preffered,
			Custom
		}

		[SerializeField]
		private VoxelModel _voxelModel;
		public VoxelModel voxelModel { get { return _voxelModel; } }
		[SerializeField]
		private PixelArt.Gameplay.D3.ColoringScroll3D _coloringScroll3D;
		public PixelArt.Gameplay.D3.ColoringScroll3D coloringScroll3D { get { return _coloringScroll3D; } }
		[SerializeField]
		private RectTransform _rectTransform;
		[SerializeField]
		private Light _light;
		[SerializeField]
		private Transform _lightRoot;
		[SerializeField]
		private tk2dBaseSprite _vignetteSprite;

		/// <summary>
		/// One flag per effect kind, set by the matching setter. ResetFilters clears the
		/// background, DOF, bloom, aberration and grain flags, but never the light, color or
		/// vignette flags.
		/// </summary>
		private Analytics.Filters _usedFilters;
		public Analytics.Filters UsedFilters { get { return _usedFilters; } }


		private bool _lockModelControl;

		// Use this for initialization
		void Start()
		{
			SetAmbientOcclusionEnabled(true);
			ResetFilters();
			WhiteMask.Instance.Hide(0.5f);
			if (!StorageFileSingleton<GameData>.Instance.TutorialIsShown) GameplayScreen.Instance.ShowTutorial();
		}

		/// <summary>
		/// Undoes the profile changes so effects set in this scene do not carry over to later users
		/// of the same profile.
		/// </summary>
		protected override void OnDestroy()
		{
			SetAmbientOcclusionEnabled(false);
			ResetFilters();
		}

		/// <summary>
		/// Neutral values: white background and light, focus distance 1.6, and DOF, bloom,
		/// aberration and grain disabled.
		/// </summary>
		private void ResetFilters()
		{
			SetBackgroundColor(Color.white);
			SetLightColor(Color.white);
			SetDOF(0.5f);
			SetDOFAperture(0f);
			SetBloom(0f);
			SetChromaticAberration(0f);
			SetGrain(0f);
		}

		private void SetAmbientOcclusionEnabled(bool enabled)
		{
			if (GameState.IsCreated)
				GameState.Instance.PostProcessingBehaviour.profile.ambientOcclusion.enabled = enabled;
			// Targets 45 fps while AO is on and 60 otherwise. This runs even when no GameState
			// exists.
			Application.targetFrameRate = (enabled ? 45 : 60);
		}

		/// <summary>
		/// The scale comes from the model's preferred start scale, or from the scale that fits the
		/// given rect, multiplied by upscale. The victory flag is passed on as 1 or 0.
		/// </summary>
		public void ResetModelPose(RectTransform rectTransform = null, bool centerForWorld = false, bool victory = false, float upscale = 1f, bool returnControl = true, bool layerBasedVerticalPosition = true)
		{
			float scale = (rectTransform == null ? _voxelModel.PrefferedStartScale() : _voxelModel.PrefferedScaleForRect(rectTransform));
			_voxelModel.ResetPose(false, 0.5f, scale * upscale, victory ? 1 : 0, returnControl, layerBasedVerticalPosition);
			if (centerForWorld)
				StartCoroutine(SoftResetRectTransform(rectTransform));
		}

		/// <summary>
		/// Moves this object under the given rect, then eases _rectTransform's offsets to zero. t
		/// grows by 2 per second, so at 60 fps it takes about 30 frames (about 0.5 s). Lerp clamps
		/// t, so the last frame lands exactly on zero.
		/// </summary>
		IEnumerator SoftResetRectTransform(RectTransform rectTransform)
		{
			float t = 0f;
			transform.SetParent(rectTransform);
			Vector2 offsetMax = _rectTransform.offsetMax;
			Vector2 offsetMin = _rectTransform.offsetMin;
			while (t < 1f)
			{
				t += Time.deltaTime * 2f;
				_rectTransform.offsetMax = Vector2.Lerp(offsetMax, Vector2.zero, t);
				_rectTransform.offsetMin = Vector2.Lerp(offsetMin, Vector2.zero, t);
				yield return null;
			}
		}

		#region background
		/// <summary>
		/// Skipped entirely when there is no Game instance. Any colour other than pure white counts
		/// as a used background filter. _ShadowColor is set globally so shaders can tint shadows to
		/// match.
		/// </summary>
		public void SetBackgroundColor(Color color)
		{
			if (Game.Instance)
			{
                _usedFilters.background = color != Color.white;
				Game.Instance.WorldCamera.backgroundColor = color;
				Shader.SetGlobalColor("_ShadowColor", color);
			}
		}
		#endregion


		#region lightning
		/// <summary>
		/// Ambient light is 37.5% of the colour, so white gives 0.375 grey. Shadows use the
		/// linear-space colour at 20%. Light colour is not recorded in _usedFilters.
		/// </summary>
		public void SetLightColor(Color color)
		{
			RenderSettings.ambientLight = color * 0.375f;
			voxelModel.ShadowCaster.ShadowColor = color.linear * 0.2f;
		}

		/// <summary>
		/// Scans the whole coloring map for voxels with this palette index. It recolours those that
		/// have a voxel object and collects their positions. The area effect then starts at the
		/// first match in x, then y, then z order.
		/// </summary>
		public void RepaintColor(int paleteIndex, Color color)
		{
			_usedFilters.color = true;

			System.Collections.Generic.List<Vector3Int> positions = new System.Collections.Generic.List<Vector3Int>();
			ColoringMap map = BaseColoringRoot.Instance.Map;
			for (int x = 0; x < map.Size.x; x++)
			{
				for (int y = 0; y < map.Size.y; y++)
				{
					for (int z = 0; z < map.Size.z; z++)
					{
						int currentPaleteIndex = map.Voxels[x, y, z];
						if (currentPaleteIndex == paleteIndex)
						{
							Vector3Int pos = new Vector3Int(x, y, z);
							Voxel v = voxelModel.GetVoxel(pos);
							if (v)
							{
								v.Color = color;
								positions.Add(pos);
							}
						}
					}
				}
			}

			if (positions.Count > 0)
				MagicBooster.PaintArea3DEffect(positions[0], positions);
		}


		/// <summary>
		/// Maps 0..1 to a yaw of -180..180 degrees: 0 gives -180, 0.5 gives 0 and 1 gives 180.
		/// </summary>
		public void SetLightDirection(float direction)
		{
			_usedFilters.light = true;

			_lightRoot.localRotation = Quaternion.Euler(0, (direction * 2f - 1f) * 180f, 0f);
		}

		public void SetLightIntensity(float intensity)
		{
			_usedFilters.light = true;

			// A cubic curve keeps low slider values subtle: 0 gives 0.55, 0.5 gives 0.55 + 0.125 ×
			// 6.45 ≈ 1.36, and 1 gives 7.
			_light.intensity = Mathf.Lerp(0.55f, 7f, Mathf.Pow(intensity, 3));
		}
		#endregion


		#region filters
		/// <summary>
		/// Focus distance runs from 1.5 to 1.7. The settings struct is copied out, edited and
		/// assigned back, because editing the copy alone leaves the model unchanged. Focus is not
		/// recorded in _usedFilters.
		/// </summary>
		public void SetDOF(float dof)
		{
			if (GameState.IsCreated)
			{
				DepthOfFieldModel model = GameState.Instance.PostProcessingBehaviour.profile.depthOfField;
				DepthOfFieldModel.Settings settings = model.settings;
				settings.focusDistance = Mathf.Lerp(1.5f, 1.7f, dof);
				model.settings = settings;
			}
		}

		/// <summary>
		/// 0 disables DOF. Below 0.5 the aperture falls from 5 to 0.5 (0.25 gives 2.75). Above 0.5
		/// it falls from 0.5 to 0.05 (0.75 gives 0.275).
		/// </summary>
		public void SetDOFAperture(float aperture)
		{
			if (GameState.IsCreated)
			{
                _usedFilters.DOF = aperture > 0f;

				DepthOfFieldModel model = GameState.Instance.PostProcessingBehaviour.profile.depthOfField;
				model.enabled = aperture > 0f;
				DepthOfFieldModel.Settings settings = model.settings;
				if (aperture < 0.5)
					settings.aperture = Mathf.Lerp(5f, 0.5f, aperture * 2f);
				else
					settings.aperture = Mathf.Lerp(0.5f, 0.05f, (aperture - 0.5f) * 2f);
				model.settings = settings;
			}
		}

		public void SetVignetteColor(Color vignette)
		{
            // A fully transparent vignette counts as off.
            _usedFilters.vignette = vignette.a != 0f;

			_vignetteSprite.color = vignette;
		}

		public void SetBloom(float bloom)
		{
			if (GameState.IsCreated)
			{
                _usedFilters.bloom = bloom > 0f;

				BloomModel model = GameState.Instance.PostProcessingBehaviour.profile.bloom;
				model.enabled = bloom > 0f;
				// Settings are written only when bloom is positive, so disabling bloom keeps the
				// previous values. Example: 0.5 gives softKnee 0.5 and threshold 0.8.
				if (bloom > 0f)
				{
					BloomModel.Settings settings = model.settings;
					settings.bloom.softKnee = bloom;
					settings.bloom.threshold = Mathf.Lerp(1.1f, 0.5f, bloom);
					model.settings = settings;
				}
			}
		}

		public void SetChromaticAberration(float value)
		{
			if (GameState.IsCreated)
			{
                _usedFilters.aberration = value > 0f;

				ChromaticAberrationModel model = GameState.Instance.PostProcessingBehaviour.profile.chromaticAberration;
				model.enabled = value > 0f;
				if (value > 0f)
				{
					ChromaticAberrationModel.Settings settings = model.settings;
					// Example: 0.5 gives intensity 3.
					settings.intensity = value * 6f;
					model.settings = settings;
				}
			}
		}

		public void SetGrain(float value)
		{
			if (GameState.IsCreated)
			{
                _usedFilters.grain = value > 0f;

				GrainModel model = GameState.Instance.PostProcessingBehaviour.profile.grain;
				model.enabled = value > 0f;
				if (value > 0f)
				{
					GrainModel.Settings settings = model.settings;
					settings.intensity = value;
					model.settings = settings;
				}
			}
		}
		#endregion

		/// <summary>
		/// While true, ModelTransform and RotationMotor ignore touch gestures.
		/// </summary>
		public bool lockModelControl
		{
			get { return _lockModelControl; }
			set { _lockModelControl = value; }
		}
	}
}
