namespace PixelArt.MainMenu {
  /// <summary>
  /// Экраны.
  /// </summary>
  public enum ScreenView {
    MainMenu, 
    Gameplay
  }
}
