/*
 * Pans a RectTransform with a TouchScript TransformGesture along one or both axes, keeping it
 * within Borders. While dragging it allows an elastic overshoot past the edges; after release it
 * coasts with inertia and eases back from an edge. Scrolled handles the gesture states. Began
 * records the start position and point. Changed moves the content by the finger's world delta
 * converted to local space, corrects it through CheckBorders, and logs the per-update delta in a
 * five-slot ring. Ended averages those deltas into a velocity. Update then applies that velocity
 * each frame, decays it, and calls CorrectEdgeInertia whenever a limit is passed.
 */
using TouchScript.Gestures;
using Tween;
using UnityEngine;

[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(TransformGesture))]
public class ScrollScaleV2 : MonoBehaviour
{
    /// <summary>
    /// These are bit flags: XY equals X|Y, and each axis is tested with ActiveAxis &amp; flag.
    /// </summary>
    public enum Axis : byte
    {
        X=1,
        Y=2,
        XY=3,
    }

    public Axis ActiveAxis = Axis.XY;
    [Tooltip("Inertia time after gesture release.")]
    public float InertiaTime = 0.5f;
    [Tooltip("Duration of edge bounce effect.")]
    public float BounceTime = 0.5f;
    /// <summary>
    /// A value of 0 turns off the drag overshoot, making the limits hard stops while dragging.
    /// </summary>
    [Tooltip("Visible \"out of bounds\" zone.")]
    public float ElasticZone;
    /// <summary>
    /// With drag d, the finger must travel ElasticZone*d past a limit before the full ElasticZone
    /// overshoot shows.
    /// </summary>
    [SerializeField, Range(1f, 10f), Tooltip("The power of \"out of bound\" drag resistance.")]
    private float _elasticDrag = 3f;
    [Tooltip("Zone available for scrolling.")]
    public Rect Borders;

    public float ElasticDrag
    {
        get { return _elasticDrag; }
        // Clamped to the same 1..10 range as the inspector attribute.
        set { _elasticDrag = value.Clamp(1f, 10f); }
    }
    
    public event BorderReachedHandler OnBorderReached;

    private RectTransform _transform;
    private TransformGesture _gesture;
    /// <summary>
    /// This is the origin the current offset is measured from; edge corrections rebase it.
    /// </summary>
    private Vector2 _startedPosition;
    private Vector2 _offsetAbsolute;
    /// <summary>
    /// During inertia this is the per-frame velocity; during a bounce it holds the overshoot being
    /// eased away.
    /// </summary>
    private Vector2 _offsetRelative;
    private Vector2 _prevPoint;
    private bool _underInertia;
    private float _inertiaTime;
    /// <summary>
    /// Tracked per axis: 0 means the axis is not bouncing, any other value is the elapsed bounce
    /// time.
    /// </summary>
    private Vector2 _bounceTime;
    private Vector2 _startedPoint;
    private Vector2 _currentPoint;
    private Vector2[] _lastOffsets;
    private int _lastOffsetIdx;
    

    protected virtual void Awake()
    {
        _gesture = GetComponent<TransformGesture>();
        _transform = GetComponent<RectTransform>();
        // Stretching to the parent with zero offsets makes the rect size, as read by ScreenSize,
        // equal the viewport, and makes localPosition the pan offset from the centre.
        _transform.anchorMin = new Vector2(0f, 0f);
        _transform.anchorMax = new Vector2(1f, 1f);
        _transform.pivot = new Vector2(0.5f, 0.5f);
        _transform.offsetMin = new Vector2(0f, 0f);
        _transform.offsetMax = new Vector2(0f, 0f);
        _lastOffsets = new Vector2[5];
    }

    protected virtual void Start()
    {
        _gesture.StateChanged += Scrolled;
    }

