/*
 * Wraps the paint-burst particle system. In the 3D scene it swaps in the shared burst material,
 * and it lets callers set the start colour and play or stop it.
 */
using PixelArt;
using UnityEngine;

public class PaintBurst : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem _system;

	void Start()
	{
		if (GameField3D.IsCreated)
			_system.GetComponent<ParticleSystemRenderer>().sharedMaterial = Materials.BurstMaterial;
	}

	public void SetColor(Color color)
	{
		ParticleSystem.MainModule main = _system.main;
		main.startColor = color;
	}

	public void Play()
	{
		_system.Play();
	}

	public void Stop()
	{
		_system.Stop();
	}
}
