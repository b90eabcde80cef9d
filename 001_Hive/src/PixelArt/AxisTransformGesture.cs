/*
 * Single-point drag that can be locked to one screen axis. It drops motion along the other axis
 * before any threshold check or projection, then projects the remaining screen delta onto
 * TransformPlane.
 */
using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Layers;

namespace PixelArt
{
	public class AxisTransformGesture : TransformGesture
	{
		[SerializeField]
		private Scroll.Axis _activeAxis = Scroll.Axis.XY;

		protected override Vector3 doOnePointTranslation( Vector2 oldScreenPos, Vector2 newScreenPos, ProjectionParams projectionParams )
		{
			// Y mode keeps the old x and X mode keeps the old y; XY leaves both.
			if (_activeAxis == Scroll.Axis.Y)
			{
				newScreenPos.x = oldScreenPos.x;
			}
			else if( _activeAxis == Scroll.Axis.X )
			{
				newScreenPos.y = oldScreenPos.y;
			}

			if (isTransforming)
			{
				var oldPos = projectionParams.ProjectTo( oldScreenPos, TransformPlane );
				var newPos = projectionParams.ProjectTo( newScreenPos, TransformPlane );
				return newPos - oldPos;
			} 
			else 
			{
				// Off-axis motion never reaches this buffer. Once its squared length passes the
				// threshold, the whole buffered delta is returned at once; for example, three
				// 4-pixel steps pass a 10-pixel threshold on the third.
				screenPixelTranslationBuffer += newScreenPos - oldScreenPos;
				if (screenPixelTranslationBuffer.sqrMagnitude > screenTransformPixelThresholdSquared) {
					isTransforming = true;
					var newPos = projectionParams.ProjectTo(newScreenPos, TransformPlane);
					var startPos = projectionParams.ProjectTo(newScreenPos - screenPixelTranslationBuffer, TransformPlane);
					return newPos - startPos;
				}
				return Vector3.zero;
			}
		}
	}
}
