// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour (the base of the UI components, with
// its lifecycle hooks as protected virtuals) and the EventSystem component. No input is routed.
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        // Sent by the layout stand-in when it changes this object's rect size.
        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        internal void SendDimensionsChange()
        {
            OnRectTransformDimensionsChange();
        }
    }

    [DisallowMultipleComponent]
    public partial class EventSystem : UIBehaviour
    {
    }
}
