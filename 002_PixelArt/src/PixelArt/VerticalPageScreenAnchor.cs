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
			var height = ScreenHelper.TopOffset(ScreenHelper.Screen.MainMenu);
			var top = ScreenHelper.BottomOffset(ScreenHelper.Screen.MainMenu);
			
			var rt = transform as RectTransform;
			rt.offsetMax = new Vector2(rt.offsetMax.x, -height);
			rt.offsetMin = new Vector2(rt.offsetMin.x, top); 
		}
	}
}
