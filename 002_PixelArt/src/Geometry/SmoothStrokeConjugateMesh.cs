/*
 * Builds a closed ribbon mesh that follows a polygon outline at an offset and rounds every corner
 * with an arc. RebuildMesh sends the outer outline and then each hole to GenerateStrokeMesh. That
 * method asks GenerateArcVertices for an inner and an outer arc at every corner and joins the two
 * rails into one triangle strip. The setters of the serialized tuning values flag _dirty only when
 * a value actually changes.
 */
using UnityEngine;

namespace Geometry
{
	public class SmoothStrokeConjugateMesh: SmoothPolygonMeshBase
	{
		public const float DefaultPadding = 3f;
		public const float DefaultStrokeWidth = 3f;
		public const float DefaultSmoothAreaRadius = 15f;
		public const float DefaultShapePreferedRadius = 4f;
		public const int DefaultSmoothSegmentsLimit = 20;
		public const float DefaultSmoothSegmentLength = 1f;

		[SerializeField] private float _padding = DefaultPadding;
		[SerializeField] private float _strokeWidth = DefaultStrokeWidth;
		[SerializeField] private float _smoothAreaRadius = DefaultSmoothAreaRadius;
		[SerializeField] private float _shapePreferedRadius = DefaultShapePreferedRadius;
		[SerializeField, Range(1, 100)] private int _smoothSegmentsLimit = DefaultSmoothSegmentsLimit;
		[SerializeField, Range(0.1f, 100f)] private float _smoothSegmentLength = DefaultSmoothSegmentLength;

		public float Padding { get { return _padding; } set { _dirty |= _padding != value; _padding = value; } }
		public float StrokeWidth { get { return _strokeWidth; } set { _dirty |= _strokeWidth != value; _strokeWidth = value; } }
		public float SmoothAreaRadius { get { return _smoothAreaRadius; } set { _dirty |= _smoothAreaRadius != value; _smoothAreaRadius = value; } }
		public float ShapePreferedRadius { get { return _shapePreferedRadius; } set { _dirty |= _shapePreferedRadius != value; _shapePreferedRadius = value; } }
		public int SmoothSegmentsLimit { get { return _smoothSegmentsLimit; } set { var nv = Mathf.Clamp(value, 1, 100); _dirty |= _smoothSegmentsLimit != nv; _smoothSegmentsLimit = nv; } }
		/// <summary>
		/// Floored at 0.1 because GenerateArcVertices divides arc length by this value to count
		/// segments.
		/// </summary>
		public float SmoothSegmentLength { get { return _smoothSegmentLength; } set { var nv = Mathf.Max(value, 0.1f); _dirty |= _smoothSegmentLength != nv; _smoothSegmentLength = nv; } }

		protected override void RebuildMesh()
		{
			if(_mesh == null)
			{
				_mesh = new Mesh();
				_mesh.hideFlags = HideFlags.DontSave;
			}
			var meshBuilder = new MeshBuilder();
			var polygonsCount = _polygons != null ? _polygons.Count : 0;
			if(polygonsCount > 0)
			{
				// Index 0 is the outer outline; holes pass hole = true, which negates padding so
				// their ribbon is offset to the other side of the edge.
				GenerateStrokeMesh(meshBuilder, _polygons[0], false);
				foreach(var hole in _holes)
				{
					GenerateStrokeMesh(meshBuilder, hole, true);
				}
			}
			meshBuilder.Fill(_mesh);
			MeshFilter.sharedMesh = _mesh;
			onAfaterRebuildMesh();
		}

		private void GenerateStrokeMesh(MeshBuilder meshBuilder, Vector3[] polygonVertices, bool hole)
		{
			if(_padding == 0f && _smoothAreaRadius == 0f && _strokeWidth <= 0f) return;

			if (ReshaperEnabled)
			{
				polygonVertices = ReshapePolygon(polygonVertices, ReshaperThreshold);
			}

			var vertexCount_polygon = polygonVertices.Length;
			var padding = hole ? -_padding : _padding;
			// The two rails sit at padding minus and plus half of this value, so the defaults
			// (padding 3, width 3) put them at offsets 1.5 and 4.5.
			var strokeWidth = _strokeWidth;

			meshBuilder.SetAutoshape(MeshBuilderAutoshape.TriangleStrip);

			var firstVertex = meshBuilder.Vertices.Count;
			for(var vertex_index = 0; vertex_index < vertexCount_polygon; vertex_index++)
			{
				var next_vertex_index = vertex_index + 1;
				if(next_vertex_index == vertexCount_polygon)
				{
					next_vertex_index = 0;
				}
				var previous_vertex_index = vertex_index - 1;
				if(previous_vertex_index < 0)
				{
					previous_vertex_index = vertexCount_polygon - 1;
				}

				var vertex = polygonVertices[vertex_index];
				var next_vertex = polygonVertices[next_vertex_index];
				var previous_vertex = polygonVertices[previous_vertex_index];

				var l_normal = (next_vertex - vertex).normalized;
				var r_normal = (previous_vertex - vertex).normalized;
				var o_normal = (l_normal + r_normal).normalized;
				// Sign of the 2D cross product of the two edge directions, telling which way the
				// outline turns at this corner and so which side the offsets go to.
				var o_invert_direction = Mathf.Sign(l_normal.x * r_normal.y - l_normal.y * r_normal.x);

				var alpha = Vector3.Angle(r_normal, l_normal) * 0.5f * Mathf.Deg2Rad;
				var sin_alpha = Mathf.Sin(alpha);
				var cos_alpha = Mathf.Cos(alpha);

				// Corners within about 2.3 degrees of straight (sine of half the angle at least
				// 0.9998) add no vertices; there l_normal + r_normal has almost no length to give
				// a bisector.
				if(sin_alpha < 0.9998f)
				{
					var arcVertices_left = GenerateArcVertices(vertex, o_normal, o_invert_direction, l_normal, r_normal, padding - strokeWidth * 0.5f,
						alpha, sin_alpha, cos_alpha);
					var arcVertices_right = GenerateArcVertices(vertex, o_normal, o_invert_direction, l_normal, r_normal, padding + strokeWidth * 0.5f,
						alpha, sin_alpha, cos_alpha);

					var arcVerticesCount_left = arcVertices_left.Length;
					var arcVerticesCount_right = arcVertices_right.Length;
					// Both arcs are resampled to the larger vertex count so their vertices pair
					// up; with 3 left and 5 right vertices, the left indices run 0, 0, 1, 1, 2.
					// Each arc has at least two vertices, so the divisor is never zero.
					var arcVerticesCount = Mathf.Max(arcVerticesCount_left, arcVerticesCount_right);
					for(var arc_vertex_index = 0; arc_vertex_index < arcVerticesCount; arc_vertex_index++)
					{
						var arcVertexIndex_left = (int)((arcVerticesCount_left - 1) * (arc_vertex_index / (float)(arcVerticesCount - 1)));
						var arcVertexIndex_right = (int)((arcVerticesCount_right - 1) * (arc_vertex_index / (float)(arcVerticesCount - 1)));
						meshBuilder.AddVertex(arcVertices_left[arcVertexIndex_left]).AddVertex(arcVertices_right[arcVertexIndex_right]);
					}
				}
			}

			// Two triangles join the last rail pair to the first, closing the loop that the strip
			// leaves open.
			var lastVertex = meshBuilder.Vertices.Count - 1;
			meshBuilder
				.ApplyAutoshape()
				.AddTriangle(lastVertex, lastVertex - 1, firstVertex)
				.AddTriangle(firstVertex, firstVertex + 1, lastVertex);
		}

