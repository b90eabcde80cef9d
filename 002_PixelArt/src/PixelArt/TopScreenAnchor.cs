/*
 * Shifts the object down by ScreenHelper's top inset, including banner height, for ScreenType.
 */
using UnityEngine;

namespace PixelArt
{
	public class TopScreenAnchor : ScreenAnchor
	{
		protected override void AddOffset(float value)
		{
			transform.localPosition += Vector3.down * value;
		}
		
		protected override float GetOffset()
		{
			return ScreenHelper.TopOffset(ScreenType);
		}
	}
}
