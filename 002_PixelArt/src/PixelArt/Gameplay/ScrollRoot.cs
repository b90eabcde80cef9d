/*
 * Routes touch gestures on the coloring view between scrolling and painting. A press starts a
 * PEN_DELAY timer; transform gesture events that arrive while it runs, with more than one touch,
 * or while the scroll reports Began go to the scroll, and the rest paint along the finger with the
 * pen. A tap paints once with the selected booster. When edge painting is enabled, a drag near a
 * screen edge sets a direction that Update uses to keep moving the scroll and painting each frame
 * until the drag ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PixelArt;
using PixelArt.D3;
using TouchScript.Gestures;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public class ScrollRoot : Singleton<ScrollRoot>
    {
        private IPen _pen;
        /// <summary>
        /// Fetched lazily from the same GameObject on first use.
        /// </summary>
        public IPen Pen
        {
            get
            {
                if (_pen == null)
                {
                    _pen = GetComponent<IPen>();
                }
                return _pen;
            }

        }

        public BaseColoringScroll Scroll;

        private TransformGesture _trmGesture;
        private PressGesture _pressGesture;
        private TapGesture _tapGesture;

        private bool _enableScrollInPaintProcess;
        public const float PEN_DELAY = 0.2f;
        private float _timer;
        private const float MOVE_LIMIT = 0.1f;

        /// <summary>
        /// Takes the scale range from the model and starts at the model's x scale, with edge
        /// auto-scrolling switched off.
        /// </summary>
        public void Init3D(VoxelModel model)
        {
            _enableScrollInPaintProcess = false;
            Vector2 scaleRange = model.MinMaxScale();
            Init(scaleRange, model.transform.localScale.x);
            StartCoroutine(InitDefaultState());
        }

        private void Init(Vector2 scaleRange, float startedScale)
        {
            Scroll.ScaleRange = scaleRange;
            BaseColoringRoot.Instance.Show(startedScale);

            Scroll.Init();

            StartCoroutine(InitDefaultState());
        }

        private IEnumerator InitDefaultState()
        {
            // Waits one second before recording the default state.
            yield return new WaitForSeconds(1);
            ScrollDefaultState.Instance.Shot();
        }

        protected override void Awake()
        {
            base.Awake();

            _trmGesture = GetComponent<TransformGesture>();
            // These subscriptions are removed in OnDestroy.
            _trmGesture.StateChanged += Scrolled;
            _pressGesture = GetComponent<PressGesture>();
            _pressGesture.Pressed += Pressed;

            _tapGesture = GetComponent<TapGesture>();
            _tapGesture.Tapped += Tapped;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _trmGesture.StateChanged -= Scrolled;
            _pressGesture.Pressed -= Pressed;
            _tapGesture.Tapped -= Tapped;
        }

        private void Tapped(object sender, EventArgs e)
        {
            if (!LockSinglePainting)
            {
                PaintIsUsed = true;
                Pen.Paint(Booster.Selected);
            }
        }

        private void Pressed(object sender, EventArgs e)
        {
            // For PEN_DELAY seconds after a press, drags are treated as scrolling.
            _timer = PEN_DELAY;
        }

        private void Update()
        {
            if (_timer > 0)
            {
                _timer -= Time.deltaTime;
            }

            // Keeps auto-scrolling and painting every frame while the finger rests in an edge
            // zone.
            if (_movePaintingDirection != Vector2.zero)
            {
                Scroll.SetMove(_movePaintingDirection * 2);
                MultiplePaint();
            }
        }

        private void Scrolled(object sender, GestureStateChangeEventArgs e)
        {

            // Once the scroll has begun it keeps receiving events until it ends, even after the
            // timer runs out.
            if (_trmGesture.NumTouches > 1 || Scroll.Began || _timer > 0)
            {
                Scroll.OnChange(e);
            }
            else if (!LockMultiplePainting && e.State == Gesture.GestureState.Changed)
            {
                MultiplePaint();
                MoveContentIfScreenBorderPainting();
            }
            else if (!LockMultiplePainting && e.State == Gesture.GestureState.Ended)
            {
                if (PaintEffect.IsCreated)
                    PaintEffect.Instance.GetRingBack();
                // Stops edge auto-scrolling when the painting drag is released.
                _movePaintingDirection = Vector2.zero;
            }
        }

        private void MultiplePaint()
        {

            // Paints with no booster, then moves the paint effect's ring to the finger's world
            // position when that effect exists.
            MultiplePaintIsUsed = true;
            Pen.Paint(null);
            Camera cam = Game.Instance.WorldCamera;
            if (PaintEffect.IsCreated)
            {
                Vector3 ringPosition = cam.ScreenToWorldPoint(_trmGesture.ScreenPosition);
                PaintEffect.Instance.PlaceRing(ringPosition);
            }
        }

        public float MinScale = 1.1f;
        public float MaxScale = 5f;

        private RectTransform _parent;

        protected RectTransform Parent
        {
            get
            {
                if (_parent == null)
                {
                    _parent = transform.parent as RectTransform;
                }
                return _parent;
            }
        }

        public bool PaintIsUsed;
        public bool MultiplePaintIsUsed;

        public void MoveContentIfScreenBorderPainting()
        {
            if (!_enableScrollInPaintProcess)
                return;

            // Aspect scales the y zones: for a 1080 by 1920 parent the lower zone is below 0.25625
            // (0.05625 plus 0.2) and the upper one above 0.94375.
            Vector2 parentSize = Parent.rect.size;
            float aspect = parentSize.x / parentSize.y;
            // Cleared first, so a finger outside every zone stops auto-scrolling.
            _movePaintingDirection = Vector2.zero;
            Vector2 normPos = _trmGesture.NormalizedScreenPosition;
            if (normPos.x < MOVE_LIMIT)
            {
                // Near the left edge the direction is +1, near the right edge -1.
                _movePaintingDirection.x = 1f;
            }
            else if (normPos.x > 1f - MOVE_LIMIT)
            {
                _movePaintingDirection.x = -1f;
            }

            if (normPos.y < MOVE_LIMIT * aspect + PEN_DELAY)
            {
                _movePaintingDirection.y = 1f;
            }
            else if (normPos.y > 1f - MOVE_LIMIT * aspect)
            {
                _movePaintingDirection.y = -1f;
            }
        }

        private Vector2 _movePaintingDirection = Vector2.zero;

        public bool LockSinglePainting { get; set; }

        public bool LockMultiplePainting { get; set; }

    }
}
