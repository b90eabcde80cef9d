using System;

namespace Hive.Market {
  /// <summary>
  /// Сервис восстановление покупок элементов.
  /// </summary>
  public interface IRestoreService {
    /// <summary>
    /// Тег сервиса.
    /// </summary>
    string  Tag { get; }
    
    /// <summary>
    /// Начало выполнения восстановления.
    /// </summary>
    /// <param name="cb"> Обратный вызов после завершения восстановления. </param>
    void    GetData(Action<string, string[]> cb);
  }
}
