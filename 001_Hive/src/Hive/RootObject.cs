/*
 * Base component for the root canvas of each screen scene, holding the Canvas, CanvasScaler and
 * Animator that the transitions drive. IsHided is the flag the animation transitions poll to
 * decide a clip has ended. OnLoaded receives a transition's data after its scene loads, and
 * OnBackButtonPressed is the hook the scene manager calls on the back key.
 */
namespace Hive
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

#pragma warning disable 0649

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(Canvas))]
    [RequireComponent(typeof(CanvasScaler))]
    [DisallowMultipleComponent]
    public abstract class RootObject : MonoBehaviour
    {
        [Tooltip("Disable animator for scene's lifetime.")]
        public bool DisableAnimator = true;
        
        public Canvas Canvas;
        public CanvasScaler CanvasScaler;
        public Animator Animator;

        [HideInInspector]
        public bool IsHided;
        
        protected virtual void Start()
        {
           
        }

        /// <summary>
        /// Runs when the component is added or reset in the editor. It sets up a camera-space
        /// canvas scaled from a 1080×1920 portrait reference, expanding to fit, at one reference
        /// pixel per unit.
        /// </summary>
        protected virtual void Reset()
        {
            if (Canvas == null)
            {
                Canvas = this.GetComponent<Canvas>();
            }
            Canvas.renderMode = RenderMode.ScreenSpaceCamera;
          
            CanvasScaler = this.GetComponent<CanvasScaler>();
            CanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            CanvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            CanvasScaler.referencePixelsPerUnit = 1;
            CanvasScaler.referenceResolution = new Vector2(1080f, 1920f);
        }


        public virtual void OnLoaded(object data)
        {
        }


        public event RootLoadedHandler OnDataLoaded;
        
        /// <summary>
        /// Used by some transitions.
        /// </summary>
        internal void TryRiseOnDataLoaded()
        {
            if (OnDataLoaded != null)
            {
                OnDataLoaded(this);
            }
        }


        private void SetHidedTrue()
        {
            IsHided = true;
        }
        
        private void SetHidedFalse()
        {
            IsHided = false;
        }

        public virtual void OnBackButtonPressed()
        {

        }

        /// <summary>
        /// Sets a one-shot flag that makes the scene manager's back-key handling pass the same
        /// press on to the screen below this one in history.
        /// </summary>
        protected void ExitFromTheNextScene()
        {
            SceneManager.Instance.InvokeBackActionThrough = true;
        }
    }
}
