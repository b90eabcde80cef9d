namespace LayoutControl.Motor {
  /// <summary>
  /// Runtime-обработчик тачей.
  /// </summary>
  public interface IMotor {
    bool Active {
      get; set;
    }
    
    /// <summary>
    /// <see cref="Axis"/>
    /// </summary>
    Axis Axis { get; set; }
    
    /// <summary>
    /// Обновление состояния.
    /// </summary>
    /// <param name="data"> <see cref="MotorData"/> </param>
    /// <returns> должен возвращать, если необходимо остановить обновление. </returns>
    bool Update(MotorData data);
    
    /// <summary>
    /// Сброс состояния.
    /// </summary>
    void Stop();
  }
}
