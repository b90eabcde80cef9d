/*
 * Fades a set of frame sprites in or out. Their original colours are recorded once, and those
 * colours are the targets when fading in.
 */
using UnityEngine;
using System.Collections.Generic;

using Tween;

public class ColoringResultFrame : MonoBehaviour
{
    [SerializeField] tk2dBaseSprite[] _sprites;

    Dictionary<tk2dBaseSprite, Color> _colors;

    /// <summary>
    /// Runs once. It records each sprite's starting colour and makes the sprite transparent. A
    /// sprite listed twice in _sprites makes Dictionary.Add throw.
    /// </summary>
    void Init()
    {
        if (_colors == null)
        {
            _colors = new Dictionary<tk2dBaseSprite, Color>();
            foreach (var tkSprite in _sprites)
            {
                _colors.Add(tkSprite, tkSprite.color);
                var color = _colors[tkSprite];
                color.a = 0;
                tkSprite.color = color;
            }
        }
    }

    public void Show(float duration)
    {
        Init();
        foreach (var tkSprite in _sprites)
        {
            // The sprite is reset to transparent first, so Show always fades in from zero even if
            // a fade was already under way.
            var color = _colors[tkSprite];
            color.a = 0;
            tkSprite.color = color;
            tkSprite.RunTween(new ColorTo(_colors[tkSprite], duration));
        }
    }

    public void Hide(float duration)
    {
        Init();
        foreach (var tkSprite in _sprites)
        {
            // Hide fades from whatever colour the sprite has now to its original colour with alpha
            // 0.
            var color = _colors[tkSprite];
            color.a = 0;
            tkSprite.RunTween(new ColorTo(color, duration));
        }
    }
}
