// Stand-in for 2D Toolkit's tk2dSpriteGeomGen: fills the vertex, uv and index arrays of a nine-slice sprite
// from a sprite definition. The 4x4 vertex grid runs row by row from the bottom, left to right.
using UnityEngine;

public static class tk2dSpriteGeomGen
{
    // dimensions are in texels (scaled by the definition's texelSize); borders are fractions of the
    // sprite's own width/height (x left/right, y bottom/top). The anchor offset is snapped to whole texels.
    public static void SetSlicedSpriteGeom(Vector3[] pos, Vector2[] uv, int offset, out Vector3 boundsCenter, out Vector3 boundsExtents,
        tk2dSpriteDefinition spriteDef, Vector3 scale, Vector2 dimensions, Vector2 borderBottomLeft, Vector2 borderTopRight,
        tk2dBaseSprite.Anchor anchor, float colliderOffsetZ, float colliderExtentZ)
    {
        boundsCenter = Vector3.zero;
        boundsExtents = Vector3.zero;
        if (spriteDef.positions.Length < 4)
        {
            for (int i = 0; i < 16; i++)
            {
                pos[offset + i] = Vector3.zero;
                uv[offset + i] = Vector2.zero;
            }
            return;
        }

        var p = spriteDef.positions;
        float spriteWidth = p[1].x - p[0].x;
        float spriteHeight = p[2].y - p[0].y;
        float width = dimensions.x * spriteDef.texelSize.x;
        float height = dimensions.y * spriteDef.texelSize.y;

        int column = (int)anchor % 3;
        int row = (int)anchor / 3;
        float anchorX = column == 0 ? 0f : -(int)(dimensions.x * column / 2f) * spriteDef.texelSize.x;
        float anchorY = row == 0 ? 0f : -(int)(dimensions.y * row / 2f) * spriteDef.texelSize.y;

        boundsCenter = new Vector3(scale.x * (width * 0.5f + anchorX), scale.y * (height * 0.5f + anchorY), colliderOffsetZ);
        boundsExtents = new Vector3(scale.x * width * 0.5f, scale.y * height * 0.5f, colliderExtentZ);

        var xs = new[] { 0f, borderBottomLeft.x * spriteWidth, width - borderTopRight.x * spriteWidth, width };
        var ys = new[] { 0f, borderBottomLeft.y * spriteHeight, height - borderTopRight.y * spriteHeight, height };
        var us = new[] { 0f, borderBottomLeft.x, 1f - borderTopRight.x, 1f };
        var vs = new[] { 0f, borderBottomLeft.y, 1f - borderTopRight.y, 1f };

        var src = spriteDef.uvs;
        Vector2 uAxis = src[1] - src[0];
        Vector2 vAxis = src[2] - src[0];
        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < 4; i++)
            {
                int k = offset + j * 4 + i;
                pos[k] = new Vector3((anchorX + xs[i]) * scale.x, (anchorY + ys[j]) * scale.y, 0f);
                uv[k] = src[0] + uAxis * us[i] + vAxis * vs[j];
            }
        }
    }

    // Two triangles per cell of the 3x3 grid, the centre cell last so that borderOnly can leave it out.
    public static void SetSlicedSpriteIndices(int[] indices, int offset, int vStart, tk2dSpriteDefinition spriteDef, bool borderOnly)
    {
        if (spriteDef.positions.Length < 4)
            return;
        int n = offset;
        for (int cell = 0; cell < 9; cell++)
        {
            int c = cell == 8 ? 4 : cell < 4 ? cell : cell + 1;
            if (c == 4 && borderOnly)
                break;
            int v = vStart + (c / 3) * 4 + c % 3;
            indices[n++] = v;
            indices[n++] = v + 4;
            indices[n++] = v + 1;
            indices[n++] = v + 1;
            indices[n++] = v + 4;
            indices[n++] = v + 5;
        }
    }
}
