/*
 * VerticalScroll builds a scrolling page at startup: it instantiates the page prefab under its own
 * transform, takes the PageScroll component from it, lets a subclass fill the scroll content, and
 * then hands over the canvas scaler. Start fixes this order, so subclasses get a ready Content
 * transform in InstanstiateContent.
 */
using LayoutControl;
using UnityEngine;
using UnityEngine.UI;

namespace PixArt.MainMenu
{
    public abstract class VerticalScroll : MonoBehaviour
    {
        public GameObject VerticalScrollPagePrefab;
        public CanvasScaler CanvasScaler; 

        protected PageScroll _scroll;

        private void Start()
        {
            InstanstiateScrollPage();
            InstanstiateContent(_scroll.Content);
            InitScroll();
        }

        private void InstanstiateScrollPage()
        {
            GameObject scrollPage = Instantiate(VerticalScrollPagePrefab, transform);
            // The prefab must carry a PageScroll component, or the later Content access throws.
            _scroll = scrollPage.GetComponent<PageScroll>();
        }

        /// <summary>
        /// Override point for subclasses; the base adds nothing, leaving the scroll empty.
        /// </summary>
        protected virtual void InstanstiateContent(Transform root)
        {

        }

        private void InitScroll()
        {
            _scroll.CanvasScaler = CanvasScaler;
        }
    }
}
