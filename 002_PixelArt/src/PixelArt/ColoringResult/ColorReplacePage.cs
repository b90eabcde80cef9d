/*
 * Lets the player swap colours of the finished picture. One scroll row shows the picture's palette
 * and a second row shows replacement colours from _colors. Pressing a palette button highlights
 * its current colour in the second row. Pressing a replacement button repaints the selected
 * palette entry, both on its button and on GameField3D. The closures share a working copy of the
 * palette, so later palette presses find the colour chosen last.
 */
using System.Collections.Generic;
using PixelArt.Gameplay;
using UnityEngine;

namespace PixelArt.ColoringResult
{
    public class ColorReplacePage : ToolPage
    {
        [SerializeField]
        private SmoothScroll _paletteScroll;

        [SerializeField]
        private PaletteBarPage _paletteBarPage;

        [SerializeField]
        private SmoothScroll _colorScroll;

        [SerializeField]
        private PaletteBarPage _colorBarPage;

        [SerializeField]
        private List<Color32> _colors;

        private List<SelectColorButton> _paletteButons;
        private List<Color32> _defaultPalette;

        /// <summary>
        /// The map palette is copied twice. _defaultPalette keeps the original colours for the
        /// reset button, and palette records each replacement.
        /// </summary>
        public override void Init()
        {
            ColoringMap coloringMap = BaseColoringRoot.Instance.Map;

            _defaultPalette = new List<Color32>(coloringMap.Palette);

            List<Color32> palette = new List<Color32>(_defaultPalette);

            // Palette buttons are 165 by 165 and keep their labels. Replacement buttons are 80 by
            // 145 with labels hidden.
            _paletteButons = CreateColorScroll(165f, 165f, palette, _paletteBarPage, _paletteScroll.content, false);

            List<SelectColorButton> colorButons = CreateColorScroll(80f, 145f, _colors, _colorBarPage, _colorScroll.content, true);

            foreach (SelectColorButton button in _paletteButons)
            {
                button.Button.OnPressed += (sender, args) =>
                {
                    // Looks for the replacement button whose colour equals this palette entry's
                    // current colour. If none matches, the first button is highlighted.
                    SelectColorButton target = colorButons.Find(colorButton => Equals(colorButton.Color, palette[button.Index]));

                    if (target)
                    {
                        target.SetSelected();
                    }
                    else
                    {
                        colorButons[0].SetSelected();
                    }
                };
            }

            foreach (SelectColorButton button in colorButons)
            {
                button.Button.OnPressed += (sender, args) =>
                {
                    // Replacement button 0 restores the original colour of the selected palette
                    // entry; any other button applies its own colour.
                    Color color = button.Index == 0 ? _defaultPalette[_paletteBarPage.CurrentSelection.Index] : button.Color;

                    int index = _paletteBarPage.CurrentSelection.Index;

                    RepaintColor(index, color);

                    palette[index] = color;
                };
            }
        }

        private void RepaintColor(int paleteIndex, Color color)
        {
            _paletteButons[paleteIndex].Color = color;
            GameField3D.Instance.RepaintColor(paleteIndex, color);
        }

        /// <summary>
        /// Builds a row of colour buttons in content and returns them in palette order, so a
        /// button's Index equals its palette index.
        /// </summary>
        private List<SelectColorButton> CreateColorScroll(float buttonWidth, float buttonHeight, List<Color32> palette,
            PaletteBarPage colorBarPage, RectTransform content, bool hideLabels)
        {
            List<SelectColorButton> selectColorButtons = new List<SelectColorButton>();

            // Local selection is turned on before Init.
            colorBarPage.UseLocalSelection = true;
            colorBarPage.Init(buttonWidth, buttonHeight);

            Vector2 size = content.sizeDelta;
            // The content width is count times button width, and x is shifted by half of it. For
            // example, 10 buttons of 165 give width 1650 and x 825.
            size.x = palette.Count * buttonWidth;

            content.sizeDelta = size;
            content.localPosition = Vector2.right * size.x / 2;

            for (int i = 0; i < palette.Count; i++)
            {
                SelectColorButton colorButton = SelectColorButton.Create(content);
                colorBarPage.Attach(colorButton);
                colorButton.Index = i;
                colorButton.HideLabels = hideLabels;

                // Transparent entries are drawn as white scaled by 0.95 and get the forbidden
                // marker instead of their own colour.
                if (palette[i].a == 0)
                {
                    colorButton.Color = Color.white * 0.95f;
                    colorButton.ForbiddenItem.gameObject.SetActive(true);
                }
                else
                {
                    colorButton.Color = palette[i];
                }

                colorButton.Active = true;
                colorButton.ActiveIfColored = true;

                selectColorButtons.Add(colorButton);
            }

            return selectColorButtons;
        }
    }
}
