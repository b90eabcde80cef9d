namespace PixelArt {
  /// <summary>
  /// Тип сообщений.
  /// </summary>
  public enum MessageType {
    Info, 
    Warning, 
    Error
  }
}
