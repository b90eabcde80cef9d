/*
 * Writes textures to storage as PNG and reads them back through IOHelper streams. Any failure
 * becomes a false or null result instead of an exception. ConvertToTextureAndSave decodes the raw
 * bytes first and writes them to disk only when decoding succeeded.
 */
using System;
using System.IO;
using UnityEngine;
using PixelArt;

public static class StorageTexture2DWrapper
{
  private static Texture2D ConvertToTextureAndSave(byte[] data, string filePath)
  {
    // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
    var result = new Texture2D(2, 2);

    try
    {
      if (!ImageConversion.LoadImage(result, data))
        return null;
    }
    catch (Exception e)
    {
      return null;
    }

    using (var stream = IOHelper.CreateFile(filePath))
    {
      stream.Write(data, 0, data.Length);
    }

    return result;
  }

  public static bool SavePngFromStorage(this Texture2D texture, string filePath)
  {
    return Save(texture, filePath);
  }

  public static bool Save(Texture2D texture, string filePath)
  {
    bool success = false;
    Stream output = null;

    try
    {
      var data = ImageConversion.EncodeToPNG(texture);

      output = IOHelper.CreateFile(filePath);
      output.Write(data, 0, data.Length);

      success = true;
    }
    catch
    {
      //Do nothing
    }

    // Runs after the catch, so a stream opened before a failed write is still closed.
    if (output != null)
      output.Close();

    return success;
  }

  public static void LoadFromStorage(this Texture2D texture, string filePath)
  {
    var loaded = Load(filePath);
    if (loaded == null)
      return;

    texture.Resize(loaded.width, loaded.height);
    texture.SetPixels32(loaded.GetPixels32());
    texture.Apply();
  }

  public static Texture2D Load(string filePath)
  {
    try
    {
      Stream stream = IOHelper.OpenFile(filePath);
      int size = (int) stream.Length;
      byte[] bytes = new byte[size];
      stream.Read(bytes, 0, size);
      stream.Close();

      var result = new Texture2D(2, 2);
      return ImageConversion.LoadImage(result, bytes) ? result : null;
    }
    catch
    {
      return null;
    }
  }
}
