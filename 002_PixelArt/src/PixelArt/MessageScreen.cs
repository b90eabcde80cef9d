/*
 * Shows one message at a time on a shared screen, keeping the current message in static fields
 * that the screen reads when it starts. A Show call made while a message is up stores a closure
 * that will overwrite those fields later. Each button press closes the current message, runs its
 * callback, and loads the next waiting message into the same screen. The screen is hidden only
 * when _showCount falls to zero.
 */
using System;
using System.Collections.Generic;
using Hive;
using Hive.RectGraphics;

namespace PixelArt
{
    [SceneName("Message2")]
    public class MessageScreen : WaitScreen
    {
        private static bool _isActivate = false;
        /// <summary>
        /// Counts the messages that have been opened, including waiting ones, and not yet
        /// dismissed.
        /// </summary>
        private static int _showCount = 0;
        public TkSprite Icon;
        public TextLabel Text;
        public Button Button;

        private static string _message;
        private static MessageType _messageType;
        private static Action _callback;
        private static Queue<Action> _pending = new Queue<Action>();
        
        private void OnDestroy()
        {
            // Wakes the screen renderer's camera when this screen goes away, if the renderer
            // exists.
            if (ScreenRenderer.IsCreated)
            {
                ScreenRenderer.Instance.AwakeCamera();
            }
        }

        protected override void Start()
        {
            base.Start();
            Canvas.worldCamera = Game.Instance.DialogCamera;
            Icon.SetSprite(_messageType == MessageType.Info ? "Info" : "Error");
            Text.Text = _message;
            Button.OnPressed += (sender, args) =>
            {
                Hide();
                // This runs after Hide, so for the last message a callback that calls Show finds
                // _isActivate false and starts a fresh screen.
                _callback?.Invoke();
                _callback = null;
                // A message shown meanwhile takes the screen in its turn.
                if (_pending.Count > 0)
                {
                    _pending.Dequeue()();
                    Icon.SetSprite(_messageType == MessageType.Info ? "Info" : "Error");
                    Text.Text = _message;
                }
            };
        }

        public static void Show(string message, MessageType messageType, Action callback = null)
        {
            // Example: A is shown (count 1), then B arrives (count 2, one waiting). The first
            // press drops the count to 1, runs A's callback and loads B; the second press drops it
            // to 0 and hides the screen.
            if (_isActivate)
            {
                _showCount++;
                _pending.Enqueue(() =>
                {
                    _message = message;
                    _messageType = messageType;
                    _callback = callback;
                });
                return;
            }
            _showCount = 1;
            _isActivate = true;
            _message = message;
            _messageType = messageType;
            _callback = callback;
            Show<MessageScreen, AnimationInTransition, AnimationOutTransition>();
        }

        private static void Hide()
        {
            if (_isActivate)
            {
                _showCount--;
                if (_showCount <= 0)
                {
                    Hide<MessageScreen>();
                    _isActivate = false;
                }
            }
        }
    }
}
