namespace PixelArt {
  /// <summary>
  /// Тип тени.
  /// </summary>
  public enum ShadowType {
    Volume,
    Disabled
  }
}
