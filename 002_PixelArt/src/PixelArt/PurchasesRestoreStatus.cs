namespace PixelArt {
  /// <summary>
  /// Статус восстановления покупок.
  /// </summary>
  public enum PurchasesRestoreStatus {
    Failed,
    Completed,
    NothingToRestore
  }
}
