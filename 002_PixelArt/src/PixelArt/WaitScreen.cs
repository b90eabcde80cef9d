/*
 * Reference-counted wait screen: nested Show calls are counted and only the last matching Hide
 * removes it, so Show, Show, Hide keeps it up until a second Hide.
 */
using Hive;

namespace PixelArt
{
    [SceneName("Waiting")]
    public class WaitScreen : Hive.WaitScreen
    {
        private static int _showCount = 0;

        /// <summary>
        /// Wakes the screen renderer's camera when this screen is destroyed, if that renderer
        /// exists.
        /// </summary>
        private void OnDestroy()
        {
            if (ScreenRenderer.IsCreated)
            {
                ScreenRenderer.Instance.AwakeCamera();
            }
        }

        protected override void Start()
        {
            base.Start();

            Canvas.worldCamera = Game.Instance.DialogCamera;
        }

        public static new void Show()
        {
            if (_isActivate)
            {
                _showCount++;
                return;
            }

            _showCount = 1;
            _isActivate = true;
            WaitScreen.Show<WaitScreen, AnimationInTransition, AnimationOutTransition>();

        }

        private static bool _isActivate = false;

        /// <summary>
        /// Hide without an active screen does nothing, so the count cannot go below zero.
        /// </summary>
        public static new void Hide()
        {
            if (_isActivate)
            {
                _showCount--;
                if (_showCount <= 0)
                {
                    WaitScreen.Hide<WaitScreen>();
                    _isActivate = false;
                }
            }
            
        }
    }
}
