/*
 * Plays a hide clip on a screen's root and finishes once the root reports IsHided true again.
 */
using System;
namespace Hive
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

#pragma warning disable 0649

    public class AnimationOutTransition : SceneTransition
    {
        protected string _clipName = "AnimationOut";

        public AnimationOutTransition(Scene scene, string clipName = "AnimationOut", SceneLoadedHandler onCompleted = null, string sfx = null, bool disableTouch = true)
            : base(scene, onCompleted, sfx, disableTouch)
        {
            _clipName = clipName;
        }

        public AnimationOutTransition()
        {
        }

        public override void Update ()
        {
            base.Update();

            switch (this.State)
            {
                // Waits for a root, then plays the clip, fetching the Animator from the root if it
                // is unset, and resets IsHided to false so the end can be detected. A missing
                // Animator ends the transition at once with an error. An empty clip name skips
                // playback but still enters Animation.
                case TransitionState.Loading:
                    if (this._root != null)
                    {
                        if (!String.IsNullOrEmpty(_clipName))
                        {
                            if (_root.Animator == null)
                            {
                                _root.Animator = _root.GetComponent<Animator>();
                            }
                            if (_root.Animator == null)
                            {
                                Debug.LogErrorFormat("Doalog ({0}): Animator not found, but required for transition!", this._root.name);
                                this.State = TransitionState.Finished;
                                break;
                            }
                            this._root.Animator.Play(_clipName);
                        }

                        this.State = TransitionState.Animation;

                        this._root.IsHided = false;
                    }
                    break;
                case TransitionState.Animation:
                    // Finishes only when IsHided turns true, and nothing in this class sets it
                    // true.
                    if (this._root.IsHided)
                    {
                        this.State = TransitionState.Finished;
                    }
                    break;
            }
        }
    }
}
