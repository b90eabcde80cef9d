/*
 * Pans and pinch-zooms a full-stretch UI rect from TransformGesture states passed into OnChange,
 * keeping its local position within limits derived from Borders scaled by the current zoom and
 * from ScreenSize. A single-finger drag sets the position to the start position plus the
 * world-space finger offset, and CheckBorders with CorrectEdgeManual add elastic resistance past
 * an edge. Multi-touch changes the scale around the fingers instead. On release the last drag step
 * becomes a per-frame velocity that Update keeps applying and decaying; crossing an edge during
 * that inertia starts a per-axis bounce back to the edge and raises OnBorderReached. A new Began
 * stops any running inertia or bounce.
 */
using TouchScript.Gestures;
using UnityEngine;

namespace PixelArt.Gameplay
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(TransformGesture))]
    public class Scroll : MonoBehaviour
    {
        /// <summary>
        /// With zero, drags and inertia stop exactly on the edge with no overshoot or bounce.
        /// </summary>
        [Tooltip("Visible \"out of bounds\" zone.")]
        public float ElasticZone;

        /// <summary>
        /// Bit flags: XY holds both bits, so each axis test masks one bit and compares it with that
        /// bit.
        /// </summary>
        public enum Axis : byte
        {
            X = 1 << 0,
            Y = 1 << 1,
            XY = X | Y
        }

        public Axis ActiveAxis = Axis.XY;

        [Tooltip("Inertia time after gesture release.")]
        public float InertiaTime = 0.5f;

        [Tooltip("Duration of edge bounce effect.")]
        public float BounceTime = 0.5f;

        /// <summary>
        /// Size of the visible area; each limit is half the difference between the scaled Borders
        /// size and this size.
        /// </summary>
        public Vector2 ScreenSize;

        [SerializeField, Range(1, 10)]
        [Tooltip("The power of \"out of bound\" drag resistance.")]
        private float _elasticDrag = 3;

        public float ElasticDrag
        {
            get { return _elasticDrag; }
            // Keeps the inspector's 1 to 10 range; the elastic zone is spread over ElasticZone
            // times this much finger travel.
            set { _elasticDrag = value.Clamp(1, 10); }
        }

        /// <summary>
        /// Its size is multiplied by the current scale whenever limits are computed, while its
        /// position shifts every limit without scaling.
        /// </summary>
        [Tooltip("Zone available for scrolling.")]
        public Rect Borders;

        private RectTransform _transform;
        private TransformGesture _gesture;
        /// <summary>
        /// Local position at gesture start; edge corrections and zooming rebase it so later offsets
        /// stay continuous.
        /// </summary>
        private Vector2 _startedPosition;
        /// <summary>
        /// Displacement from _startedPosition; Update and drags set the drawn position to their
        /// sum.
        /// </summary>
        private Vector2 _offsetAbsolute;
        /// <summary>
        /// Per-frame step during inertia, seeded from the last drag step; once a bounce starts on
        /// an axis it holds that axis's overshoot instead.
        /// </summary>
        private Vector2 _offsetRelative;
        /// <summary>
        /// Previous world-space finger point; its difference from _currentPoint at release becomes
        /// the inertia velocity.
        /// </summary>
        private Vector2 _prevPoint;

        private bool _underInertia;
        private float _inertiaTime;
        /// <summary>
        /// Elapsed bounce time per axis; zero means no bounce has started, so starting one adds a
        /// tiny amount to make it non-zero.
        /// </summary>
        private Vector2 _bounceTime;

        private Vector2 _startedPoint;
        private Vector2 _currentPoint;

        private float _scale = 1;
        public Vector2 ScaleRange = new Vector2(1, 5);

        public event BorderReachedHandler OnBorderReached;

        /// <summary>
        /// Caches components and stretches the rect over its parent with a centred pivot, so local
        /// position zero is the centred placement the limits are measured from.
        /// </summary>
        protected virtual void Awake()
        {
            _gesture = GetComponent<TransformGesture>();
            _transform = GetComponent<RectTransform>();

            _transform.anchorMin = new Vector2(0, 0);
            _transform.anchorMax = new Vector2(1, 1);
            _transform.pivot = new Vector2(0.5f, 0.5f);
            _transform.offsetMin = new Vector2(0, 0);
            _transform.offsetMax = new Vector2(0, 0);
        }

        protected virtual void Update()
        {
            if (!_underInertia)
                return;

            // Inertia ends only after InertiaTime has passed and each axis either never bounced or
            // has finished; a running bounce keeps Update going past InertiaTime.
            if (_inertiaTime > InertiaTime)
            {
                if (_bounceTime.y == 0 || _bounceTime.y > BounceTime)
                    if (_bounceTime.x == 0 || _bounceTime.x > BounceTime)
                    {
                        _underInertia = false;
                        _inertiaTime = 0f;
                        _bounceTime = Vector2.zero;
                        return;
                    }
            }

            // Same limits as the Border properties: for height 3000, ScreenSize.y 1000, scale 1
            // and Borders.y 0 the y range is -1000 to 1000.
            Rect rect = new Rect(Borders.position, Borders.size * _scale);

            if ((ActiveAxis & Axis.Y) == Axis.Y)
            {
                if (_bounceTime.y == 0)
                {
                    _offsetAbsolute.y += _offsetRelative.y;
                    if (_startedPosition.y + _offsetAbsolute.y > (rect.height - ScreenSize.y) / 2 - Borders.y)
                        CorrectEdgeInertia(true, true);
                    else if (_startedPosition.y + _offsetAbsolute.y < (rect.height - ScreenSize.y) / -2 - Borders.y)
                        CorrectEdgeInertia(true, false);
                    
                    // The lerp fraction grows with elapsed time, so decay speeds up and the step
                    // reaches zero once InertiaTime has passed; with InertiaTime 0.5, at 0.25 s a
                    // frame halves the step.
                    _offsetRelative.y = Mathf.Lerp(_offsetRelative.y, 0, _inertiaTime / InertiaTime);
                }

                // Not an else: when CorrectEdgeInertia has just started a bounce, it is applied in
                // the same frame.
                if (_bounceTime.y != 0)
                {
                    // Eases the overshoot back to zero over BounceTime; _startedPosition already
                    // sits on the edge, so the axis settles exactly on the limit.
                    _offsetAbsolute.y = Mathf.Lerp(_offsetRelative.y, 0, _bounceTime.y / BounceTime);
                    _bounceTime.y += Time.smoothDeltaTime;
                }
            }

            if ((ActiveAxis & Axis.X) == Axis.X)
            {
                if (_bounceTime.x == 0)
                {
                    _offsetAbsolute.x += _offsetRelative.x;
                    if (_startedPosition.x + _offsetAbsolute.x > (rect.width - ScreenSize.x) / 2 - rect.x)
                        CorrectEdgeInertia(false, true);
                    else if (_startedPosition.x + _offsetAbsolute.x < (rect.width - ScreenSize.x) / -2 - rect.x)
                        CorrectEdgeInertia(false, false);

                    _offsetRelative.x = Mathf.Lerp(_offsetRelative.x, 0, _inertiaTime / InertiaTime);
                }

                if (_bounceTime.x != 0)
                {
                    _offsetAbsolute.x = Mathf.Lerp(_offsetRelative.x, 0, _bounceTime.x / BounceTime);
                    _bounceTime.x += Time.smoothDeltaTime;
                }
            }

            _transform.localPosition = _startedPosition + _offsetAbsolute;

            _inertiaTime += Time.smoothDeltaTime;
        }

        private bool _began;

        public bool Began
        {
            get { return _began; }
        }

        /// <summary>
        /// Reads the state from the cached gesture rather than from e, which is only passed on to
        /// UpdateScale.
        /// </summary>
        public void OnChange(GestureStateChangeEventArgs e)
        {
            Gesture.GestureState state = _gesture.State;
            switch (state)
            {
                case Gesture.GestureState.Began:
                    _began = true;
                    _startedPoint =
                        (Vector2) Game.Instance.WorldCamera.ScreenToWorldPoint(_gesture.ScreenPosition);
                    // A new touch captures the current position and cancels any inertia or bounce.
                    _startedPosition = _transform.localPosition;
                    // Zeroing the locked axis of both points keeps its offset at zero; with XY
                    // neither test matches.
                    if ((ActiveAxis & Axis.X) != Axis.X)
                        _startedPoint.x = 0;
                    else if ((ActiveAxis & Axis.Y) != Axis.Y)
                        _startedPoint.y = 0;
                    _prevPoint = _currentPoint = _startedPoint;
                    _offsetAbsolute = Vector2.zero;
                    _underInertia = false;
                    _bounceTime = Vector2.zero;
                    break;
                case Gesture.GestureState.Changed:
                    // With two or more touches only zoom runs; the drag points keep their last
                    // single-finger values.
                    if (_gesture.NumTouches > 1)
                    {
                        UpdateScale(e);
                    }
                    else
                    {
                        _prevPoint = _currentPoint;
                        _currentPoint =
                            (Vector2) Game.Instance.WorldCamera.ScreenToWorldPoint(_gesture.ScreenPosition);
                        if ((ActiveAxis & Axis.X) != Axis.X)
                            _currentPoint.x = 0;
                        else if ((ActiveAxis & Axis.Y) != Axis.Y)
                            _currentPoint.y = 0;
                       
                        // The offset is measured from the start point, not accumulated, so edge
                        // corrections must go through _startedPosition to persist.
                        _offsetAbsolute = _currentPoint - _startedPoint;
                        CheckBorders();
                        _transform.localPosition = _startedPosition + _offsetAbsolute;
                    }
                    break;
                case Gesture.GestureState.Ended:
                    _began = false;
                    // The last step between two Changed events becomes the per-frame velocity that
                    // Update adds.
                    _offsetRelative = _currentPoint - _prevPoint;
                    _startedPoint = Vector2.zero;
                    _inertiaTime = 0f;
                    _underInertia = true;
                    break;

                // Failed and Cancelled only clear the flag; no inertia is started.
                case Gesture.GestureState.Failed:
                    _began = false;
                    break;
                case Gesture.GestureState.Cancelled:
                    _began = false;
                    break;
            }
        }

        public float Scale
        {
            get { return _scale; }
        }

        public delegate void OnScaleChanged(float value);

        public event OnScaleChanged ScaleChanged;

        private void SetScale(float value)
        {
            _transform.localScale = new Vector3(value, value, _transform.localScale.z);
            _scale = value;
            if (ScaleChanged != null)
                ScaleChanged(_scale);
        }

        private void UpdateScale(GestureStateChangeEventArgs e)
        {
            if (_gesture.State == Gesture.GestureState.Changed)
            {
                Vector2 anchorPoint = AnchorPoint();
                // When already at a ScaleRange limit the clamped value equals _scale and nothing
                // moves.
                float scale = Mathf.Clamp(_scale * _gesture.DeltaScale, ScaleRange.x, ScaleRange.y);
                if (scale != _scale)
                {
                    // Keeps the local point under the fingers in place: anchor (100, 0) going from
                    // scale 1 to 2 gives offset (-100, 0). It is added to _startedPosition too, so
                    // a later drag continues from the zoomed placement.
                    Vector2 scaleOffset = anchorPoint * _scale - anchorPoint * scale;
                    _transform.localPosition += (Vector3) scaleOffset;
                    _startedPosition += scaleOffset;
                    SetScale(scale);
                }
            }
        }

        private Vector2 AnchorPoint()
        {
            Vector2 result;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(_transform, _gesture.ScreenPosition,
                Game.Instance.WorldCamera, out result))
            {
                Debug.LogError("Out of bounds");
                // On failure, scaling pivots around the local origin, which is the rect's centre.
                return Vector2.zero;
            }
            return result;
        }

        /// <summary>
        /// Lower y limit; with height 3000, ScreenSize.y 1000, Borders.y 0 and scale 2 it is -2500
        /// and BorderBottom is 2500.
        /// </summary>
        private float BorderTop
        {
            get
            {
                Rect rect = new Rect(Borders.position, Borders.size * _scale);
                return (rect.height - ScreenSize.y) / -2 - rect.y;
            }
        }

        private float BorderBottom
        {
            get
            {
                Rect rect = new Rect(Borders.position, Borders.size * _scale);
                return (rect.height - ScreenSize.y) / 2 - rect.y;
            }
        }

        /// <summary>
        /// Upper x limit; BorderRight is the lower one, matching the clamp order in JumpTo.
        /// </summary>
        private float BorderLeft
        {
            get
            {
                Rect rect = new Rect(Borders.position, Borders.size * _scale);
                return (rect.width - ScreenSize.x) / 2 - rect.x;
            }
        }

        private float BorderRight
        {
            get
            {
                Rect rect = new Rect(Borders.position, Borders.size * _scale);
                return (rect.width - ScreenSize.x) / -2 - rect.x;
            }
        }

        /// <summary>
        /// Runs during single-finger drags; each active axis is tested against at most one edge per
        /// call.
        /// </summary>
        private void CheckBorders()
        {
            if ((ActiveAxis & Axis.Y) == Axis.Y)
            {
                if (_startedPosition.y + _offsetAbsolute.y > BorderBottom)
                    CorrectEdgeManual(true, true);
                else if (_startedPosition.y + _offsetAbsolute.y < BorderTop)
                    CorrectEdgeManual(true, false);
            }

            if ((ActiveAxis & Axis.X) == Axis.X)
            {
                if (_startedPosition.x + _offsetAbsolute.x > BorderLeft)
                    CorrectEdgeManual(false, true);
                else if (_startedPosition.x + _offsetAbsolute.x < BorderRight)
                    CorrectEdgeManual(false, false);
            }
        }

        /// <summary>
        /// minEdge true selects the greater limit, BorderBottom or BorderLeft.
        /// </summary>
        private void CorrectEdgeManual(bool vertical, bool minEdge)
        {
            Rect rect = new Rect(Borders.position, Borders.size * _scale);
            // zero is the offset at which start plus offset lies exactly on the chosen edge.
            float zero = vertical
                ? (rect.height - ScreenSize.y) * (minEdge ? 0.5f : -0.5f) - rect.y - _startedPosition.y
                : (rect.width - ScreenSize.x) * (minEdge ? 0.5f : -0.5f) - rect.x - _startedPosition.x;
            float target = vertical ? _offsetAbsolute.y : _offsetAbsolute.x;
            float changePos = 0;
            float changeOffset = 0;

            // With no elastic zone the start is rebased so the position sits on the edge and
            // reversing the finger moves away at once.
            if (ElasticZone == 0)
            {
                changePos = zero - target;
            }
            else if (minEdge && target > zero + (ElasticZone * _elasticDrag) ||
                     !minEdge && target < zero - (ElasticZone * _elasticDrag))
            {
                // Past ElasticZone times drag the start is rebased so the overshoot holds at
                // ElasticZone: zone 50 and drag 3 show 50 units out once the finger is 150 past
                // the edge. changeOffset fixes only this frame's offset, which the next Changed
                // recomputes.
                changePos = (zero - target) + ElasticZone * (minEdge ? _elasticDrag : -_elasticDrag);
                if (_elasticDrag > 1f)
                    changeOffset = ElasticZone * (_elasticDrag - 1) * (minEdge ? -1 : 1);
            }
            else if (minEdge)
            {
                // Inside the drag zone, maps the fraction travelled onto 0 to ElasticZone through
                // Help.LerpOut; zone 50, drag 3 and a finger 75 past the edge pass 0.5.
                changeOffset = zero + Help.LerpOut(0, ElasticZone, (target - zero) / (ElasticZone * _elasticDrag)) -
                               target;
            }
            else
            {
                changeOffset = zero - Help.LerpOut(0, ElasticZone, (zero - target) / (ElasticZone * _elasticDrag)) -
                               target;
            }

            if (vertical)
            {
                _startedPosition.y += changePos;
                _offsetAbsolute.y += changeOffset;
            }
            else
            {
                _startedPosition.x += changePos;
                _offsetAbsolute.x += changeOffset;
            }
        }

        /// <summary>
        /// Called from Update when inertia crosses an edge; minEdge means the same as in
        /// CorrectEdgeManual.
        /// </summary>
        private void CorrectEdgeInertia(bool vertical, bool minEdge)
        {
            Rect rect = new Rect(Borders.position, Borders.size * _scale);

            float zero = vertical
                ? (rect.height - ScreenSize.y) * (minEdge ? 0.5f : -0.5f) - rect.y - _startedPosition.y
                : (rect.width - ScreenSize.x) * (minEdge ? 0.5f : -0.5f) - rect.x - _startedPosition.x;
            float target = vertical ? _offsetAbsolute.y : _offsetAbsolute.x;

            // Clamps the overshoot to ElasticZone on either side.
            if (target - zero > ElasticZone)
                target = zero + ElasticZone;
            else if (target - zero < -ElasticZone)
                target = zero - ElasticZone;

            if (vertical)
            {
                // With ElasticZone zero the clamp makes target equal zero, so the else branch pins
                // the axis to the edge with no bounce or event.
                if (minEdge && target - zero > 0 || !minEdge && target - zero < 0)
                {
                    // Moves the start onto the edge and keeps the overshoot as the bounce
                    // amplitude that Update eases to zero.
                    _startedPosition.y += zero;
                    _offsetRelative.y = target - zero;
                    // Makes _bounceTime non-zero, which switches Update from inertia to bounce on
                    // this axis.
                    _bounceTime.y += 0.000001f;
                    // The greater edge reports Top for y and Left for x.
                    if (OnBorderReached != null)
                        OnBorderReached(this, minEdge ? Border.Top : Border.Bottom);
                }
                else
                {
                    _offsetAbsolute.y = target;
                }
            }
            else
            {
                if (minEdge && target - zero > 0 || !minEdge && target - zero < 0)
                {
                    _startedPosition.x += zero;
                    _offsetRelative.x = target - zero;
                    _bounceTime.x += 0.000001f;
                    if (OnBorderReached != null)
                        OnBorderReached(this, minEdge ? Border.Left : Border.Right);
                }
                else
                {
                    _offsetAbsolute.x = target;
                }
            }
        }

        public void JumpTo(Vector2 position)
        {
            // Sets the position directly within the current limits and touches no other field, so
            // running inertia overwrites it on the next Update.
            _transform.localPosition = new Vector3(position.x.Clamp(BorderRight, BorderLeft),
                position.y.Clamp(BorderTop, BorderBottom), 0);
        }
    }
}
