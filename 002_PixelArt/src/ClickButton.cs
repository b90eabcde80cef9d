/*
 * Shows a press by shifting the Top transform from its resting local position by PressOffset, and
 * puts it back on release.
 */
using Hive.RectGraphics;
using UnityEngine;

[AddComponentMenu("Belvania/GUI/Buttons/Click Button")]
public class ClickButton : Button
{
    public Transform Top;
    public float PressOffset;

    protected Vector3 _position;
    
    protected override void Awake()
    {
        base.Awake();
        // A zero offset is replaced by 3 minus the top's resting y; for example, y = 1 gives an
        // offset of 2.
        if (PressOffset == 0)
        {
            PressOffset = 3 - Top.localPosition.y;
        }
        _position = Top.transform.localPosition;
    }

	protected override void PressEffect()
    {
		Top.localPosition = _position.Translate(0F, PressOffset, 0F);
		base.PressEffect();
    }

    protected override void ReleaseEffect()
    {
		Top.localPosition = _position;
		base.ReleaseEffect();
    }
}
