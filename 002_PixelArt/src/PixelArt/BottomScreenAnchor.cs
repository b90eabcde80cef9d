/*
 * Shifts the object up by ScreenHelper's bottom inset for ScreenType, through ScreenAnchor's delta
 * bookkeeping.
 */
using UnityEngine;

namespace PixelArt
{
	public class BottomScreenAnchor : ScreenAnchor
	{
		protected override void AddOffset(float value)
		{
			transform.localPosition += Vector3.up * value;
		}
		
		protected override float GetOffset()
		{
			return ScreenHelper.BottomOffset(ScreenType);
		}
	}
}
