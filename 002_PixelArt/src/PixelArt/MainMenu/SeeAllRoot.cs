/*
 * SeeAllRoot shows every gallery coloring in one page built each time the object is enabled and
 * destroyed when it is disabled, so each visit lists the current items.
 */
using UnityEngine;

namespace PixelArt.MainMenu
{
    public class SeeAllRoot : MonoBehaviour
    {
        private VerticalPage _page;

        private void OnEnable()
        {
            Coloring[] items = ListColoring.Get(ColoringFilter.Gallery);

            // Passing false for flipContent keeps the items in list order instead of inserting
            // each one first.
            _page = VerticalPage.Create(transform, "Prefabs/MainMenu/ImagePanel", items, false);
        }

        private void OnDisable()
        {
            if (_page != null)
                _page.gameObject.SafeDestroy();
        }
    }
}
