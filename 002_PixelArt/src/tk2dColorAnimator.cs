/*
 * Copies an animatable Color field onto a tk2d sprite each late update, and also works in the
 * editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(tk2dBaseSprite))]
public class tk2dColorAnimator : MonoBehaviour 
{
    [SerializeField] tk2dBaseSprite _sprite;
    public Color Color;
    
	void Awake()
	{
        _sprite = GetComponent<tk2dBaseSprite>();
        Color = _sprite.color;
	}

	void LateUpdate()
	{
        if (Color == _sprite.color) return;

        _sprite.color = Color;
    }
}
