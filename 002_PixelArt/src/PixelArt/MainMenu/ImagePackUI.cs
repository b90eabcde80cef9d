/*
 * Adds an image panel for a coloring to a page's content.
 */
using UnityEngine;

namespace PixelArt.MainMenu
{
    public static class ImagePackUI
    {
        /// <summary>
        /// The prefab must carry an ImagePreviewUI, since Init is called on it right after it is
        /// made under root.
        /// </summary>
        public static Transform AddImagePanel(GameObject prefab, Transform root, Coloring item, bool setAsFirstSibling)
        {
            GameObject obj = Object.Instantiate(prefab, root);
            obj.GetComponent<ImagePreviewUI>().Init(item);
            // The sibling order decides where the panel sits in the page, either before or after
            // the panels already under root.
            if (setAsFirstSibling)
                obj.transform.SetAsFirstSibling();
            else
                obj.transform.SetAsLastSibling();
            return obj.transform;
        }
    }
}
