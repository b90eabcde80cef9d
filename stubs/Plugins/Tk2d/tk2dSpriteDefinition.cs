// Stand-in for 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection, its mesh data (positions,
// uvs, indices, normals, tangents), bounds and material. Bounds are kept as [centre, size] pairs.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
    public enum ColliderType { Unset, None, Box, Mesh }

    public string name;
    public Vector3[] boundsData = { Vector3.zero, Vector3.zero };
    public Vector3[] untrimmedBoundsData = { Vector3.zero, Vector3.zero };
    public Vector2 texelSize = Vector2.one;
    public Vector3[] positions = new Vector3[0];
    public Vector3[] normals = new Vector3[0];
    public Vector4[] tangents = new Vector4[0];
    public Vector2[] uvs = new Vector2[0];
    public int[] indices = { 0, 3, 1, 2, 3, 0 };
    public Material material;
    public int materialId;
    public ColliderType colliderType = ColliderType.Unset;

    public Bounds GetBounds()
    {
        return new Bounds(boundsData[0], boundsData[1]);
    }

    public Bounds GetUntrimmedBounds()
    {
        return new Bounds(untrimmedBoundsData[0], untrimmedBoundsData[1]);
    }

    // Builds a one-quad sprite the way tk2d lays it out: vertices lower-left, lower-right, upper-left,
    // upper-right; bounds in local units (relative to the sprite's anchor), uvRect in texture space.
    public static tk2dSpriteDefinition CreateQuad(string name, Rect bounds, Rect uvRect, Vector2 texelSize)
    {
        var size = new Vector3(bounds.width, bounds.height, 0f);
        var center = new Vector3(bounds.center.x, bounds.center.y, 0f);
        return new tk2dSpriteDefinition
        {
            name = name,
            boundsData = new[] { center, size },
            untrimmedBoundsData = new[] { center, size },
            texelSize = texelSize,
            positions = new[]
            {
                new Vector3(bounds.xMin, bounds.yMin, 0f), new Vector3(bounds.xMax, bounds.yMin, 0f),
                new Vector3(bounds.xMin, bounds.yMax, 0f), new Vector3(bounds.xMax, bounds.yMax, 0f)
            },
            uvs = new[]
            {
                new Vector2(uvRect.xMin, uvRect.yMin), new Vector2(uvRect.xMax, uvRect.yMin),
                new Vector2(uvRect.xMin, uvRect.yMax), new Vector2(uvRect.xMax, uvRect.yMax)
            },
            normals = new[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back },
            tangents = new[] { new Vector4(1f, 0f, 0f, -1f), new Vector4(1f, 0f, 0f, -1f), new Vector4(1f, 0f, 0f, -1f), new Vector4(1f, 0f, 0f, -1f) }
        };
    }
}