    protected virtual void Update()
    {
        if (!_underInertia) return;
        // Keeps running while inertia time remains, or while a started bounce on either axis is
        // still under BounceTime, so a bounce can outlast InertiaTime.
        if (_inertiaTime <= InertiaTime || _bounceTime.y != 0f && _bounceTime.y <= BounceTime || _bounceTime.x != 0f && _bounceTime.x <= BounceTime)
        {
            if ((ActiveAxis & Axis.Y) == Axis.Y)
            {
                if (_bounceTime.y == 0f)
                {
                    // The velocity is added once per frame without scaling by frame time.
                    _offsetAbsolute.y += _offsetRelative.y;
                    if (_startedPosition.y + _offsetAbsolute.y > (Borders.height - ScreenSize.y) * 0.5f - Borders.y)
                    {
                        CorrectEdgeInertia(true, true);
                    }
                    else if (_startedPosition.y + _offsetAbsolute.y < (Borders.height - ScreenSize.y) * -0.5f - Borders.y)
                    {
                        CorrectEdgeInertia(true, false);
                    }
                    // The lerp factor grows with elapsed time, so decay speeds up and the velocity
                    // reaches 0 once _inertiaTime hits InertiaTime. For example, with InertiaTime
                    // 0.5, the frame at 0.25s halves the velocity.
                    _offsetRelative.y = Mathf.Lerp(_offsetRelative.y, 0f, _inertiaTime / InertiaTime);
                }

                // This check comes after the branch above, so a bounce started by
                // CorrectEdgeInertia this frame begins easing immediately. The shown offset goes
                // from the stored overshoot down to 0, which lands on the limit held in
                // _startedPosition.
                if (_bounceTime.y != 0f)
                {
                    _bounceTime.y += Time.smoothDeltaTime;
                    _offsetAbsolute.y = Mathf.Lerp(_offsetRelative.y, 0f, _bounceTime.y / BounceTime);
                }
            }

            if ((ActiveAxis & Axis.X) == Axis.X)
            {
                if (_bounceTime.x == 0f)
                {
                    _offsetAbsolute.x += _offsetRelative.x;
                    if (_startedPosition.x + _offsetAbsolute.x > (Borders.width - ScreenSize.x) * 0.5f - Borders.x)
                    {
                        CorrectEdgeInertia(false, true);
                    }
                    else if (_startedPosition.x + _offsetAbsolute.x < (Borders.width - ScreenSize.x) * -0.5f - Borders.x)
                    {
                        CorrectEdgeInertia(false, false);
                    }
                    _offsetRelative.x = Mathf.Lerp(_offsetRelative.x, 0f, _inertiaTime / InertiaTime);
                }

                if (_bounceTime.x != 0f)
                {
                    _bounceTime.x += Time.smoothDeltaTime;
                    _offsetAbsolute.x = Mathf.Lerp(_offsetRelative.x, 0f, _bounceTime.x / BounceTime);
                }
            }

            _transform.localPosition = _startedPosition + _offsetAbsolute;
            _inertiaTime += Time.smoothDeltaTime;
        }
        else
        {
            // With no inertia or bounce left, the timers reset so the next release starts fresh.
            _underInertia = false;
            _inertiaTime = 0f;
            _bounceTime = Vector2.zero;
        }
    }

    private void Scrolled(object sender, GestureStateChangeEventArgs e)
    {
        switch (_gesture.State)
        {
            case Gesture.GestureState.Began:
                _startedPosition = (Vector2) _transform.localPosition;
                _startedPoint = _prevPoint = _currentPoint = GetCurrentPoint();
                // GetCurrentPoint already zeroes the inactive axis; with XY neither branch runs.
                if ((ActiveAxis & Axis.X) != Axis.X)
                {
                    _startedPoint.x = 0f;
                }
                else if ((ActiveAxis & Axis.Y) != Axis.Y)
                {
                    _startedPoint.y = 0f;
                }
                // A new touch stops coasting and bouncing and empties the delta ring, so earlier
                // motion cannot feed the next release.
                _underInertia = false;
                _bounceTime = Vector2.zero;
                for (int i = 0; i < _lastOffsets.Length; i++)
                {
                    _lastOffsets[i] = Vector2.zero;
                }
                _lastOffsetIdx = 0;
                break;
            case Gesture.GestureState.Changed:
                _prevPoint = _currentPoint;
                _currentPoint = GetCurrentPoint();
                // MultiplyVector applies only the rotation and scale of the matrix, turning the
                // world delta since Began into a local offset.
                _offsetAbsolute = transform.worldToLocalMatrix.MultiplyVector(_currentPoint - _startedPoint);
                // _offsetAbsolute is recomputed from the points on every Changed, so an elastic
                // correction lasts one update. Shifts to _startedPosition, by contrast,
                // accumulate.
                CheckBorders();
                _transform.localPosition = _startedPosition + _offsetAbsolute;
                CacheOffset();
                break;
            case Gesture.GestureState.Ended:
                // The points have not changed since the last Changed, so this logs the final delta
                // a second time.
                CacheOffset();
                _offsetRelative = Vector2.zero;
                // Zero slots add nothing and are not counted. For example, (4,0), (6,0) and three
                // zeros give (10,0)/2 = (5,0) per frame. If every slot is zero, the velocity is
                // zero and inertia only runs its timer.
                int count = 0;
                for (int i = 0; i < _lastOffsets.Length; i++)
                {
                    _offsetRelative += _lastOffsets[i];
                    if (_lastOffsets[i] != Vector2.zero)
                    {
                        ++count;
                    }
                }
                if (count > 0)
                {
                    _offsetRelative /= count;
                }
                _startedPoint = Vector2.zero;
                _inertiaTime = 0f;
                _underInertia = true;
                break;
            // The content stays where the drag left it, with no inertia.
            case Gesture.GestureState.Cancelled:
                break;
            case Gesture.GestureState.Failed:
                break;
        }
    }

