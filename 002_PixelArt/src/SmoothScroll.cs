/*
 * SmoothScroll pans a content rect with a TouchScript transform gesture along an axis mask, adding
 * inertia after release and an elastic margin beyond the edges. During a drag each delta is
 * applied and clamped with the full extra margin; after release the last delta carries on as
 * inertia while the margin shrinks each frame, pulling overscrolled content back inside the
 * limits. Update, ClampPosition and ClampAxis share the velocity and elasticity fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SmoothScroll : MonoBehaviour
{
    [SerializeField]
    private TouchScript.Gestures.TransformGesture _transformGesture;
    [SerializeField]
    private RectTransform _content;
    [SerializeField]
    private Vector3 _axis;
    [SerializeField]
    private float _inertia;
    [SerializeField]
    private float _elasticity;
    [SerializeField]
    private float _elasticityFactor = 1f;
    [SerializeField]
    private RectTransform _workingArea;

    private Vector3 _transformValue;
    private Vector3 _inetriaValue;
    private bool _transformCompleted;
    /// <summary>
    /// 1 during a drag, decaying toward 0 after release; scales how much of _elasticity ClampAxis
    /// adds.
    /// </summary>
    private float _elasticityValue;

    public RectTransform content { get { return _content; } }

    void Awake()
    {
        _transformGesture.Transformed += (object sender, EventArgs args) =>
        {
            _transformValue = Vector3.Scale(_transformGesture.DeltaPosition, _axis);
            _content.position += _transformValue;
            ClampPosition();

            _transformCompleted = false;
            _elasticityValue = 1f;
        };

        _transformGesture.TransformCompleted += (object sender, EventArgs args) =>
        {
            if (_inertia > 0f)
                _inetriaValue = _transformValue;

            _transformCompleted = true;
        };
    }

    private void Update()
    {
        if (_inetriaValue.magnitude > 0f)
        {
            _content.position += _inetriaValue;
            // With inertia 5 and a 0.02 s frame the velocity keeps 90% per frame.
            _inetriaValue -= _inetriaValue * _inertia * Time.deltaTime;
        }

        if (_transformValue.magnitude > 0f)
        {
            // Halved every frame, so the inertia seeded on release reflects recent motion rather
            // than a stale delta.
            _transformValue -= _transformValue / 2;
        }

        if (_transformCompleted)
        {
            _elasticityValue -= _elasticityValue * _elasticityFactor * Time.deltaTime;
        }

        ClampPosition();
    }

    private Vector2 GetMaxOffset()
    {
        // Half the amount by which content exceeds the working area, masked by the axis: content
        // 3000 high in a 2000 area gives 500 on y. Content that fits gives 0.
        return (Vector2)Vector3.Scale(new Vector2(Mathf.Max(_content.rect.width - _workingArea.rect.width, 0f), Mathf.Max(_content.rect.height - _workingArea.rect.height, 0f)) / 2f, _axis);
    }

    private void ClampPosition()
    {
        Vector2 start = _content.localPosition;
        Vector2 maxOffset = GetMaxOffset();
        Vector2 position = _content.localPosition;

        ClampAxis(start.x, maxOffset.x, ref position.x);
        ClampAxis(start.y, maxOffset.y, ref position.y);

        _content.localPosition = position;
    }

    private void ClampAxis(float offset, float maxOffset, ref float localPosition)
    {
        // With limit 500, elasticity 100 and factor 0.5, the allowed limit is 550.
        maxOffset = Mathf.Lerp(maxOffset, maxOffset + _elasticity, _elasticityValue);

        // The current position is compared with the limits and snapped to the nearer one when
        // outside; inside, it is left unchanged.
        if (offset > maxOffset)
        {
            localPosition = maxOffset;
        }

        if (offset < -maxOffset)
        {
            localPosition = -maxOffset;
        }
    }

    public void ResetContentPosition()
    {
        StartCoroutine(ResetContentPositionCoroutine());
    }

    private IEnumerator ResetContentPositionCoroutine()
    {
        // Targets the positive limit, such as y 500 in the example above.
        Vector3 defaultPosition = GetMaxOffset();

        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime;
            // t grows by frame time and also serves as the lerp factor, so the content closes in
            // faster as time passes and sits on the target after about one second.
            content.localPosition = Vector3.Lerp(content.localPosition, defaultPosition, t);

            yield return null;
        }

    }

}
