namespace LayoutControl.Motor {
  /// <summary>
  /// Состояние жеста.
  /// </summary>
  public enum GestureStateType {
    Idle,
    Process
  }
}
