/*
 * Applies multi-touch pinch and drag to the model root. Scale is clamped to the model's range, and
 * the normalised zoom is published to Voxel.ShaderScaleKoef for shaders and light scaling.
 */
using PixelArt.D3;
using TouchScript.Gestures;
using UnityEngine;

public class ModelTransform : MonoBehaviour
{
    [SerializeField]
    private TransformGesture _gesture;
    [SerializeField]
    private VoxelModel _model;

    private void Start()
    {
        _gesture.Transformed += (object sender, System.EventArgs args) =>
        {
            if (Singleton<PixelArt.GameField3D>.Instance.lockModelControl)
                return;

            // One-finger transforms are ignored here, so only multi-touch scales and pans.
            if (_gesture.ActiveTouches.Count == 1)
                return;

            Vector2 range = _model.MinMaxScale();
            float newScale = Mathf.Clamp(transform.localScale.x * _gesture.DeltaScale, range.x, range.y);
            transform.localScale = Vector3.one * newScale;
            transform.localPosition += _gesture.DeltaPosition;

            // Example: with a range of 1..5, a scale of 3 gives 0.5.
            float localScale01 = (newScale - range.x) / (range.y - range.x);
            Voxel.ShaderScaleKoef = localScale01;
        };
    }
}