		private Vector3[] GenerateArcVertices(Vector3 o, Vector3 o_normal, float o_invert_direction, Vector3 l_normal, Vector3 r_normal, float padding,
			float alpha, float sin_alpha, float cos_alpha)
		{

			var shapePreferedRadius_local = 0f;

			// First try a circle sized by the smoothing radius. sqrt(R² − padding²) / cos(alpha)
			// is the center's distance along the bisector, and times sin(alpha) it gives the
			// radius of a circle touching both edges. Padding is then added or removed according
			// to the turn direction.
			var preferedRadius = _smoothAreaRadius * _smoothAreaRadius - padding * padding;
			if(preferedRadius > 0)
			{
				shapePreferedRadius_local = Mathf.Sqrt(preferedRadius) / cos_alpha;
				var shapeRadius = shapePreferedRadius_local * sin_alpha;
				preferedRadius = shapeRadius - padding * -o_invert_direction;
			}

			// When the result is at or below _shapePreferedRadius (a skipped first try leaves zero
			// or less here), the corner point moves padding / sin(alpha) along the bisector. A
			// small circle is used there instead, with radius |padding| or _shapePreferedRadius
			// depending on that shift.
			if(preferedRadius <= _shapePreferedRadius)
			{
				var deltaO = -padding / sin_alpha * o_invert_direction;
				o += o_normal * deltaO;

				if(deltaO < _shapePreferedRadius)
				{
					preferedRadius = Mathf.Abs(padding);
					shapePreferedRadius_local = preferedRadius / sin_alpha;
				}
				else
				{
					preferedRadius = _shapePreferedRadius;
					shapePreferedRadius_local = preferedRadius / sin_alpha;
				}
			}
			var l_invert_normal = new Vector3(-l_normal.y, l_normal.x) * -o_invert_direction;
			var r_invert_normal = new Vector3(r_normal.y, -r_normal.x) * -o_invert_direction;

			var center = o + o_normal * shapePreferedRadius_local;

			var from = center + l_invert_normal * preferedRadius;
			var to = center + r_invert_normal * preferedRadius;

			var arcLen = preferedRadius * alpha * 2f;

			// Segment count is arc length over segment length, rounded up and clamped to 1..limit.
			// For radius 4 at a right-angle corner, 4 × π/2 ≈ 6.28, so the default length 1 gives
			// 7 segments and 8 vertices.
			var arcSegments = Mathf.CeilToInt(arcLen / _smoothSegmentLength);
			arcSegments = Mathf.Clamp(arcSegments, 1, _smoothSegmentsLimit);
			var result = new Vector3[arcSegments + 1];
			for(var i = 0; i <= arcSegments; i++)
			{
				var vertex = Vector3.Lerp(to, from, i / (float) arcSegments);
				// Lerped points lie on the chord; rescaling each to the radius around center moves
				// it onto the arc.
				vertex = center + (vertex - center).normalized * preferedRadius;
				result[i] = vertex;
			}
			return result;
		}

		/// <summary>
		/// Restores padding and the smoothing settings and turns the reshaper off; stroke width
		/// keeps its value.
		/// </summary>
		public void RefreshSmoothToDefault()
		{
			Padding = DefaultPadding;
			SmoothAreaRadius = DefaultSmoothAreaRadius;
			ShapePreferedRadius = DefaultShapePreferedRadius;
			SmoothSegmentsLimit = DefaultSmoothSegmentsLimit;
			SmoothSegmentLength = DefaultSmoothSegmentLength;

			ReshaperEnabled = false;
		}

		protected virtual void onAfaterRebuildMesh()
		{
		}
	}
}
