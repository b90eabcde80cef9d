/*
 * Base for components that shift themselves by a screen inset. Rebuild applies only the difference
 * from the last applied offset, so re-running it on each Banner show-state change does not stack
 * offsets.
 */
using UnityEngine;

namespace PixelArt
{
	public abstract class ScreenAnchor : MonoBehaviour
	{
		public ScreenHelper.Screen ScreenType;

		protected abstract void AddOffset(float value);
		protected abstract float GetOffset();
		
		private float _offset;
	
		void Start()
		{
			Rebuild();	
			Banner.OnChangeShowed += OnChangeBannerState;
		}
		
		private void OnDestroy()
		{
			Banner.OnChangeShowed -= OnChangeBannerState;
		}
	
		private void OnChangeBannerState(bool showed)
		{
			Rebuild();
		}
		
		private void Rebuild()
		{
			var offset = GetOffset();
		
			AddOffset(offset - _offset);
				
			_offset = offset;
		}
	}
}
