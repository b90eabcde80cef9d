/*
 * Draws a UI panel as a nine-slice mesh from one texture. Four stops per axis, set _roundness in
 * from each edge, cut the rect into a 3x3 grid of quads. Corner quads each sample one texture
 * quarter and the rest stretch its centre, so corners keep their shape at any size. Setters mark
 * the graphic dirty, so Unity reruns OnPopulateMesh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityExtensions.UI
{
  [AddComponentMenu("UI/SlicedRect")]
  public class SlicedRect : MaskableGraphic
  {
    [SerializeField]
    private Texture _texture;

    [SerializeField]
    private float _roundness;

    [SerializeField]
    private bool _fillCenter = true;

    /// <summary>
    /// Shared by all instances; every rebuild overwrites all entries before reading them, so no
    /// state carries over.
    /// </summary>
    private static readonly Vector2[] s_VertScratch = new Vector2[4];
    private static readonly Vector2[] s_UVScratch = new Vector2[4];

    public override Texture mainTexture
    {
      get
      {
        if (_texture != null)
          return _texture;

        if (material != null && material.mainTexture != null)
          return material.mainTexture;

        return s_WhiteTexture;
      }
    }

    public Texture Texture
    {
      get { return _texture; }
      set
      {
        if (_texture == value)
          return;

        _texture = value;
        SetVerticesDirty();
        // The canvas renderer takes mainTexture in the material update, so that update is queued
        // too; the other setters change geometry only.
        SetMaterialDirty();
      }
    }

    public bool FillCenter
    {
      get { return _fillCenter; }
      set
      {
        if (_fillCenter == value)
          return;

        _fillCenter = value;
        SetVerticesDirty();
      }
    }

    public float Roundness
    {
      get { return _roundness; }
      set
      {
        if (_roundness == value)
          return;

        _roundness = value;
        SetVerticesDirty();
      }
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
      var tex = mainTexture;
      vh.Clear();
      if (tex == null)
        return;

      var adjustedRect = GetPixelAdjustedRect();

      var rect = rectTransform.rect;
      var pivot = rectTransform.pivot;

      // Example: a 100x100 rect from (-50,-50) with roundness 10 gives stops -50, -40, 40, 50 per
      // axis.
      s_VertScratch[0] = rect.position;
      s_VertScratch[1] = rect.position + Vector2.one * _roundness;
      s_VertScratch[2] = rect.position + new Vector2(rect.width - _roundness, rect.height - _roundness);
      s_VertScratch[3] = rect.position + rect.size;

      s_UVScratch[0] = Vector2.zero;
      // Inner UVs are both 0.5, so middle quads stretch one line through the texture centre.
      s_UVScratch[1] = s_UVScratch[2] = Vector2.one * 0.5f;
      s_UVScratch[3] = Vector2.one;

      var vertices = new List<Vector3>(18 * 3);
      var uvs = new List<Vector2>(18 * 3);
      var indices = new List<int>(18);
      // Quad (i, j) spans stops i to i+1 in x and j to j+1 in y, nine quads in all.
      for (var i = 0; i < 3; ++i)
      {
        var next_i = i + 1;
        for (var j = 0; j < 3; ++j)
        {
          if (!_fillCenter && i == 1 && j == 1)
            continue;

          var next_j = j + 1;

          AddQuad(vertices, uvs, indices,
            new Vector2(s_VertScratch[i].x, s_VertScratch[j].y),
            new Vector2(s_VertScratch[next_i].x, s_VertScratch[next_j].y),
            color,
            new Vector2(s_UVScratch[i].x, s_UVScratch[j].y),
            new Vector2(s_UVScratch[next_i].x, s_UVScratch[next_j].y));
        }
      }

      for (var i = 0; i < vertices.Count; ++i)
        vh.AddVert(vertices[i], color, uvs[i]);

      for (var i = 0; i < indices.Count; i += 3)
        vh.AddTriangle(indices[i + 0], indices[i + 1], indices[i + 2]);
    }

    private static void AddQuad(List<Vector3> verticles, List<Vector2> uvs, List<int> triangles, Vector2 posMin, Vector2 posMax, Color32 color, Vector2 uvMin, Vector2 uvMax)
    {
      var triStart = verticles.Count;

      verticles.Add(new Vector3(posMin.x, posMin.y, 0f));
      verticles.Add(new Vector3(posMin.x, posMax.y, 0f));
      verticles.Add(new Vector3(posMax.x, posMax.y, 0f));
      verticles.Add(new Vector3(posMax.x, posMin.y, 0f));

      // Uvs follow the same corner order as the vertices, keeping both lists index-aligned for the
      // AddVert loop.
      uvs.Add(new Vector2(uvMin.x, uvMin.y));
      uvs.Add(new Vector2(uvMin.x, uvMax.y));
      uvs.Add(new Vector2(uvMax.x, uvMax.y));
      uvs.Add(new Vector2(uvMax.x, uvMin.y));

      // Connect vertices on triangle into a quad shape
      triangles.AddRange(new int[] {
        triStart + 0, triStart + 1, triStart + 2,
        triStart + 2, triStart + 3, triStart + 0
      });
    }
  }
}
