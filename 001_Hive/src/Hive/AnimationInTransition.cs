/*
 * Plays a show clip on a newly loaded screen's root and finishes once the root's IsHided flag
 * turns false.
 */
using System;

namespace Hive
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    
    public class AnimationInTransition : SceneTransition
    {
        protected string _clipName = "AnimationIn";
        public AnimationInTransition(string name, object data = null, string clipName = "AnimationIn", SceneLoadedHandler onCompleted = null, string sfx = null, bool disableTouch = true)
            : base(name, data, onCompleted, sfx, disableTouch)
        {
            _clipName = clipName;
        }

        public AnimationInTransition()
        {
        }

        public override void Update ()
        {
			
            base.Update();

			switch(this.State) 
			{
                case TransitionState.Loading:
                    // IsHided is set to true before the clip starts, so its later change to false
                    // marks the end. A missing Animator finishes the transition at once with an
                    // error. An empty clip name skips playback but still waits in Animation.
                    if (this._root != null)
                    {
                        this.State = TransitionState.Animation;

                        this._root.IsHided = true;

                        if (!String.IsNullOrEmpty(_clipName))
                        {
                            if (_root.Animator == null)
                            {
                                _root.Animator = _root.GetComponent<Animator>();
                            }
                            if (_root.Animator == null)
                            {
                                Debug.LogErrorFormat("Scene ({0}): Animator not found, but required for transition!", this._root.name);
                                this.State = TransitionState.Finished;
                                break;
                            }
                            this._root.Animator.Play(_clipName);
                        }
                    }
                    break;
                case TransitionState.Animation:
                    // Nothing in this class clears IsHided, so the transition stays in Animation
                    // until something else does.
                    if (!this._root.IsHided)
                    {
                        this.State = TransitionState.Finished;
                    }
                    break;
            }
        }
    }
}
