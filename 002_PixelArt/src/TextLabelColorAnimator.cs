/*
 * Drives a TextLabel's colour from an animatable field. The label is rebuilt only when the colour
 * has changed.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(TextLabel))]
public class TextLabelColorAnimator : MonoBehaviour
{
    [SerializeField] TextLabel _text;
    public Color Color;
    
    void Awake()
    {
        _text = GetComponent<TextLabel>();
        Color = _text.Color;
    }

    void LateUpdate()
    {
        if (Color == _text.Color) return;

        _text.Color = Color;
        // The label is refreshed at once so the new colour shows this frame.
        _text.Update();
    }
}
