/*
 * Turns touch drags into rotation about one local axis. A drag only rotates if it started within
 * 0.2 s of the press and model control is not locked. The drag size is scaled by the model's size.
 * The last drag speed carries on as decaying inertia after release. Each drag step also eases the
 * model toward its layer-based position. An optional clamp limits rotation around the x axis.
 */
using TouchScript.Gestures;
using UnityEngine;

using Random = UnityEngine.Random;

public class RotationMotor : MonoBehaviour
{
	[SerializeField]
	private TransformGesture _transformGesture;
	[SerializeField]
	private PressGesture _pressGesture;
	[SerializeField]
	private Vector3 _axis;
	[SerializeField]
	private bool horizontalAxis;
	[SerializeField]
	private float _deceleration = 1f;
	[SerializeField]
	private bool _clamp;
	[SerializeField]
	private float _xAxisTopLimit;
	[SerializeField]
	private float _xAxisBottomLimit;

	/// <summary>
	/// Inertia applied per frame after release. A new press zeroes it.
	/// </summary>
	private float _inetriaValue;
	/// <summary>
	/// Rotation from the latest drag event. Update halves it every frame, so pausing before release
	/// leaves little inertia.
	/// </summary>
	private float _rotationValue;

	private void Start()
	{
		Initialize();
	}

	private void Initialize()
	{
		// Locals captured by the gesture handlers, and shared between them for each gesture.
		bool rotationAllowed = true;
		float pressTime = 0f;

		_pressGesture.Pressed += (object sender, System.EventArgs args) =>
		{
			pressTime = Time.timeSinceLevelLoad;
			_inetriaValue = 0f;
		};

		_transformGesture.TransformStarted += (object sender, System.EventArgs args) =>
		{
			// A hold longer than 0.2 s before moving means the drag never rotates.
			rotationAllowed = !Singleton<PixelArt.GameField3D>.Instance.lockModelControl && (Time.timeSinceLevelLoad - pressTime < 0.2f);
		};

		_transformGesture.Transformed += (object sender, System.EventArgs args) =>
		{
			if (rotationAllowed)
			{
				// Bigger models turn more slowly. With size 40, a 20 px drag rotates 5 degrees.
				float size = Mathf.Max(PixelArt.GameField3D.Instance.voxelModel.ModelSize.magnitude, 40f);
				_rotationValue = (horizontalAxis ? _transformGesture.DeltaPosition.x : _transformGesture.DeltaPosition.y) / size * 10f;
				transform.Rotate(_axis, _rotationValue, Space.Self);
				ClampRotation();
				MovePivot(_rotationValue);
			}
		};

		_transformGesture.TransformCompleted += (object sender, System.EventArgs args) =>
		{
			if (rotationAllowed && _deceleration > 0f)
			{
				_inetriaValue = _rotationValue;
			}
			// Re-armed so the next gesture is decided afresh in TransformStarted.
			rotationAllowed = true;
		};
	}

	private void Update()
	{
		if (Mathf.Abs(_inetriaValue) > 0f)
		{
			transform.Rotate(_axis, _inetriaValue, Space.Self);
			ClampRotation();

			// Exponential decay: a deceleration of 1 at 60 fps removes about 1.7% per frame.
			_inetriaValue -= _inetriaValue * _deceleration * Time.deltaTime;
		}
		if (Mathf.Abs(_rotationValue) > 0f)
		{
			_rotationValue -= _rotationValue / 2f;
		}
	}

	private void MovePivot(float rotationValue)
	{
		var voxelModel = PixelArt.GameField3D.Instance.voxelModel;
		Transform parent = voxelModel.transform.parent;
		Transform child = voxelModel.transform;
		// The Lerp fraction is rotationValue / 200, and Vector3.Lerp clamps it to 0..1. Negative
		// drags therefore leave positions unchanged, and a 20-degree step moves 10% of the way.
		child.localPosition = Vector3.Lerp(child.localPosition, voxelModel.LayerBasedVerticalPosition(voxelModel.CurrentLayer + 1), rotationValue / 200f);
		parent.localPosition = Vector3.Lerp(parent.localPosition, Vector3.zero, rotationValue / 200f);
	}

	private void ClampRotation()
	{
		if (_clamp)
			transform.localRotation = ClampRotationAroundXAxis(transform.localRotation, _xAxisBottomLimit, _xAxisTopLimit);
	}

	/// <summary>
	/// Dividing by w makes x the tangent of half the x angle. The angle is recovered, clamped, and
	/// written back the same way. Example: limits of -30..60 and an angle of 80 give 60, so x = tan
	/// 30° ≈ 0.577.
	/// </summary>
	Quaternion ClampRotationAroundXAxis(Quaternion q, float MinimumX, float MaximumX)
	{
		q.x /= q.w;
		q.y /= q.w;
		q.z /= q.w;
		q.w = 1.0f;

		float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.x);

		angleX = Mathf.Clamp(angleX, MinimumX, MaximumX);

		q.x = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleX);

		return q;
	}
}
