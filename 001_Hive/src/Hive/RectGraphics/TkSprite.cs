/*
 * Stretches a 2D Toolkit sprite's own mesh to fill a RectTransform, scaling each axis separately
 * and keeping the definition's triangles and UVs. When UseSpriteAnchor is set, UpdateGeometry
 * first moves the pivot to where the sprite's origin lies and shifts the transform so the rect
 * stays in place. For layout it reports the native sprite size as its preferred size.
 */
using UnityEngine;
using UnityEngine.UI;
using tk2dRuntime.TileMap;

namespace Hive.RectGraphics
{
	[AddComponentMenu("Hive/RectGraphics/TkSprite")]
	public class TkSprite : BaseTkSprite, ILayoutElement
	{
		[SerializeField]
		protected bool _useSpriteAnchor;

		/// <summary>
		/// The setter marks no rebuild; the change takes effect on the next UpdateGeometry.
		/// </summary>
		public bool UseSpriteAnchor
		{
			get
			{
				return _useSpriteAnchor;
			}
			set
			{
				if (_useSpriteAnchor == value)
					return;

				_useSpriteAnchor = value;
			}
		}

		protected override void UpdateGeometry()
		{
			if (_useSpriteAnchor)
				SetPivotBySpriteAnchor();

			var definition = CurrentSpriteDefinition;
			if (definition == null)
			{
				base.UpdateGeometry();
				return;
			}

			UpdateFilter();
			_mesh.Clear();

			var rect = rectTransform.rect;

			var recSize = rect.size;

			var definitionSize = definition.GetBounds().size;
			// Non-uniform scale from the native bounds to the rect: a 50×100 sprite in a 200×100
			// rect scales by (4, 1).
			var scale = new Vector2(recSize.x / definitionSize.x, recSize.y / definitionSize.y);

			var definitionCenter = (Vector2) definition.GetBounds().center;

			var vertices = new Vector3[definition.positions.Length];

			var colors = new Color[vertices.Length];
			for (var i = 0; i < vertices.Length; i++)
			{
				var vertex = (Vector2) definition.positions[i];
				vertex -= definitionCenter;
				vertex.Scale(scale);
				// Vertices are centred, scaled, then moved onto the rect centre (rect position
				// plus half its size).
				vertex = new Vector2(vertex.x + rect.x + recSize.x / 2f, vertex.y + rect.y + recSize.y / 2f);

				vertices[i] = vertex;
				colors[i] = Color;
			}

			_mesh.vertices = vertices;
			_mesh.colors = colors;

			_mesh.triangles = definition.indices;
			_mesh.uv = definition.uvs;
			_mesh.RecalculateBounds();
			_mesh.RecalculateNormals();
			_mesh.RecalculateTangents();

			RemoveMark(DityFlag.Colors);
			RemoveMark(DityFlag.Size);
			RemoveMark(DityFlag.Pivot);
		}

		[ContextMenu("Set pivot by sprite")]
		private void SetPivotBySpriteAnchor()
		{
			var pivot = GetSpriteAnchor();

			var rTrans = rectTransform;

			var size = rTrans.rect.size;
			// Moving the pivot by a delta shifts the rect by its size times that delta, so
			// localPosition moves by the same amount to keep the rect where it was.
			size.Scale(pivot - rTrans.pivot);
			rTrans.localPosition += (Vector3)size;

			rTrans.pivot = pivot;
			_lastPivot = rectTransform.pivot;
		}

		private Vector2 GetSpriteAnchor()
		{
			var definition = CurrentSpriteDefinition;
			// Falls back to the middle when there is no definition.
			if (definition == null)
				return Vector2.one * 0.5f;

			var bounds = definition.GetBounds();
			// Normalised position of the sprite's origin inside its bounds: size 100×50 centred at
			// (10, -5) gives (0.4, 0.6).
			var pivot = (Vector2)(bounds.size / 2 - bounds.center);
			pivot = new Vector2(pivot.x / bounds.size.x, pivot.y / bounds.size.y);

			return pivot;
		}

		// -- ILayoutElement --

		public float minWidth
		{
			get
			{
				// No minimum; only the preferred size carries the native sprite size.
				return 0;
			}
		}

		public float minHeight
		{
			get
			{
				return 0;
			}
		}

		public float preferredWidth
		{
			get
			{
				var definition = CurrentSpriteDefinition;
				if (definition == null)
					return 0;

				return definition.GetBounds().size.x;
			}
		}

		public float preferredHeight
		{
			get
			{
				var definition = CurrentSpriteDefinition;
				if (definition == null)
					return 0;

				return definition.GetBounds().size.y;
			}
		}

		public float flexibleWidth
		{
			get
			{
				return -1;
			}
		}

		public float flexibleHeight
		{
			get
			{
				return -1;
			}
		}

		public int layoutPriority
		{
			get
			{
				return 0;
			}
		}

		public void CalculateLayoutInputHorizontal()
		{ }

		public void CalculateLayoutInputVertical()
		{ }
	}
}
