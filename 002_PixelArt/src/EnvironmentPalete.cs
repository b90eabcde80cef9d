using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Окно выбора цвета.
/// </summary>
public class EnvironmentPalete : MonoBehaviour {
  /// <summary>
  /// The hue toggle.
  /// </summary>
  [SerializeField]
  private UIToggle   _hueToggle;
  
  /// <summary>
  /// The hue slider.
  /// </summary>
  [SerializeField]
  private UISlider   _hueSlider;

  /// <summary>
  /// The hue hider.
  /// </summary>
  [SerializeField]
  private tk2dSprite _hueHider;

  /// <summary>
  /// The buttons.
  /// </summary>
  [SerializeField]
  private ColorButton[]  _buttons;
  
  private void Start() {
    _hueToggle.OnPressed += (object sender, System.EventArgs args) => {
      _hueSlider.active = _hueToggle.Enabled;
      _hueHider.gameObject.SetActive(!_hueToggle.Enabled);
    };

    _hueSlider.active = false;
    _hueSlider.OnValueChanged.AddListener(SetLightColor);

    foreach (var button in _buttons) {
      button.OnPressed += (object sender, System.EventArgs args) => {
        SetBackgroundColor(button.color);
      };
    }
  }
  
  /// <summary>
  /// Установка цвета света.
  /// </summary>
  private void SetLightColor(float value) {
  }
  
  /// <summary>
  /// Установка цвета фона.
  /// </summary>
  /// <param name="value"> Цвет. </param>
  private void SetBackgroundColor(Color value) {
  }
}
