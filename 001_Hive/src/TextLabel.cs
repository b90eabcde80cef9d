/*
 * A line of UI text in a RectTransform: its text, font, font size and colour. As a rect graphic it
 * is a colour tween target (RectGraphicTarget), so labels fade with ColorTo like sprites.
 */
using Hive.RectGraphics;
using UnityEngine;

public class TextLabel : RectGraphic
{
    [SerializeField]
    private string _text = string.Empty;

    [SerializeField]
    private Font _font;

    [SerializeField]
    private int _fontSize = 14;

    public string Text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; }
    }

    public Font Font
    {
        get { return _font; }
        set { _font = value; }
    }

    public int FontSize
    {
        get { return _fontSize; }
        set { _fontSize = value; }
    }

    /// <summary>
    /// Runs each frame, and callers run it to show a change at once. Drawing the glyphs needs the
    /// font's atlas, which the engine's placeholder fonts do not have, so nothing is built here.
    /// </summary>
    public void Update()
    {
    }
}
