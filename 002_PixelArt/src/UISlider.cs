/*
 * Horizontal slider on a tk2d line. The value is the handle's local x divided by the line width,
 * so a width of 200 and x of 50 give 0.25. Dragging moves the handle to the touch's world x seen
 * through the dialog camera. It then clamps the handle to the line and fires OnValueChanged,
 * unless the slider is inactive.
 */
using TouchScript.Gestures;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField]
	private tk2dSlicedSprite _line;
	[SerializeField]
	private tk2dSprite _handle;
	[SerializeField]
	private TransformGesture _gesture;
	[SerializeField]
	private UnityFloatEvent _onValueChanged;

	private bool _active = true;

	public UnityFloatEvent OnValueChanged { get { return _onValueChanged; } }

	public float value
	{
		get
		{
			return _gesture.transform.localPosition.x / _line.dimensions.x;
		}
		set
		{
			// Values outside 0..1 are clamped onto the line.
			_gesture.transform.localPosition = Vector3.right * _line.dimensions.x * Mathf.Clamp01(value);
		}
	}

	public bool active
	{
		get { return _active; }
		set { _active = value; }
	}

	void Start()
	{
		_gesture.Transformed += (object sender, System.EventArgs args) =>
		{
			OnTransformed();
		};
	}

	void OnTransformed()
	{
		if (_active)
		{
			var camera = Game.Instance.DialogCamera;
			_gesture.transform.position = Vector3.right * camera.ScreenToWorldPoint(_gesture.ScreenPosition).x;
			// Clamps to the line's ends and places the handle one unit toward the camera on z.
			_gesture.transform.localPosition = Vector3.right * Mathf.Clamp(_gesture.transform.localPosition.x, 0f, _line.dimensions.x) + Vector3.back;
			_onValueChanged.Invoke(value);
		}
	}
}
