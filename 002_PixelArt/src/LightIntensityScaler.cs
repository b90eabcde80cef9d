/*
 * Each frame sets the light from the zoom factor. It stays at full intensity up to half zoom, then
 * falls to 0.55 at three quarters zoom and stays there.
 */
using PixelArt.D3;
using UnityEngine;

public class LightIntensityScaler : MonoBehaviour
{
    [SerializeField]
    private Light _light;
    private float _maxIntensity = 1f;

    private void Update()
    {
        _light.intensity = Mathf.Lerp(_maxIntensity, 0.1f, Mathf.Clamp(Voxel.ShaderScaleKoef * 2f - 1f, 0f, 0.5f));
    }
}
