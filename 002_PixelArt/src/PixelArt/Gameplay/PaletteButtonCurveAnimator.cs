/*
 * Scales a palette button's view to 0.9 when it becomes selected and back to 1 when deselected,
 * over 0.1 seconds each way. Running tweens are stopped first, so quick toggles do not stack. View
 * defaults to this object's own transform when unset.
 */
using Tween;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.Gameplay
{
    [DisallowMultipleComponent]
    public class PaletteButtonCurveAnimator : MonoBehaviour
    {
        public SelectColorButton Button;

        public Transform View;

        private void Start()
        {
            if (View == null)
            {
                View = transform;
            }

            Button.OnChangeSelected += OnChangeSelected;
        }

        public void OnChangeSelected(bool selected)
        {
            View.StopAllTweens();

            if (selected)
            {
                View.RunTween(new EaseSinOut(new ScaleTo(0.9f, 0.1f)));
            }
            else
            {
                View.RunTween(new EaseSinIn(new ScaleTo(1f, 0.1f)));
            }
        }

        private void OnDestroy()
        {
            if (Button != null)
            {
                Button.OnChangeSelected -= OnChangeSelected;
            }
        }
    }
}
