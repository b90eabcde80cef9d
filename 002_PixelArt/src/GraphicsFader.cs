using System.Collections.Generic;
using Hive.RectGraphics;
using Tween;
using UnityEngine;

/// <summary>
/// Класс реализует функционал затенения спрайтов.
/// </summary>
public class GraphicsFader : MonoBehaviour {
  
  /// <summary>
  /// Массив всех спрайтов.
  /// </summary>
  private BaseTkSprite[]  _sprites;
  
  /// <summary>
  /// Массив всех текстовых надписей.
  /// </summary>
  private TextLabel[]     _textLabels;

  /// <summary>
  /// Список оригинальных цветов спрайтов.
  /// </summary>
  private List<Color>     _spriteColors = new List<Color>();
  
  /// <summary>
  /// Список оригинальных цветов текстовых надписей.
  /// </summary>
  private List<Color>     _textLabelColors = new List<Color>();
  
  private void Start() {
    Initialize();
  }
  
  /// <summary>
  /// Инициализация.
  /// </summary>
  private void Initialize() {
    //  для спрайтов;

    if (_sprites == null) {
      _sprites = GetComponentsInChildren<BaseTkSprite>(true);

      foreach (var sprite in _sprites) {
        _spriteColors.Add(sprite.Color);
      }
    }
    
    //  для текстовых полей.

    if (_textLabels == null) {
      _textLabels = GetComponentsInChildren<TextLabel>(true);

      foreach (var text in _textLabels) {
        _textLabelColors.Add(text.Color);
      }
    }
  }

  /// <summary>
  /// Показать.
  /// </summary>
  /// <param name="time"> Время анимации. </param>
  public void Show(float time) {
    ChangeColor(true, time);
  }
  
  /// <summary>
  /// Скрыть.
  /// </summary>
  /// <param name="time"> Время анимации. </param>
  public void Hide(float time) {
    ChangeColor(false, time);
  }

  /// <summary>
  /// Проигрывает анимацию изменения цвета.
  /// </summary>
  /// <param name="show"> Если <c>true</c>, спрайты показываются. </param>
  /// <param name="time"> Время анимации. </param>
  private void ChangeColor(bool show, float time) {
    Initialize();
    
    for (int i = 0; i < _sprites.Length; i++) {
      var sprite = _sprites[i];
      var origColor = _spriteColors[i];
      var hideColor = origColor;
      hideColor.a = 0f;

      sprite.Color = show ? hideColor : origColor;
      sprite.RunTween(new ColorTo(show ? origColor : hideColor, time, ColorChannels.Default));
    }
    
    for (int i = 0; i < _textLabels.Length; i++) {
      var label     = _textLabels[i];
      var origColor = _textLabelColors[i];
      var hideColor = origColor;
      hideColor.a = 0f;
      
      label.Color = show ? hideColor : origColor;
      label.RunTween(new ColorTo(show ? origColor : hideColor, time, ColorChannels.Default));
    }
  }
}