    private Vector2 GetCurrentPoint()
    {
        var point = (Vector2)Game.Instance.WorldCamera.ScreenToWorldPoint(_gesture.ScreenPosition);
        if ((ActiveAxis & Axis.X) != Axis.X)
        {
            point.x = 0f;
        }
        else if ((ActiveAxis & Axis.Y) != Axis.Y)
        {
            point.y = 0f;
        }
        return point;
    }

    private void CacheOffset()
    {
        // Writes first, then wraps, so the index always points at the oldest slot.
        _lastOffsets[_lastOffsetIdx++] = transform.worldToLocalMatrix.MultiplyVector(_currentPoint - _prevPoint);
        if (_lastOffsetIdx >= _lastOffsets.Length)
        {
            _lastOffsetIdx = 0;
        }
    }

    /// <summary>
    /// Gets the screen size.
    /// </summary>
    /// <returns>The screen size.</returns>
    public Vector2 ScreenSize { get { return _transform.rect.size; } }

    /// <summary>
    /// Gets the minimum Y.
    /// </summary>
    /// <returns>The minimum Y.</returns>
    private float BorderTop { get { return (Borders.height - ScreenSize.y) * -0.5f - Borders.y; } }
    /// <summary>
    /// Gets the maximum Y.
    /// </summary>
    /// <returns>The maximum Y.</returns>
    private float BorderBottom { get { return (Borders.height - ScreenSize.y) * 0.5f - Borders.y; } }
    /// <summary>
    /// Gets the maximum X.
    /// </summary>
    /// <returns>The maximum X.</returns>
    private float BorderLeft { get { return (Borders.width - ScreenSize.x) * 0.5f - Borders.x; } }
    /// <summary>
    /// Gets the minimum X.
    /// </summary>
    /// <returns>The minimum X.</returns>
    private float BorderRight { get { return (Borders.width - ScreenSize.x) * -0.5f - Borders.x; } }

    /// <summary>
    /// minEdge true selects the positive-side limit: BorderBottom for Y and BorderLeft for X.
    /// </summary>
    private void CheckBorders()
    {
        if ((ActiveAxis & Axis.Y) == Axis.Y)
        {
            if (_startedPosition.y + _offsetAbsolute.y > BorderBottom)
            {
                CorrectEdgeManual(true, true);
            }
            else if (_startedPosition.y + _offsetAbsolute.y < BorderTop)
            {
                CorrectEdgeManual(true, false);
            }
        }

        if ((ActiveAxis & Axis.X) == Axis.X)
        {
            if (_startedPosition.x + _offsetAbsolute.x > BorderLeft)
            {
                CorrectEdgeManual(false, true);
            }
            else if (_startedPosition.x + _offsetAbsolute.x < BorderRight)
            {
                CorrectEdgeManual(false, false);
            }
        }
    }

