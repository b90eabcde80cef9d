/*
 * Supplies insets per screen. On iPhone X, TopOffset is 50 for Gameplay or 70 for MainMenu, and
 * 185 is added whenever the banner is showing. BottomOffset is 60 for Gameplay on iPhone X and 0
 * otherwise.
 */
using UnityEngine;

namespace PixelArt
{
	public static class ScreenHelper
	{
		public enum Screen
		{
			MainMenu,
			Gameplay
		}
		
		private static bool IsIPhoneX => Hive.iPhone.IsIPhoneX;

		private static float BannerHeight => Banner.IsShowed ? 185 : 0;
		
		public static float TopOffset(Screen screen)
		{
			var offset = 0f;
			if (IsIPhoneX)
			{
				switch (screen)
				{
					case Screen.Gameplay:
						offset = 50;
						break;
					case Screen.MainMenu:
						offset = 70;
						break;
				}
			}
			return offset + BannerHeight;
		}
		
		public static float BottomOffset(Screen screen)
		{
			var offset = 0f;
			if (IsIPhoneX)
			{
				switch (screen)
				{
					case Screen.Gameplay:
						offset = 60;
						break;
				}
				
			}
			return offset;
		}
	}
}
