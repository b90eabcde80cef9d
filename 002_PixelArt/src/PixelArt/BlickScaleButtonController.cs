/*
 * Draws attention to a button at intervals. After StartDelay, and then every Delay seconds, a
 * shine sprite sweeps across the button while the button scales up on an easing curve. Update
 * counts the timer down only while the button is not held. Pressing cancels a running scale tween
 * and freezes the timer until release. Animate starts a new round only when neither the shine nor
 * the scale tween from the last round is still running.
 */
using Hive.RectGraphics;
using Tween;
using UnityEngine;

namespace PixelArt
{
    public class BlickScaleButtonController : MonoBehaviour
    {
        public Button Button;
        public RectGraphic Blick;
        public float StartDelay;
        public float Delay;
        public float BlickDuration;
        public float ScaleDuration;
        public AnimationCurve OpacityBlickEasing;
        public AnimationCurve ButtonScaleEasing;
        public float widthIdent;

        /// <summary>
        /// Set while the shine sweep runs, and cleared by the sweep's closing action.
        /// </summary>
        private bool _processBlick;
        /// <summary>
        /// Holds the running scale tween; its closing action sets it back to null, and so does
        /// StopScaleTween.
        /// </summary>
        private BaseTween _scaleTween;
        private float _timer;
	    private bool _pressed;

        private void Animate()
        {
            if (_processBlick || _scaleTween != null)
            {
                return;
            }

            _processBlick = true;
            // The sweep spans the object's width less widthIdent. For example, width 200 with
            // widthIdent 20 gives 180, so the shine jumps 90 left, moves 180 right, and the
            // closing action takes it 90 back to where it began.
            var width = GetComponent<RectTransform>().rect.width - widthIdent;
            var moveDelta = width * Vector3.right;
            Blick.transform.localPosition -= moveDelta/2;
            Blick.Color = Blick.Color.SetOpacity(0);

            Blick.gameObject.SetActive(true);
            Blick.RunTween(new Sequence(
                new Union(
                    new PositionBy(moveDelta, BlickDuration, Space.Self),
                    new EaseCurve(OpacityBlickEasing, new OpacityTo(1f, BlickDuration))
                ),
                new InvokeAction(() =>
                {
                    _processBlick = false;
                    Blick.gameObject.SetActive(false);
                    Blick.transform.localPosition -= moveDelta/2;
                })
            ));

	        // The scale is reset to one first, so each round grows from the same size to 1.1.
	        var t = Button.transform;
	        t.localScale = Vector3.one;
            _scaleTween = new Sequence(
                new EaseCurve(ButtonScaleEasing, new ScaleTo(1.1f, ScaleDuration)),
                new InvokeAction(() => _scaleTween = null)
            );
	        t.RunTween(_scaleTween);
        }

        private void StopScaleTween()
        {
            if (_scaleTween != null)
            {
	            Button.transform.StopTween(_scaleTween);
                _scaleTween = null;
            }
        }

        private void Start()
        {
            Blick.gameObject.SetActive(false);
            Button.OnPressEffect += ButtonOnPressEffect;
	        Button.OnReleaseEffect += ButtonOnReleaseEffect; 
            _timer = StartDelay;
        }

        private void OnDestroy()
        {
	        if (Button != null)
	        {
		        Button.OnPressEffect -= ButtonOnPressEffect;
		        Button.OnReleaseEffect -= ButtonOnReleaseEffect;
	        }
        }

        private void ButtonOnPressEffect(object sender, System.EventArgs e)
        {
			StopScaleTween();
			_pressed = true;
		}
		private void ButtonOnReleaseEffect(object sender, System.EventArgs e)
		{
			_pressed = false;
		}
		private void Update()
        {
			if (!_pressed)
			{
				if (_timer <= 0)
				{
					// The timer is reloaded before Animate is called, so a round skipped because
					// the last one is still running waits a full Delay.
					_timer = Delay;
					Animate();
				}
				else
				{
					_timer -= Time.deltaTime;
				}
			}
        }
    }
}
