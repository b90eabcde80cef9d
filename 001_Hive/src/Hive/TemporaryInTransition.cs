/*
 * Opens a new scene over a main screen. The main screen plays its out clip while the new scene
 * loads, and the new root's in clip starts paused and resumes only after the main screen reports
 * IsHided. The transition finishes when the new root's IsHided turns false.
 */
namespace Hive
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

#pragma warning disable 0649

    public class TemporaryInTransition : SceneTransition
    {
        private SceneScreen _mainScene;
        private string _clipInName;
        private string _clipOutName;

        /// <summary>
        /// True from the start of the out clip until the main screen is seen hidden.
        /// </summary>
        private bool _outClipPlaying;

        public TemporaryInTransition(string name, SceneScreen mainScene, string clipOutName, string clipInName = "AnimationIn", object data = null, SceneLoadedHandler onCompleted = null, string sfx = null, bool disableTouch = true)
            : base (name, data, onCompleted, sfx, disableTouch)
        {
            this._mainScene = mainScene;
            this._clipInName = clipInName;
            this._clipOutName = clipOutName;
        }

        public override void Update ()
        {
            base.Update();

            switch (State)
            {
                case TransitionState.Loading:
                    // play clip out
                    if (!_outClipPlaying)
                    {
                        // Both Animators are used directly; unlike the other animation
                        // transitions, neither is looked up or checked for null.
                        _mainScene.Animator.Play(_clipOutName);
                        _outClipPlaying = true;
                    }

                    // next step, when new scene loaded
                    if (_root != null)
                    {
                        State = TransitionState.Animation;

                        // play clip in
                        _root.Animator.Play(_clipInName);
                        // then pause
                        _root.Animator.speed = 0;
                    }
                    break;
                case TransitionState.Animation:
                    // if our main scene is already switched
                    if (_outClipPlaying && _mainScene.IsHided)
                    {
                        _outClipPlaying = false;
                        // resume the clip
                        _root.Animator.speed = 1;

                        // Marking the new root hidden lets the end of the in clip show up as
                        // IsHided turning false, as in AnimationInTransition.
                        _root.IsHided = true;
                    }

                    // clip is stopped by playing animation
                    if(!_outClipPlaying && !_root.IsHided)
                    {
                        State = TransitionState.Finished;
                    }

                    break;
            }
        }
    }
}
