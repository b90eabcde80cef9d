using UnityEngine;

namespace PixelArt.Gameplay {
  /// <summary>
  /// Кисть.
  /// </summary>
  public interface IPen {
    void Paint(Vector3Int point, bool showEffect, PaintType type);
    void Paint(Booster booster = null);
  }
  
  public enum PaintType {
    Point,   //  Окраска одной точки.
    Radius,  //  Красит пиксели в радиусе.
    FillArea //  Заливка. Определенный цвет.
  }
}
