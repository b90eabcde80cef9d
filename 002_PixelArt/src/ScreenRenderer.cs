using PixelArt;
using PixelArt.MainMenu;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Активация камеры по активности в главном меню.
/// </summary>
public class ScreenRenderer : Singleton<ScreenRenderer> {
  [SerializeField]
  private Camera _camera;
  
  [SerializeField]
  private RawImage _image;
  
  private RenderTexture _defaultRenderTarget;
  
  private bool _activated;
  
  private float _activeTime;
  
  public float RenderTimeout = 3f;

  /// <summary>
  /// Включает камеру и сбрасывает время активности.
  /// </summary>
  public void AwakeCamera() {
    _camera.enabled = true;
    _activeTime = 0f;
  }

  /// <summary>
  /// Инициализация.
  /// </summary>
  private void Start() {
    DontDestroyOnLoad(gameObject);
    _defaultRenderTarget = new RenderTexture(
      Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
    _image.texture = _defaultRenderTarget;
    SetRenderTarget(null);
  }
  
  /// <summary>
  /// Установка цели рендера.
  /// </summary>
  /// <param name="target"> Цель рендера. Если <c>null</c>, будет установлена цель по умолчанию. </param>
  public void SetRenderTarget(RenderTexture target) {
    _camera.targetTexture = target ? target : _defaultRenderTarget;
  }
  
  /// <summary>
  /// Свойство. Возвращает, если рендер включен на данный момент.<br />
  /// Критерии включения рендера:
  /// <list type="number">
  ///   <item> Активна главная страница. </item>
  ///   <item> Создано 3D-поле, и для модели разрешена оптимизация. </item>
  /// </list>
  /// </summary>
  public bool Enabled {
    get { 
      return 
        (MainMenuScreen.Instance != null
        && MainMenuScreen.Instance.gameObject.activeInHierarchy 
        || GameField3D.IsCreated && GameField3D.Instance.voxelModel.AllowOptimization);
    }
  }
  
  /// <summary>
  /// Свойство. Возварщает, если получен сигнал управления.<br />
  /// Включает: <br />
  /// 1) Тача. <br />
  /// 2) Нажатия левой кнопки мыши. <br />
  /// </summary>
  private bool touched {
    get {
      return Input.touchCount > 0 || Input.GetMouseButton(0);
    }
  }
  
  /// <summary>
  /// Управление рендером.
  /// </summary>
  private void Update() {
    if (_activated) {
      if (Enabled) {
        if (_camera.enabled) {
          if (_activeTime <= RenderTimeout) {
            _activeTime += Time.deltaTime;
          } else {
            _camera.enabled = false;
          }
        }

        if (touched) {
          AwakeCamera();
        }
      } else {
        AwakeCamera();
      }
    } else {
      _activated = touched;
    }
  }
}
