namespace Hive.Market.UI {
  /// <summary>
  /// Обработчик элементов. Управляет расположением элемента.
  /// </summary>
  public interface IHandler {
    bool Enabled  { get; set; }
    bool Expand   { get; set; }
    
    /// <summary>
    /// Происходит при создании элемента.
    /// </summary>
    /// <param name="item"> Элемент. </param>
    void Attach(ProductItem item);
    
    /// <summary>
    /// Происходит при удалении элемента.
    /// </summary>
    /// <param name="item"> Удаляемый элемент. </param>
    void Remove(ProductItem item);
    
    /// <summary>
    /// Сброс.
    /// </summary>
    void Reset();
  }
}
