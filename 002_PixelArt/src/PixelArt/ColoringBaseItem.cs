
/*
 * Three enums sorting colorings by filter, state and type; each enum's values count from zero.
 */
namespace PixelArt {
  public enum ColoringFilter {
    All,
    Gallery,
    MyWorks,
    BlockingDailyBonus
  }

  public enum ColoringState {
    Inactive,
    InWork, 
    Completed
  }

  public enum ColoringType {
    Common,
    Premium,
    BlockingAds,
    DailyBonus,
    BlockingSubs
  }
}
