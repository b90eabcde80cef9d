/*
 * Captures the first child RectTransform's scale and bottom-left corner when a default is
 * recorded, and on restore tweens the content back to both over half a second. While the tween
 * runs, a coroutine keeps pushing the content's x scale into the scroll, and a press cancels both.
 */
using System.Collections;
using System.Collections.Generic;
using Tween;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public class ScrollD2DefaultState : ScrollDefaultState
    {
        Vector3 _startContentDLPosition;
        Vector3 _startContentScale;
        private RectTransform _content;
        private Sequence _restoreTween;
        /// <summary>
        /// Resolved from the first child on first use, so the object needs a RectTransform child
        /// before any call.
        /// </summary>
        private RectTransform Content
        {
            get
            {
                if (_content == null)
                {
                    _content = transform.GetChild(0) as RectTransform;
                }
                return _content;
            }
        }

        public override void Shot()
        {
            base.Shot();
            _startContentScale = Content.localScale;
            // The pivot-scaled size is the offset from the corner to the pivot: a 1000x800 rect
            // with pivot (0.5, 0.5) at local (0, 0) gives a corner of (-500, -400).
            var sizeContent = Vector2.Scale(Content.rect.size, Content.pivot);
            _startContentDLPosition = Content.localPosition - (Vector3)sizeContent;
        }

        public override bool RestoreDefaultState()
        {
            if (!base.RestoreDefaultState())
            {
                return false;
            }
            var sizeContent = Vector2.Scale(Content.rect.size, Content.pivot);
            Vector3 currentContentDLPosition = Content.localPosition - (Vector3)sizeContent;
            Vector3 dist = _startContentDLPosition - currentContentDLPosition;
            // PositionBy moves by this offset from wherever the content is, and EndRestore runs
            // only after both the move and the scale have finished.
            _restoreTween = new Sequence(
                new Union(new EaseSinIn(new PositionBy(dist, 0.5f, Space.Self)),
                        new EaseSinIn(new ScaleTo(_startContentScale, 0.5f, Axes.XYZ))),
                new InvokeAction(EndRestore));
            Content.RunTween(_restoreTween);
            StartCoroutine(SimulateOnChangeScaleCoroutine(0.5f));
            return true;
        }

        public override void StopRestore()
        {
            base.StopRestore();
            // A press takes the content back from a running restore.
            if (_restoreTween != null)
            {
                Content.StopTween(_restoreTween);
                StopAllCoroutines();
            }
        }

        private System.Collections.IEnumerator SimulateOnChangeScaleCoroutine(float duration)
        {
            var scroll = BaseColoringRoot.Instance.ScrollRoot.Scroll;
            while (duration >= 0f)
            {
                // The loop runs until the remaining time drops below zero, so it covers the whole
                // tween length.
                duration -= Time.deltaTime;
                scroll.ForceSetScale(scroll.Content.localScale.x);
                yield return null;
            }
        }

        protected override bool IsEqualDefault()
        {
            // Only the x scale is compared, within 0.05: a start of 1.0 and a current 1.04 count
            // as default whatever the position.
            return Mathf.Abs(Content.localScale.x - _startContentScale.x) <= 0.05f;
        }
    }
}
