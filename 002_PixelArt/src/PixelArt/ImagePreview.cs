/*
 * The picture of a colouring in a menu panel (the ImagePreview3D prefab). Create places one for
 * an item under a parent; it starts loading once it starts, and subclasses build the picture and
 * say when it is loaded. ClearColoring wipes the item's progress when it has any; the panel then
 * rebuilds the view of the cleared colouring. A premium picture is locked for a player without
 * premium; its mark shows while it is.
 */
using UnityEngine;

namespace PixelArt
{
    public abstract class ImagePreview : MonoBehaviour
    {
        public GameObject PremiumMark;

        protected Coloring _item;
        protected bool _isLoaded;

        public bool IsLockByPremium
        {
            get { return _item.Type.IsPremium() && !GameData.Instance.PremiumAccount; }
        }

        public static ImagePreview Create(Coloring item, Transform parent)
        {
            var preview = Instantiate(Resources.Load<ImagePreview>(Prefabs.ImagePreview3D), parent);
            preview._item = item;
            return preview;
        }

        protected virtual void Start()
        {
            if (PremiumMark != null)
                PremiumMark.SetActive(IsLockByPremium);
            if (!_isLoaded)
                StartLoad();
        }

        protected abstract void StartLoad();

        /// <summary>Called by a subclass when its picture is up.</summary>
        protected virtual void EndLoad()
        {
        }

        protected virtual void Unload()
        {
        }

        public bool ClearColoring()
        {
            if (!_item.Progress.Exist)
                return false;
            _item.ClearProgress();
            return true;
        }

        public virtual void RebuildClearColoringView()
        {
        }
    }
}
