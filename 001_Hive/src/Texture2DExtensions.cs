/*
 * Resizes a texture on the CPU into a new RGBA32 texture without mipmaps. Each destination pixel
 * is mapped back to a source coordinate and filled by nearest, bilinear or box-average sampling.
 * The scale overload rounds the target size and calls the width/height version.
 */
using System;
using UnityEngine;

/// <summary>
/// Texture2D extensions.
/// </summary>
public static class Texture2DExtensions
{
	/// <summary>
	/// Image filter mode.
	/// </summary>
	public enum ImageFilterMode : int
	{
		/// <summary>
		/// Nearest takes one source pixel, Biliner blends the four around the point, and Average
		/// averages a box about the size of one destination pixel.
		/// </summary>
		Nearest = 0,
		Biliner = 1,
		Average = 2
	}

	/// <summary>
	/// Real resize Texture2D.
	/// </summary>
	/// <param name="pSource">Source texture.</param>
	/// <param name="pFilterMode">Filter mode.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public static Texture2D RealResize(this Texture2D pSource, ImageFilterMode pFilterMode, int width, int height)
	{
		int i;
		//*** Variables
		float w = width;
		float h = height;
		// Mip level 0 as a flat array, read left to right and bottom to top as Unity orders it;
		// index = y * sourceWidth + x.
		Color[] texColors = pSource.GetPixels(0);
		Color[] newColors = new Color[width * height];
		Vector2 mSrcSize = new Vector2(pSource.width, pSource.height);
		// Source pixels per destination pixel on each axis. Example: a 4-wide source resized to 2
		// gives 2, which sets the Average box width.
		Vector2 mRatio = new Vector2(mSrcSize.x / w, mSrcSize.y / h);
			
		// New Texture
		Texture2D result = new Texture2D(width, height, TextureFormat.RGBA32, false);
		
		//*** Variables
		int totalLength = width * height;
		Vector2 coord;
		coord = new Vector2();
		// *** Loop through
		for (i = 0; i < totalLength; i++) {
			// Splits the flat destination index into column and row. Example: width 2, i = 3 gives
			// column 1, row 1.
			float column = i % w;
			float row = Mathf.Floor(i / w);
			// *** Set Coordinates
			coord.x = column / w * mSrcSize.x;
			coord.y = row / h * mSrcSize.y;
				
			if (pFilterMode == ImageFilterMode.Nearest) {
					
				// *** Round to nearest
				coord.x = Mathf.Min((float)Math.Round(coord.x), mSrcSize.x - 1);
				coord.y = Mathf.Min((float)Math.Round(coord.y), mSrcSize.y - 1);
					
				// *** Get Color
				int position = (int)(coord.y * mSrcSize.x + coord.x);
				newColors[i] = texColors[position];
			} 
			else if (pFilterMode == ImageFilterMode.Biliner) {
				// *** Get Ratios
				float fracx = coord.x - Mathf.Floor(coord.x);
				float fracy = coord.y - Mathf.Floor(coord.y);
				float ceilX = Mathf.Min(Mathf.Ceil(coord.x), mSrcSize.x - 1);
				float ceilY = Mathf.Min(Mathf.Ceil(coord.y), mSrcSize.y - 1);
					
				// *** Get Pixel index's
				int index1 = (int)(Mathf.Floor(coord.y) * mSrcSize.x + Mathf.Floor(coord.x));
				int index2 = (int)(Mathf.Floor(coord.y) * mSrcSize.x + ceilX);
				int index3 = (int)(ceilY * mSrcSize.x + Mathf.Floor(coord.x));
				int index4 = (int)(ceilY * mSrcSize.x + ceilX);
					
				// *** Calculate Color
				newColors[i] = Color.Lerp(Color.Lerp(texColors[index1], texColors[index2], fracx), 
					Color.Lerp(texColors[index3], texColors[index4], fracx), fracy);
			} 
			else if (pFilterMode == ImageFilterMode.Average) {
					
				// *** Calculate grid around point
				int xFrom = (int)Mathf.Max(Mathf.Floor(coord.x - mRatio.x * 0.5f), 0);
				int xTo = (int)Mathf.Min(Mathf.Ceil(coord.x + mRatio.x * 0.5f), mSrcSize.x);
				int yFrom = (int)Mathf.Max(Mathf.Floor(coord.y - mRatio.y * 0.5f), 0);
				int yTo = (int)Mathf.Min(Mathf.Ceil(coord.y + mRatio.y * 0.5f), mSrcSize.y);
					
				// *** Average color
				Color mColor;
				mColor = new Color();
				float sampleCount = 0;
				for (int y = yFrom; y < yTo; y++) {
					for (int x = xFrom; x < xTo; x++) {
						mColor += texColors[(int)(y * mSrcSize.x + x)];
						sampleCount++;
					}
				}
					
				// Divides the summed colour (alpha included) by the number of samples taken.
				newColors[i] = mColor / sampleCount;
			}
		}
		
		// *** Assign and return
		result.SetPixels(newColors);
		result.Apply();
		return result;
	}

	/// <summary>
	/// Reals the resize.
	/// </summary>
	/// <returns>The resize.</returns>
	/// <param name="pSource">P source.</param>
	/// <param name="pFilterMode">P filter mode.</param>
	/// <param name="pScale">P scale.</param>
	public static Texture2D RealResize(this Texture2D pSource, ImageFilterMode pFilterMode, float pScale)
	{
		// A scale of exactly 1 returns the same instance, not a copy.
		if (pScale.CompareTo(1f) == 0)
			return pSource;
		
		// Example: a 100x50 texture at scale 0.5 becomes 50x25.
		int iX = Mathf.RoundToInt(pSource.width * pScale);
		int iY = Mathf.RoundToInt(pSource.height * pScale);
		return (RealResize(pSource, pFilterMode, iX, iY));
	}
}
