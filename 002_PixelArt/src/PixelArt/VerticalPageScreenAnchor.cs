/*
 * Insets this RectTransform's top and bottom edges by ScreenHelper's MainMenu offsets, recomputing
 * on start and whenever Banner's show state changes. The top offset is negated in offsetMax so the
 * top edge moves down.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt
{
	public class VerticalPageScreenAnchor : MonoBehaviour
	{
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
			var topOffset = ScreenHelper.TopOffset(ScreenHelper.Screen.MainMenu);
			var bottomOffset = ScreenHelper.BottomOffset(ScreenHelper.Screen.MainMenu);
			
			var rt = transform as RectTransform;
			rt.offsetMax = new Vector2(rt.offsetMax.x, -topOffset);
			rt.offsetMin = new Vector2(rt.offsetMin.x, bottomOffset); 
		}
	}
}
