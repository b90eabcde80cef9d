/*
 * Per-voxel paint material. Initialize copies the Paint material and picks the lit or simple
 * shader from the saved LightEnabled flag. It seeds the colour and assigns the copy to the voxel.
 * SetAsLocal switches the voxel between that copy and the shared area material. The static methods
 * drive global shader values for area painting. Initialize must run before the other instance
 * methods, and Dispose destroys the copy.
 */
using Hive.IO.StorageFiles;
using PixelArt;
using UnityEngine;

namespace PixelArt.D3
{
	public class VoxelPainter
	{
		Material _material;
		Material _areaMaterial;

		private Voxel _voxel;

		public VoxelPainter()
		{
		}

		public void Initialize(Voxel voxel)
		{
			// A fresh copy, so this voxel's _PaintProgress does not change other voxels.
			_material = new Material(Resources.Load<Material>("Materials/Paint"));
			_material.shader = Resources.Load<Shader>(StorageFileSingleton<GameData>.Instance.LightEnabled ? "Shaders/Paint" : "Shaders/PaintSimple");
			_areaMaterial = Materials.AreaPainterMaterial;
			_material.SetColor("_SelectedViewColor", voxel.Color);
			_voxel = voxel;
			SetAsLocal(true);
		}

		public void SetAsLocal(bool value)
		{
			if (_voxel == null)
				return;
			_voxel.Renderer.sharedMaterial = value ? _material : _areaMaterial;
		}

		public void SetPaintProgress(float value)
		{
			_material.SetFloat("_PaintProgress", value);
		}

		public static void SetGlobalPaintProgress(float value)
		{
			Shader.SetGlobalFloat("_GlobalPaintProgress", value);
		}

		public static void SetGlobalPaintParameters(Vector3 startPoint, Color color, float sphereSize)
		{
			Shader.SetGlobalVector("_PainterPosition", startPoint);
			Shader.SetGlobalFloat("_SphereSize", sphereSize);
			Shader.SetGlobalColor("_SelectedViewColor", color);
		}

		public void Dispose()
		{
			// Only the per-voxel copy is destroyed, because the area material is shared.
			if (_material)
				Object.Destroy(_material);
		}
	}
}
