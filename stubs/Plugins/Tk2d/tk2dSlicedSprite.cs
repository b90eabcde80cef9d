// Stand-in for 2D Toolkit's tk2dSlicedSprite: a nine-slice sprite of the given dimensions (in texels) and
// borders (fractions of the sprite); its bounds come from the sliced geometry.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField]
    private Vector2 _dimensions = new Vector2(50f, 50f);

    [SerializeField]
    private Anchor _anchor = Anchor.LowerLeft;

    public float borderTop = 0.2f;
    public float borderBottom = 0.2f;
    public float borderLeft = 0.2f;
    public float borderRight = 0.2f;

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }

    public Anchor anchor
    {
        get { return _anchor; }
        set { _anchor = value; }
    }

    public override Bounds GetBounds()
    {
        var sprite = CurrentSprite;
        if (sprite == null)
            return new Bounds();
        tk2dSpriteGeomGen.SetSlicedSpriteGeom(new Vector3[16], new Vector2[16], 0, out var center, out var extents, sprite, _scale, _dimensions,
            new Vector2(borderLeft, borderBottom), new Vector2(borderRight, borderTop), _anchor, 0f, 0f);
        return new Bounds(center, extents * 2f);
    }
}
