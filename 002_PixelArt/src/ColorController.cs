using UnityEngine;

/// <summary>
/// Управление индикатором цвета по слайдеру оттенка.
/// </summary>
public class ColorController : MonoBehaviour {

  /// <summary>
  /// The indicator.
  /// </summary>
  [SerializeField]
  private tk2dBaseSprite    _indicator;

  /// <summary>
  /// The slider.
  /// </summary>
  [SerializeField]
  private UISlider          _slider;
  
  private void Start() {
    _slider.OnValueChanged.AddListener(UpdateColor);
    _indicator.color = Color.HSVToRGB(_slider.value, 1f, 1f);
  }

  private void UpdateColor(float value) {
    _indicator.color = Color.HSVToRGB(value, 1f, 1f);
  }
  
  private void Update() {
  }
}
