/*
 * Drags a full-screen RectTransform with a translation-only TransformGesture, keeping its
 * localPosition inside Borders with an optional elastic overshoot. After release it keeps moving
 * by inertia and bounces back from the edges. Scrolled handles each gesture state: Began records
 * the start, and Changed moves the content, applies CheckBorders and stores the frame's delta in a
 * five-slot ring buffer. Ended averages the non-zero deltas into a per-frame velocity and starts
 * inertia. Update then applies that velocity while it decays; when an edge is crossed,
 * CorrectEdgeInertia rebases onto the border and starts a bounce, raising OnBorderReached. JumpTo
 * moves to a clamped position.
 */
using System;
using UnityEngine;
using TouchScript.Gestures.Base;
using Tween;
    

    [RequireComponent(typeof(RectTransform), typeof(TouchScript.Gestures.TransformGesture))]
    public class Scroll : MonoBehaviour
    {
        /// <summary>
        /// Bit flags with XY = X | Y; they are always tested with &amp;.
        /// </summary>
        public enum Axis : byte
        {
            X = 1,
            Y = 2,
            XY = 3
        }

        public Axis ActiveAxis = Axis.XY;

        
        [Tooltip("Inertia time after gesture release.")]
        public float InertiaTime = 0.5f;
        
        [Tooltip("Duration of edge bounce effect.")]
        public float BounceTime = 0.5f;

        /// <summary>
        /// Ratio of drag distance to visible overshoot: dragging ElasticZone * ElasticDrag past a
        /// border shows ElasticZone of overshoot.
        /// </summary>
        [SerializeField, Range(1f, 10f), Tooltip("The power of \"out of bound\" drag resistance.")]
        private float _elasticDrag = 3f;
        public float ElasticDrag
        {
            get
            {
                return _elasticDrag;
            }
            set
            {
                // Keeps values set from code in the same 1 to 10 range the inspector slider
                // enforces.
                _elasticDrag = value.Clamp(1f, 10f);
            }
        }

        /// <summary>
        /// Zero turns overshoot off: dragging stops exactly at the border, and inertia halts there
        /// with no bounce or OnBorderReached.
        /// </summary>
        [Tooltip("Visible \"out of bounds\" zone.")]
        public float ElasticZone;

        /// <summary>
        /// Allowed localPosition.x runs from -(width - ScreenSize.x)/2 - x to (width -
        /// ScreenSize.x)/2 - x, and likewise for y. Example: width 2000, x 0, screen width 1000
        /// gives -500 to 500.
        /// </summary>
        [Tooltip("Zone available for scrolling.")]
        public Rect Borders;

        private RectTransform _transform;

        private TouchScript.Gestures.TransformGesture _gesture;

        /// <summary>
        /// Content localPosition is always _startedPosition + _offsetAbsolute. Border corrections
        /// move _startedPosition so that their shift lasts across frames.
        /// </summary>
        private Vector2 _startedPosition;
        private Vector2 _offsetAbsolute;
        /// <summary>
        /// During inertia this is the per-frame velocity. Once an axis starts bouncing, it holds
        /// the overshoot that the bounce eases back to zero.
        /// </summary>
        private Vector2 _offsetRelative;
        private Vector2 _prevPoint;
        
        private bool _underInertia;
        private float _inertiaTime;
        /// <summary>
        /// Per axis, 0 means not bouncing and a non-zero value is the bounce time elapsed.
        /// CorrectEdgeInertia starts it with a tiny value so it reads as non-zero.
        /// </summary>
        private Vector2 _bounceTime;

        private Vector2 _startedPoint;
        private Vector2 _currentPoint;

        /// <summary>
        /// Last five drag deltas in local space, written round-robin by CacheOffset.
        /// </summary>
        private Vector2[] _lastOffsets;
        private int _lastOffsetIdx;

        public event BorderReachedHandler OnBorderReached;

        /// <summary>
        /// Because Awake stretches this rect over its parent with zero offsets, this is the
        /// parent's rect size.
        /// </summary>
        public Vector2 ScreenSize
        {
            get
            {
                return _transform.rect.size;
            }
        }

        protected virtual void Awake()
        {
            _gesture = GetComponent<TouchScript.Gestures.TransformGesture>();
            _gesture.Type = TouchScript.Gestures.Base.TransformGestureBase.TransformType.Translation;

            _transform = GetComponent<RectTransform>();
            // Stretches to the parent with a centred pivot, so the Borders formulas can treat
            // localPosition as the centre offset.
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
            if (!_underInertia)
            {
                return;
            }

            // Runs while inertia time remains or either axis is still inside its bounce; once all
            // have run out, the state resets.
            if (_inertiaTime <= InertiaTime ||
                (_bounceTime.y != 0f && _bounceTime.y <= BounceTime) ||
                (_bounceTime.x != 0f && _bounceTime.x <= BounceTime))
            {
                if ((ActiveAxis & Axis.Y) == Axis.Y)
                {
                    if (_bounceTime.y == 0)
                    {
                        // Applies one frame of velocity, then checks against the same limits as
                        // BorderBottom and BorderTop.
                        _offsetAbsolute.y += _offsetRelative.y;
                        //полностью вне границы экрана
                        if (_startedPosition.y + _offsetAbsolute.y > (Borders.height - ScreenSize.y) * 0.5f - Borders.y)
                        {
                            CorrectEdgeInertia(true, true);
                        }
                        else if (_startedPosition.y + _offsetAbsolute.y < (Borders.height - ScreenSize.y) * -0.5f - Borders.y)
                        {
                            CorrectEdgeInertia(true, false);
                        }

                        // The decay compounds: with InertiaTime 0.5, a frame at _inertiaTime 0.25
                        // halves the remaining velocity, so motion fades well before InertiaTime.
                        _offsetRelative.y = Mathf.Lerp(_offsetRelative.y, 0, _inertiaTime / InertiaTime);
                    }
                    //считаем только если мы уже возвращаемся на бордер
                    if (_bounceTime.y != 0)
                    {
                        _bounceTime.y += Time.smoothDeltaTime;
                        // Moves the offset from the overshoot back to 0, which is the rebased
                        // border. With overshoot 30 and BounceTime 0.5, it is 15 after 0.25.
                        _offsetAbsolute.y = Mathf.Lerp(_offsetRelative.y, 0, _bounceTime.y / BounceTime);
                    }
                }

                if ((ActiveAxis & Axis.X) == Axis.X)
                {
                    if (_bounceTime.x == 0)
                    {
                        _offsetAbsolute.x += _offsetRelative.x;

                        //полностью вне границы экрана
                        if (_startedPosition.x + _offsetAbsolute.x > (Borders.width - ScreenSize.x) * 0.5f - Borders.x)
                        {
                            CorrectEdgeInertia(false, true);
                        }
                        else if (_startedPosition.x + _offsetAbsolute.x < (Borders.width - ScreenSize.x) * -0.5f - Borders.x)
                        {
                            CorrectEdgeInertia(false, false);
                        }

                        _offsetRelative.x = Mathf.Lerp(_offsetRelative.x, 0, _inertiaTime / InertiaTime);
                    }
                    //считаем только если мы уже возвращаемся на бордер
                    if (_bounceTime.x != 0)
                    {
                        _bounceTime.x += Time.smoothDeltaTime;
                        _offsetAbsolute.x = Mathf.Lerp(_offsetRelative.x, 0, _bounceTime.x / BounceTime);
                    }
                }

                _transform.localPosition = _startedPosition + _offsetAbsolute;
                _inertiaTime += Time.smoothDeltaTime;
            }
            else
            {
                _underInertia = false;
                _inertiaTime = 0f;
                _bounceTime = Vector2.zero;
            }
        }

        private void Scrolled(object sender, TouchScript.Gestures.GestureStateChangeEventArgs e)
        {
            switch (_gesture.State)
            {
                case TouchScript.Gestures.Gesture.GestureState.Began:

                    _startedPosition = _transform.localPosition;
                    _startedPoint = _prevPoint = _currentPoint = GetCurrentPoint();


                    // GetCurrentPoint zeroes the same axis, so an axis that is not active never
                    // produces a delta.
                    if ((ActiveAxis & Axis.X) != Axis.X)
                    {
                        _startedPoint.x = 0;
                    }
                    else if ((ActiveAxis & Axis.Y) != Axis.Y)
                    {
                        _startedPoint.y = 0;
                    }

                    //stop inertia
                    _underInertia = false;
                    _bounceTime = Vector2.zero;

                    for (int i = 0; i < _lastOffsets.Length; i++)
                    {
                        _lastOffsets[i] = Vector2.zero;
                    }

                    _lastOffsetIdx = 0;

                    break;

                case TouchScript.Gestures.Gesture.GestureState.Changed:

                    _prevPoint = _currentPoint;
                    _currentPoint = GetCurrentPoint();
                    // This is the total displacement since Began, not a per-frame step.
                    // MultiplyVector turns the direction into local space and ignores translation.
                    _offsetAbsolute = this.transform.worldToLocalMatrix.MultiplyVector(_currentPoint - _startedPoint);
                    // Must run before the position is applied, because it may rewrite
                    // _startedPosition and _offsetAbsolute.
                    CheckBorders();
                    _transform.localPosition = _startedPosition + _offsetAbsolute;
                    CacheOffset();

                    break;

                case TouchScript.Gestures.Gesture.GestureState.Ended:

                    // _prevPoint and _currentPoint have not changed since the last Changed, so
                    // this stores the last delta again and weights it twice in the average.
                    CacheOffset();

                    _offsetRelative = Vector2.zero;
                    var count = 0;

                    // Averages over non-zero slots only. For example, deltas (4,0) and (6,0) with
                    // three empty slots give (5,0) per frame; if every slot is empty the velocity
                    // stays zero.
                    for (int i = 0; i < _lastOffsets.Length; i++)
                    {
                        _offsetRelative += _lastOffsets[i];

                        if (_lastOffsets[i] != Vector2.zero)
                        {
                            count++;
                        }
                    }

                    if (count > 0)
                    {
                        _offsetRelative /= count;
                    }

                    _startedPoint = Vector2.zero;
                    _inertiaTime = 0;
                    _underInertia = true;

                    break;

                // Cancel or failure leaves the content where it is, with no inertia.
                case TouchScript.Gestures.Gesture.GestureState.Cancelled:
                case TouchScript.Gestures.Gesture.GestureState.Failed:
                    break;
            }
        }

        private Vector2 GetCurrentPoint()
        {
            // Converts the gesture's screen point to world space through Game's WorldCamera.
            var point = (Vector2)Game.Instance.WorldCamera.ScreenToWorldPoint(_gesture.ScreenPosition);
            if ((ActiveAxis & Axis.X) != Axis.X)
            {
                point.x = 0;
            }
            else if ((ActiveAxis & Axis.Y) != Axis.Y)
            {
                point.y = 0;
            }

            return point;
        }

        private void CacheOffset()
        {
            // Wraps the index at five, overwriting the oldest delta.
            _lastOffsets[_lastOffsetIdx++] = this.transform.worldToLocalMatrix.MultiplyVector(_currentPoint - _prevPoint);
            if (_lastOffsetIdx >= _lastOffsets.Length)
            {
                _lastOffsetIdx = 0;
            }
        }

        /// <summary>
        /// BorderBottom and BorderLeft are the largest allowed positions on y and x; BorderTop and
        /// BorderRight are the smallest.
        /// </summary>
        private float BorderTop
        { 
            get
            {
                return (Borders.height - ScreenSize.y) * (-0.5f) - Borders.y;
            }
        }
        private float BorderBottom
        {
            get
            {
                return (Borders.height - ScreenSize.y) * 0.5f - Borders.y;
            }
        }
        private float BorderLeft
        {
            get
            {
                return (Borders.width - + ScreenSize.x) * 0.5f - Borders.x;
            }
        }
        private float BorderRight
        {
            get
            {
                return (Borders.width - ScreenSize.x) * (-0.5f) - Borders.x;
            }
        }

        private void CheckBorders()
        {
            // Each axis is corrected only when active, and against at most one of its two limits.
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

        /// <summary>
        /// Correction while dragging
        /// </summary>
        /// <param name="vertical"></param>
        /// <param name="minEdge"></param>
        private void CorrectEdgeManual(bool vertical, bool minEdge)
        {
            //граница, превышение которой координатами положения и смещения вызывает корректировку стартового положения
            var border = vertical ? 
                (Borders.height - ScreenSize.y) * (minEdge ? 0.5f : -0.5f) - Borders.y - _startedPosition.y : 
                (Borders.width - ScreenSize.x) * (minEdge ? 0.5f : -0.5f) - Borders.x - _startedPosition.x;
            
            // Here border is the limit expressed as an offset from _startedPosition, so offset -
            // border is how far the drag has gone past it. minEdge true means the upper limit.
            var offset = vertical ? _offsetAbsolute.y : _offsetAbsolute.x;

            var startPositionFix = 0f;
            var endOffsetFix = 0f;

            if (ElasticZone == 0)
            {
                // Moves the start so that the position sits exactly on the border. Since
                // _offsetAbsolute is recomputed from the gesture each Changed and _startedPosition
                // is not, dragging back moves the content at once.
                startPositionFix = border - offset;
            }
            else if ((minEdge && offset > border + ElasticZone * _elasticDrag) ||
                (!minEdge && offset < border - ElasticZone * _elasticDrag))
            {
                // Beyond the elastic range the position is pinned at border + ElasticZone.
                // Example: zone 20, drag 3, border 100, offset 200 gives a start fix of -40 and an
                // offset fix of -40, so the final offset is 120.
                startPositionFix = border - offset + ElasticZone * (minEdge ? _elasticDrag : -_elasticDrag);
                if (_elasticDrag > 1)
                {
                    endOffsetFix = ElasticZone * (_elasticDrag - 1) * (minEdge ? -1 : 1);
                }
            }
            else if (minEdge)
            {
                // Inside the range the start is left alone and the shown overshoot becomes
                // Help.LerpOut(0, ElasticZone, fraction). The fraction is the dragged overshoot
                // over ElasticZone * ElasticDrag; for example, 30 of 60 gives 0.5.
                endOffsetFix = border + Help.LerpOut(0, ElasticZone, (offset - border) / (ElasticZone * _elasticDrag)) - offset;
            }
            else
            {
                endOffsetFix = border - Help.LerpOut(0, ElasticZone, (border - offset) / (ElasticZone * _elasticDrag)) - offset;
            }

            if (vertical)
            {
                _startedPosition.y += startPositionFix;
                _offsetAbsolute.y += endOffsetFix;
            }
            else
            {
                _startedPosition.x += startPositionFix;
                _offsetAbsolute.x += endOffsetFix;
            }
        }

        /// <summary>
        /// Automatically correction on release
        /// </summary>
        /// <param name="vertical"></param>
        /// <param name="minEdge"></param>
        private void CorrectEdgeInertia(bool vertical, bool minEdge)
        {
            var border = vertical ? 
                (Borders.height - ScreenSize.y) * (minEdge ? 0.5f : -0.5f) - Borders.y - _startedPosition.y : 
                (Borders.width - ScreenSize.x) * (minEdge ? 0.5f : -0.5f) - Borders.x - _startedPosition.x;
            // Same border-relative limit as in CorrectEdgeManual.
            var offset = vertical ? _offsetAbsolute.y : _offsetAbsolute.x;

            // Caps the overshoot at ElasticZone, so inertia never carries the content further than
            // the visible elastic zone.
            if (offset - border > ElasticZone)
            {
                offset = border + ElasticZone;
            }
            else if (offset - border < -ElasticZone)
            {
                offset = border - ElasticZone;
            }
            
            if (vertical)
            {
                // A real overshoot rebases the start onto the border, stores the overshoot for
                // Update to ease back, and starts this axis's bounce timer. With ElasticZone 0 the
                // capped overshoot is 0, so the else branch just holds the content on the border.
                if (((minEdge && offset - border > 0) || (!minEdge && offset - border < 0)))
                {
                    _startedPosition.y += border;
                    _offsetRelative.y = offset - border;
                    _bounceTime.y += 0.000001f;

                    if (OnBorderReached != null)
                    {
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
                if (((minEdge && offset - border > 0) || (!minEdge && offset - border < 0)))
                {
                    _startedPosition.x += border;
                    _offsetRelative.x = offset - border;
                    _bounceTime.x += 0.000001f;
                    
                    if (OnBorderReached != null)
                    {
                        OnBorderReached(this, minEdge ? Border.Right : Border.Left);
                    }
                }
                else
                {
                    _offsetAbsolute.x = offset;
                }
            }
        }

        /// <summary>
        /// Clamps each coordinate into the allowed range and stops running tweens on the transform.
        /// It then either eases to the target or sets it at once.
        /// </summary>
        public void JumpTo(Vector2 position, bool animate = true)
        {
            position = new Vector3(position.x.Clamp(BorderRight, BorderLeft), position.y.Clamp(BorderTop, BorderBottom), 0);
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
