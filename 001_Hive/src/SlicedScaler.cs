/*
 * Keeps a tk2dSlicedSprite's dimensions matched to its RectTransform's rect, in the editor too.
 * Reset fills in missing references from the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Hive/UI/Misc/Sliced Scaler")]
[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class SlicedScaler : UIBehaviour
{
    public RectTransform Transform;
    public tk2dSlicedSprite Sprite;

    protected virtual void Reset()
    {
        if (Transform == null)
        {
            Transform = GetComponent<RectTransform>();
        }

        if (Sprite == null)
        {
            Sprite = GetComponent<tk2dSlicedSprite>();
        }
    }

 

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();

        if (Sprite == null || Transform == null)
        {
            return;
        }

        // Divides by the sprite scale so the scaled result equals the rect; a 200x100 rect with
        // scale (2,2) gives dimensions 100x50.
        Sprite.dimensions = new Vector2(Transform.rect.width / Sprite.scale.x, Transform.rect.height / Sprite.scale.y);
    }
}
