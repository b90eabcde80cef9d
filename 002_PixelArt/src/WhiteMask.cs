using System;
using System.Collections;
using Hive.RectGraphics;
using UnityEngine;

/// <summary>
/// Компонент показа белого прямоугольника при переходах между экранами.
/// </summary>
public class WhiteMask : Singleton<WhiteMask> {
  /// <summary>
  /// Аниматор цветов.
  /// </summary>
  [SerializeField]
  private ColorAnimator   _colorAnimator;

  /// <summary>
  /// Рендер.
  /// </summary>
  [SerializeField]
  private Renderer       _renderer;

  /// <summary>
  /// Отображение. <see cref="Game.ActiveTouch"/> сразу становится <c>false</c>.
  /// </summary>
  /// <param name="delay"> Задержка перед отображением. </param>
  /// <param name="onShown"> Обратный вызов. Вызывается по окончании отображения. </param>
  public void Show(float delay = 0f, Action onShown = null) {
    Game.Instance.ActiveTouch = false;
    StartCoroutine(ShowCorotine(delay, onShown));
  }
  
  /// <summary>
  /// Корутина отображения.
  /// </summary>
  /// <param name="delay"> Задержка перед отображением. </param>
  /// <param name="onShown"> Обратный вызов. Вызывается по окончании отображения. </param>
  /// <returns> Корутина. </returns>
  private IEnumerator ShowCorotine(float delay, Action onShown) {
    _renderer.enabled = true;
    float t = 0f;

    yield return new WaitForSeconds(delay);

    Color current = _colorAnimator.Value;
    Color target  = Color.white;
    
    while (t < 1f) {
      t += Time.deltaTime * 2f;
      _colorAnimator.Value = Color.Lerp(current, target, t);
      
      yield return null;
    }
    
    if (onShown != null) {
      onShown();
    }
  }
  
  /// <summary>
  /// Скрытие.
  /// </summary>
  /// <param name="delay"> Задержка перед скрытием. <see cref="Game.ActiveTouch"/> станет <c>true</c> только после наступления задержки. </param>
  /// <param name="onShown"> Обратный вызов. Вызывается по окончании скрытия. </param>
  public void Hide(float delay = 0f, Action onShown = null) {
    StartCoroutine(HideCoroutine(delay, onShown));
  }

  public IEnumerator HideCoroutine(float delay, Action onShown) {
    float t = 0f;

    yield return new WaitForSeconds(delay);

    Color current = _colorAnimator.Value;
    Color target  = new Color(1f, 1f, 1f, 0f);
    
    while (t < 1f) {
      t += Time.deltaTime * 2f;
      _colorAnimator.Value = Color.Lerp(current, target, t);
      
      yield return null;
    }
    
    _renderer.enabled = false;
    Game.Instance.ActiveTouch = true;

    if (onShown != null) {
      onShown();
    }
  }
}
