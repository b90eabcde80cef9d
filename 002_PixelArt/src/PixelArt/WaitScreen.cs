using Hive;

namespace PixelArt
{
    [SceneName("Waiting")]
    public class WaitScreen : Hive.WaitScreen
    {
        private static int queue = 0;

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
                queue++;
                return;
            }

            queue = 1;
            _isActivate = true;
            WaitScreen.Show<WaitScreen, AnimationInTransition, AnimationOutTransition>();

        }

        private static bool _isActivate = false;

        public static new void Hide()
        {
            if (_isActivate)
            {
                queue--;
                if (queue <= 0)
                {
                    WaitScreen.Hide<WaitScreen>();
                    _isActivate = false;
                }
            }
            
        }
    }
}
