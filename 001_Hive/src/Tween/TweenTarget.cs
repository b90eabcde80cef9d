using Hive;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Adapts a GameObject into something TweenManager can animate: transform position, scale and
    /// rotation, colour and active state. Subclasses override Color for a specific renderer. Run
    /// and stop calls forward to TweenManager, and destroying the component removes its tweens
    /// there.
    /// </summary>
    public class TweenTarget : MonoBehaviourWrapper, ITarget
    {
        /// <summary>
        /// Returns the existing component of type T or adds one, so a GameObject holds at most one
        /// target per type. GetComponent also matches subclasses, so asking for TweenTarget can
        /// return a derived target.
        /// </summary>
        public static T GetInstance<T>(GameObject owner) where T : TweenTarget
        {
            var retVal = owner.GetComponent<T>();

            if (retVal == null)
            {
                retVal = owner.AddComponent<T>();
            }

            return retVal;
        }

        public virtual Vector3 Scale
        {
            get { return transform.localScale; }
            set { transform.localScale = value; }
        }

        public virtual Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public virtual Vector3 LocalPosition
        {
            get { return transform.localPosition; }
            set { transform.localPosition = value; }
        }

        /// <summary>
        /// Works in Euler angles. Reading returns Unity's normalised 0–360 values, so a -90 set on
        /// an axis reads back as 270.
        /// </summary>
        public virtual Vector3 Rotation
        {
            get { return transform.rotation.eulerAngles; }
            set { transform.rotation = Quaternion.Euler(value); }
        }

        public virtual Vector3 LocalRotation
        {
            get { return transform.localRotation.eulerAngles; }
            set { transform.localRotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// The base class has no colour source. It logs a warning and reports white so colour
        /// tweens keep running without an exception.
        /// </summary>
        public virtual Color Color
        {
            get
            {
                Debug.LogWarningFormat("Color is not supported by unspecified TweenTarget component on game object {0}",
                                       gameObject.name);
                return Color.white;
            }

            set
            {
                Debug.LogWarningFormat("Color is not supported by unspecified TweenTarget component on game object {0}",
                                       gameObject.name);
            }
        }

        /// <summary>
        /// Uses activeSelf, not activeInHierarchy. An object under an inactive parent still reads
        /// as visible.
        /// </summary>
        public virtual bool Visible
        {
            get { return transform.gameObject.activeSelf; }
            set { transform.gameObject.SetActive(value); }
        }

        public virtual void RunTween(BaseTween tween, TimeMode timeMode = TimeMode.Default)
        {
            TweenManager.Instance.AddTween(this, tween, timeMode);
        }

        public void StopTween(BaseTween tween)
        {
            TweenManager.Instance.RemoveTween(this, tween);
        }

        public void StopTween(int tag)
        {
            TweenManager.Instance.RemoveTween(this, tag);
        }

        public void StopAllTweens()
        {
            TweenManager.Instance.RemoveTarget(this);
        }

        /// <summary>
        /// Removing the target on destroy keeps TweenManager from updating a component that no
        /// longer exists.
        /// </summary>
        protected virtual void OnDestroy()
        {
            TweenManager.Instance.RemoveTarget(this);
        }
    }
}
