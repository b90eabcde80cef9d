using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Кнопка выбора цвета.
/// </summary>
public class ColorButton : Button {
  [SerializeField]
  private tk2dSprite _sprite;
  
  /// <summary>
  /// Цвет, соответствующий кнопке.
  /// </summary>
  public Color color { get { return _sprite.color; } }
}
