using System;

namespace PixelArt {
  /// <summary>
  /// Информация об ежедневном бонусе.
  /// </summary>
  public struct DailyBonusData {
    /// <summary>
    /// Id картинки.
    /// </summary>
    public string   Id;
    
    /// <summary>
    /// Наступило ли время картинки.
    /// </summary>
    public DateTime TimeUnlock;
    
    /// <summary>
    /// День.
    /// </summary>
    public int      Day;
    
    /// <summary>
    /// Boosted-функциона.
    /// </summary>
    public bool     Boosted;
  }
}
