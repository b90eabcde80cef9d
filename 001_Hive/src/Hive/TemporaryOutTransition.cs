/*
 * Runs a two-stage transition polled every frame through Update. While the base transition is
 * Loading, it plays the out clip on _root and marks the main screen hidden. In the Animation stage
 * it then plays the in clip on the main screen, and finishes once that screen no longer reports
 * IsHided. Stages advance only on the IsHided flags of the two screens, which this class does not
 * clear itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hive
{
    public class TemporaryOutTransition : SceneTransition
    {
        private SceneScreen _mainScene;
        private string _clipInName;
        private string _clipOutName;
        /// <summary>
        /// Set when the out clip starts and cleared when the in clip starts, so each clip plays
        /// once although Update runs every frame.
        /// </summary>
        private bool _outClipPlaying = false;

        public TemporaryOutTransition(Scene scene, SceneScreen mainScene, string clipInName, string clipOutName = "AnimationOut", SceneLoadedHandler onCompleted = null, string sfx = null, bool disableTouch = true) : base(scene, onCompleted, sfx, disableTouch)
        {
            this._mainScene = mainScene;
            this._clipInName = clipInName;
            this._clipOutName = clipOutName;
        }

        public override void Update()
        {
            base.Update();

            switch (State)
            {
                case TransitionState.Loading:
                    if (this._root != null)
                    {
                        if (!this._outClipPlaying && !this._root.IsHided)
                        {
                            this._outClipPlaying = true;
                            // Without this, a visible main screen would skip the in clip and
                            // finish at once, because the Animation stage plays the clip only
                            // while the screen is hidden.
                            this._mainScene.IsHided = true;
                            this._root.Animator.Play(this._clipOutName);
                        }
                        if (this._root.IsHided)
                        {
                            State = TransitionState.Animation;
                        }
                    }
                    break;

                case TransitionState.Animation:
                    if (this._outClipPlaying && this._mainScene.IsHided)
                    {
                        this._outClipPlaying = false;
                        this._mainScene.Animator.Play(this._clipInName);
                    }
                    if (!this._mainScene.IsHided)
                    {
                        State = TransitionState.Finished;
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
