/*
 * Turns TouchScript press, release and tap gestures into button events. Awake adds the three
 * gesture components and makes sure a 2D collider exists. It then wires the press gesture to the
 * sound effect plus OnPressEffect, the release gesture to ReleaseEffect plus OnReleaseEffect, and
 * the tap gesture to Press. Press checks the optional PressRequirement and raises either OnPressed
 * or OnRequirementFail. Subclasses can override PressEffect and ReleaseEffect, or replace
 * arguments, which every event carries.
 */
using System;
using UnityEngine;
using TouchScript;
using TouchScript.Gestures;

    [AddComponentMenu("Hive/UI/Button")]
    [DisallowMultipleComponent]
    public class Button : MonoBehaviour
    {
        public event EventHandler OnPressEffect;
        public event EventHandler OnReleaseEffect;
        public event EventHandler OnPressed;
        public event EventHandler OnRequirementFail;

        public Collider2D Collider;

        public string PressedSfx;
        public bool DisableSfx;

        /// <summary>
        /// A null requirement counts as met.
        /// </summary>
        public Func<bool> PressRequirement;

        private PressGesture _pressGesture;
        private ReleaseGesture _releaseGesture;
        private TapGesture _tapGesture;

        /// <summary>
        /// Passed as the event args of all four events; protected so subclasses can send their own
        /// data.
        /// </summary>
        protected EventArgs arguments = EventArgs.Empty;

        protected virtual void Awake()
        {
            _pressGesture = gameObject.AddComponent<PressGesture>();
            _releaseGesture = gameObject.AddComponent<ReleaseGesture>();
            _tapGesture = gameObject.AddComponent<TapGesture>();

            // A collider is needed for the gestures to receive touches. An assigned one wins, then
            // one already on the object, and only then a new trigger box.
            if (Collider == null)
            {
                Collider = gameObject.GetComponent<Collider2D>();
                
                if (Collider == null)
                {
                    var boxCollider = gameObject.AddComponent<BoxCollider2D>();
                    // The new box is grown component-wise to at least Help.TouchAreaMinSize, so a
                    // small button still gets a usable touch area.
                    boxCollider.size = Vector3.Max(boxCollider.size, Help.TouchAreaMinSize);
                    boxCollider.isTrigger = true;
                    Collider = boxCollider;
                }
            }

            _pressGesture.Pressed += (sender, args) =>
            {
                PressEffect();
                if (OnPressEffect != null)
                {
                    OnPressEffect(this, arguments);
                }
            };

            _releaseGesture.Released += (sender, args) =>
            {
                ReleaseEffect();
                if (OnReleaseEffect != null)
                {
                    OnReleaseEffect(this, arguments);
                }
            };

            // OnPressed fires on a completed tap, not on touch-down; the press and release
            // gestures only drive feedback.
            _tapGesture.Tapped += (sender, args) =>
            {
                Press();
            };
        }

        /// <summary>
        /// A set PressedSfx takes precedence. Otherwise one clip is picked at random from
        /// Game.DefaultButtonSfxs, when that list exists and is non-empty. DisableSfx silences
        /// both.
        /// </summary>
        protected virtual void PressEffect()
        {
            if (!DisableSfx)
            {
                if (!string.IsNullOrEmpty(PressedSfx))
                {
                    SoundManager.Instance.PlaySfx(PressedSfx);
                }
                else
                {
                    if (Game.DefaultButtonSfxs != null && Game.DefaultButtonSfxs.Count > 0)
                    {
                        SoundManager.Instance.PlaySfx(Game.DefaultButtonSfxs[Help.Random.Next(Game.DefaultButtonSfxs.Count)]);
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook for subclasses; the release event still fires after it.
        /// </summary>
        protected virtual void ReleaseEffect()
        {

        }
       
        /// <summary>
        /// Passing false skips PressRequirement and always raises OnPressed, for example when
        /// pressing the button from code.
        /// </summary>
        public void Press(bool checkRequirements = true)
        {
            if (!checkRequirements || PressRequirement == null || PressRequirement())
            {
                if (OnPressed != null)
                {
                    OnPressed(this, arguments);
                }
            }
            else
            {
                if (OnRequirementFail != null)
                {
                    OnRequirementFail(this, arguments);
                }
            }
        }
    }
