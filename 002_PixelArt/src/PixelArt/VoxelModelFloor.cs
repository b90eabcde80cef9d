/*
 * Gives the floor renderer the shared floor material and sets its camera and light colours.
 * Changes reach every renderer that shares that material.
 */
using PixelArt;
using UnityEngine;

namespace PixelArt
{
	public class VoxelModelFloor : MonoBehaviour
	{
		[SerializeField]
		private Renderer _renderer;

		void Start()
		{
			_renderer.sharedMaterial = Materials.ModelFloorMaterial;
		}

		public void SetBackgroundColor(Color color)
		{
			_renderer.sharedMaterial.SetColor("_CameraColor", color);
		}

		public void SetLightColor(Color color)
		{
			_renderer.sharedMaterial.SetColor("_LightColor", color);
		}
	}
}
