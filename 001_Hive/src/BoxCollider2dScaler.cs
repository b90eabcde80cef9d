/*
 * Keeps a BoxCollider2D fitted to a RectTransform's rect, shrunk inward by four padding values.
 * Setting any padding property, a Reset, or a size change of the rect all end in
 * OnRectTransformDimensionsChange, which recomputes the collider's size and offset.
 * ExecuteInEditMode makes the fitting happen in the editor as well as in play.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Hive/UI/Misc/Box2dCollider Scaler")]
[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class BoxCollider2dScaler :  UIBehaviour
{
    [Header("Padding")]
    [SerializeField] private float _left;
    [SerializeField] private float _top;
    [SerializeField] private float _right;
    [SerializeField] private float _bottom;
    
    [Header("Objects")]
    public RectTransform Transform;
    
    public BoxCollider2D Collider;


    /// <summary>
    /// Each padding setter re-fits the collider at once, so changing padding from code needs no
    /// extra call.
    /// </summary>
    public float Left
    {
        get
        {
            return _left;
        }
        set
        {
            _left = value;
            OnRectTransformDimensionsChange();
        }
    }

    public float Top
    {
        get
        {
            return _top;
        }
        set
        {
            _top = value;
            OnRectTransformDimensionsChange();
        }
    }

    public float Right
    {
        get
        {
            return _right;
        }
        set
        {
            _right = value;
            OnRectTransformDimensionsChange();
        }
    }

    public float Bottom
    {
        get
        {
            return _bottom;
        }
        set
        {
            _bottom = value;
            OnRectTransformDimensionsChange();
        }
    }

    /// <summary>
    /// Called by Unity when the component is added or reset in the inspector. It fills in any
    /// missing references from the same object, zeroes the padding and fits the collider.
    /// </summary>
    protected virtual void Reset()
    {
        if (Transform == null)
        {
            Transform = GetComponent<RectTransform>();
        }

        if (Collider == null)
        {
            Collider = GetComponent<BoxCollider2D>();
        }

        _left = 0f;
        _top = 0f;
        _right = 0f;
        _bottom = 0f;

        OnRectTransformDimensionsChange();
    }

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();

        // Until both references are set, resizing does nothing.
        if (Transform == null || Collider == null)
        {
            return;
        }

        var rect = Transform.rect;

        // Worked example: rect x -50, y -25, size 100x50, with left 10, right 5, bottom 2, top 8,
        // gives x -40, y -23, size 85x40. Its centre (2.5, -3) becomes the collider offset.
        // Negative padding grows the collider past the rect.
        rect.x += _left;
        rect.y += _bottom;
        rect.width -= (_right + _left);
        rect.height -= (_top + _bottom);

        Collider.size = rect.size;
        Collider.offset = rect.center;
    }
}
