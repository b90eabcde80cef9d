using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Управление заголовками в окне кастомизации.
/// </summary>
public class ColoringSetupTitle : MonoBehaviour {
  [SerializeField]
  private TextLabel[] _titles;

  private void Start() {
    HideToolbars();
  }
  
  /// <summary>
  /// Отображение заголовка по индексу.
  /// </summary>
  /// <param name="index"> Индекс заголовка. </param>
  private void Switch(int index) {
    for (int i = 0; i < _titles.Length; i++) {
      _titles[i].gameObject.SetActive(i == index);
    }
  }
  
  /// <summary>
  /// Показ заголовка по индексу.
  /// </summary>
  /// <param name="index"> Индекс заголовка. </param>
  public void SwitchToTitle(int index) {
    Switch(index + 1);
  }
  
  /// <summary>
  /// Скрытие заголовков.
  /// </summary>
  public void HideToolbars() {
    Switch(0);
  }
}
