/*
 * Declares two shape options, None and TriangleStrip, with values zero and one.
 */
using UnityEngine;

namespace Geometry {
  public enum MeshBuilderAutoshape {
    None,
    TriangleStrip
  }
}
