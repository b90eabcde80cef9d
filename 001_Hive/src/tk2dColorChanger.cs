/*
 * Copies Color onto the sprite every frame, in edit mode too, so changing the field shows at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Hive/UI/Misc/tk2d Color Changer")]
[RequireComponent(typeof(tk2dBaseSprite))]
[ExecuteInEditMode]
public class tk2dColorChanger : MonoBehaviour
{
    public tk2dBaseSprite Sprite;
    public Color Color;

    private void Update()
    {
        Sprite.color = Color;
    }
}
