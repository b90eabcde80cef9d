/*
 * Builds a paged palette bar with one row per page from the map's palette. Start fits as many
 * buttons per row as MinPalleteButtonSize allows, stretches them to fill the width, splits the
 * colors into pages, and sets up the page scroller. Selecting a button sets the global shader
 * color, and selecting a button on another page scrolls to that page. When the selected color is
 * fully painted, selection moves to the first unfinished color in palette order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.Gameplay
{
    public class PaletteBar : MonoBehaviour
    {
        public GameObject PagePrefab;
        public GameObject SelectColorButton;
        public float MinPalleteButtonSize = 200f;        

        public RectTransform Content;
        public RectTransform Top;
        public RectTransform Back;
        
        public PageScroll Scroll;
        public List<SelectColorButton> Buttons => _buttons;

        private int _rows;
        private int _colorsInLine;
        private float _buttonSize;

        private List<SelectColorButton> _buttons = new List<SelectColorButton>();
        private List<PaletteBarPage> _pages = new List<PaletteBarPage>();

        private void Start()
        {
            float width = (transform as RectTransform).rect.width;

            // Example: a width of 1080 with a minimum of 200 gives 5 buttons per line, each 216
            // wide.
            _colorsInLine = (int)(width / MinPalleteButtonSize);
            _buttonSize = width / _colorsInLine;

            var map = BaseColoringRoot.Instance.Map;
            var orderedPalette = new List<Color32>(map.Palette);
            // The shader color starts at the first palette color, before any button is selected,
            // so the palette must not be empty.
            SetSelectedColor(orderedPalette[0]);

            // The bar holds a single row, so its height equals one button.
            _rows = 1;
            (transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _buttonSize * _rows);

            Content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

            InitContent(orderedPalette, width, out int pageCount);

            Scroll.PageCount = pageCount;
            // The scroller counts pages from 1. OnSelectPage adds 1 to its list index for the same
            // reason.
            Scroll.StartedPage = 1;
            Scroll.Rebuild();

            BaseColoringRoot.Instance.Map.State.OnPaletteComplete += OnPaletteComplete;
            // The completion check is deferred two frames, after the pages and buttons have been
            // built.
            StartCoroutine(InitSelectedButton());
        }

        /// <summary>
        /// A single completion check: if the initially selected color is already fully painted, the
        /// first unfinished color is selected instead.
        /// </summary>
        private System.Collections.IEnumerator InitSelectedButton()
        {
            yield return null;
            yield return null;

            OnPaletteComplete();
        }

        /// <summary>
        /// Unsubscribes from the map's palette events and from every page. The null checks cover
        /// objects already destroyed during scene teardown.
        /// </summary>
        private void OnDestroy()
        {
            var root = BaseColoringRoot.Instance;

            // BaseColoringRoot может быть уже уничтожен
            if (root != null && root.Map != null)
            {
                root.Map.State.OnPaletteComplete -= OnPaletteComplete;
            }

            foreach (var page in _pages)
            {
                if (page != null)
                {
                    page.OnSelect -= OnSelectPage;
                }
            }
        }

        private void OnSelectPage(PaletteBarPage target)
        {
            int page = _pages.IndexOf(target);

            // A scroll is requested only when the selected page differs from ProcessPage.
            if (Scroll.ProcessPage != page)
            {
                Scroll.SoftSwitchToPage(page + 1, 20f);
            }
        }

        private void OnPaletteComplete()
        {
            var progress = BaseColoringRoot.Instance.Map.State;

            // Reads the static shared selection, which must already be set. If every color is
            // finished, the selection stays as it is.
            if (progress.IsDrawedAll(PaletteBarPage.SelectedInst.Color))
            {
                foreach (var selector in _buttons)
                {
                    if (progress.IsDrawedAll(selector.Color) == false)
                    {
                        selector.SetSelected();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the palette into pages of _colorsInLine × _rows colors. Example: 12 colors at 5
        /// per page give pages of 5, 5 and 2, so pageCount is 3.
        /// </summary>
        private void InitContent(List<Color32> palette, float width, out int pageCount)
        {
            pageCount = 0;
            var buttonColors = new List<Color32>();

            int buttonsInPage = _colorsInLine * _rows;

            int page = 0;
            int pageIndex = 0;
            int colorsIndex = 0;

            foreach (var color in palette)
            {
                // A page is flushed only when the next color arrives. The last page, full or
                // partial, is added after the loop.
                if (pageIndex >= buttonsInPage)
                {
                    AddPage(buttonColors, page, width);
                    buttonColors.Clear();
                    page++;
                    pageIndex = 0;
                }

                buttonColors.Add(color);
                ++pageIndex;

                ++colorsIndex;
            }

            pageCount = page;

            if (buttonColors.Count > 0)
            {
                AddPage(buttonColors, page, width);
                ++pageCount;
            }
        }

        private void Attach(PaletteBarPage page)
        {
            _pages.Add(page);
            page.OnSelect += OnSelectPage;
        }

        private void AddPage(List<Color32> palette, int number, float width)
        {
            var pageObject = Instantiate(PagePrefab, Content);
            pageObject.name = number.ToString();

            var pageTransform = pageObject.transform as RectTransform;
            pageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

            var page = pageObject.GetComponent<PaletteBarPage>();
            page.Init(_buttonSize, _buttonSize);
            Attach(page);

            for (int i = 0; i < palette.Count; ++i)
            {
                // The button's global index is page × buttons per page + i. Example: page 2 at 5
                // per page with i 1 gives 11, which matches its position in both the palette and
                // _buttons.
                SelectColorButton button = AddButton(palette[i], number * _colorsInLine * _rows + i, page.Content);
                _buttons.Add(button);
                page.Attach(button);
            }
        }

        SelectColorButton AddButton(Color32 color, int number, Transform parent)
        {
            var button_go = Instantiate(SelectColorButton, parent);
            button_go.name = number.ToString();
            var button = button_go.GetComponent<SelectColorButton>();
            button.Color = color;
            button.Index = number;
            // The handler captures the button, so the shader color follows the button's current
            // Color.
            button.OnSelect += (SelectColorButton selected) =>
            {
                SetSelectedColor(button.Color);
            };
            return button;
        }

        void SetSelectedColor(Color32 color)
        {
            Shader.SetGlobalColor("_CurrentPaletteColor", color);
        }
        
        /// <summary>
        /// Switching pages clears any selected booster.
        /// </summary>
        public void OnPageSwitched()
        {
            Booster.Selected = null;
        }
    }
}
