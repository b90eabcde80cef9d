/*
 * Dialog shade that fades a solid overlay in on Show and out on Hide over 0.4 seconds, turning the
 * overlay object off once it has fully faded out. Show and Hide return false and do nothing when
 * the base shade refuses the change.
 */
using Hive;
using Hive.RectGraphics;
using Tween;
using UnityEngine;

[AddComponentMenu("Belvania/Dialogs/Solid Color Shade")]
public class SolidColorShade : DialogShade
{
    private const float TRANSITION_TIME = 0.4f;

    public RectGraphic Shade;
    public Color ActiveColor;

    private Color _activeColor;
    private Color _hidedColor;
    private BaseTween _transition;

    private void Awake()
    {
        // The hidden color is ActiveColor with zero alpha, so the fades change only opacity.
        _hidedColor = _activeColor = ActiveColor;
        _hidedColor.a = 0f;

        Shade.Color = _hidedColor;
    }

    public override bool Show()
    {
        if (!base.Show())
            return false;

        // Stops a fade still running from an earlier Show or Hide. Stopping a pending hide also
        // cancels its HideComplete, so the shade stays active.
        if (_transition != null)
            Shade.StopTween(_transition);

        Shade.Color = _hidedColor;
        Shade.gameObject.SetActive(true);

        _transition = new EaseExponentialIn(new ColorTo(_activeColor, TRANSITION_TIME, ColorChannels.ALL));

        Shade.RunTween(_transition);
        return true;
    }

    public override bool Hide()
    {
        if (!base.Hide())
            return false;

        if (_transition != null)
            Shade.StopTween(_transition);

        // Starts from full color even if a fade-in was cut short.
        Shade.Color = _activeColor;

        _transition = new Sequence(
            new EaseExponentialIn(new ColorTo(_hidedColor, TRANSITION_TIME, ColorChannels.ALL)),
            new InvokeAction(HideComplete));

        Shade.RunTween(_transition);
        return true;
    }

    private void HideComplete()
    {
        Shade.gameObject.SetActive(false);
    }
}
