/*
 * A main menu page of images: when shown it lists the images of its filter into a vertical page,
 * slides the page in and scrolls back to the image last played from this page.
 */
using System.Linq;

namespace PixelArt.MainMenu
{
    public class ColoringPageRoot : VerticalPageRoot
    {
        public ColoringFilter Filter = ColoringFilter.Gallery;

        private void OnEnable()
        {
            Coloring[] items = ListColoring.Get(Filter);
            _page = VerticalPage.Create(transform, Prefabs.ImagePanel, items, FlipContent);
            // A flipped page shows the list from its end.
            MoveToSelectedIfNeed(gameObject.name, FlipContent ? items.Reverse().ToArray() : items);
            SetShowed(true);
        }

        private void OnDisable()
        {
            if (_page != null)
                _page.gameObject.SafeDestroy();
            _page = null;
            _showed = false;
        }
    }
}