    private void CorrectEdgeManual(bool vertical, bool minEdge)
    {
        // targetBorder is the limit expressed as an offset from _startedPosition, so it can be
        // compared directly with _offsetAbsolute.
        float targetBorder = vertical ? (Borders.height - ScreenSize.y) * (minEdge ? 0.5f : -0.5f) - Borders.y - _startedPosition.y : (Borders.width - ScreenSize.x) * (minEdge ? 0.5f : -0.5f) - Borders.x - _startedPosition.x;
        float offset = vertical ? _offsetAbsolute.y : _offsetAbsolute.x;
        float correctionStarted = 0f;
        float correctionAbsolute = 0f;
        if (ElasticZone == 0f)
        {
            // Moving the origin by the excess puts the content exactly on the limit. Reversing the
            // finger then moves the content back right away.
            correctionStarted = targetBorder - offset;
        }
        else
        {
            // Beyond the full stretch of ElasticZone*_elasticDrag, the origin is rebased to that
            // stretch and the offset is pulled back by ElasticZone*(_elasticDrag-1), leaving
            // exactly ElasticZone visible. With ElasticZone 100 and drag 3, this happens past 300
            // units.
            if (minEdge && offset > targetBorder + ElasticZone * _elasticDrag || !minEdge && offset < targetBorder - ElasticZone * _elasticDrag)
            {
                correctionStarted = targetBorder - offset + ElasticZone*(minEdge ? _elasticDrag : -_elasticDrag);
                if (_elasticDrag > 1f)
                {
                    correctionAbsolute = ElasticZone*(_elasticDrag - 1f) * (minEdge ? -1 : 1);
                }
            }
            else if (minEdge)
            {
                // Within the stretch, the overshoot fraction is eased into 0..ElasticZone. For
                // example, 150 of 300 units maps to Help.LerpOut(0, 100, 0.5).
                correctionAbsolute = targetBorder + Help.LerpOut(0f, ElasticZone, (offset - targetBorder)/(ElasticZone*_elasticDrag)) - offset;
            }
            else
            {
                correctionAbsolute = targetBorder - Help.LerpOut(0f, ElasticZone, (targetBorder - offset)/(ElasticZone*_elasticDrag)) - offset;
            }
        }
        if (vertical)
        {
            _startedPosition.y += correctionStarted;
            _offsetAbsolute.y += correctionAbsolute;
        }
        else
        {
            _startedPosition.x += correctionStarted;
            _offsetAbsolute.x += correctionAbsolute;
        }
    }

    private void CorrectEdgeInertia(bool vertical, bool minEdge)
    {
        float targetBorder = vertical ? (Borders.height - ScreenSize.y) * (minEdge ? 0.5f : -0.5f) - Borders.y - _startedPosition.y : (Borders.width - ScreenSize.x) * (minEdge ? 0.5f : -0.5f) - Borders.x - _startedPosition.x;
        float offset = vertical ? _offsetAbsolute.y : _offsetAbsolute.x;
        // An overshoot larger than ElasticZone, on either side, is cut down to ElasticZone.
        if (offset - targetBorder > ElasticZone)
        {
            offset = targetBorder + ElasticZone;
        }
        else if (offset - targetBorder < -ElasticZone)
        {
            offset = targetBorder - ElasticZone;
        }

        if (vertical)
        {
            // The origin is rebased onto the limit, the overshoot is stored for the bounce, and a
            // tiny bounce time marks the axis as bouncing. With ElasticZone 0, the cut leaves no
            // overshoot, so the else branch holds the content at the limit without a bounce.
            if (minEdge && offset - targetBorder > 0f || !minEdge && offset - targetBorder < 0f)
            {
                _startedPosition.y += targetBorder;
                _offsetRelative.y = offset - targetBorder;
                _bounceTime.y += 0.000001f;
                if (OnBorderReached != null)
                {
                    // The positive Y side reports Top and the negative side reports Bottom; on X,
                    // positive reports Left and negative reports Right.
                    OnBorderReached(this, minEdge ? Border.Top : Border.Bottom);
                }
            }
            else
            {
                _offsetAbsolute.y = offset;
            }
        }
        else
        {
            if (minEdge && offset - targetBorder > 0f || !minEdge && offset - targetBorder < 0f)
            {
                _startedPosition.x += targetBorder;
                _offsetRelative.x = offset - targetBorder;
                _bounceTime.x += 0.000001f;
                if (OnBorderReached != null)
                {
                    OnBorderReached(this, minEdge ? Border.Left : Border.Right);
                }
            }
            else
            {
                _offsetAbsolute.x = offset;
            }
        }
    }

    public void JumpTo(Vector2 position, bool animate = true)
    {
        // Clamps to the drag limits: x between BorderRight and BorderLeft, y between BorderTop and
        // BorderBottom. z becomes 0.
        position = new Vector3(position.x.Clamp(BorderRight, BorderLeft), position.y.Clamp(BorderTop, BorderBottom));
        // Stopping tweens first keeps an earlier jump from continuing to move the content.
        _transform.StopAllTweens();
        if (animate)
        {
            _transform.RunTween(new EaseExponentialOut(new PositionTo(position, 1f)));
        }
        else
        {
            _transform.localPosition = position;
        }
    }
}
