/*
 * Holds shared constants: a palette limit of 30, three web page addresses and a hashtag string.
 */
namespace PixelArt {
  /// <summary>
  /// Константы.
  /// </summary>
  public static class Const {
    /// <summary>
    /// A const value is copied into calling code at compile time, so changing it takes effect only
    /// where that code is rebuilt.
    /// </summary>
    public const int    MAX_PALETTE                           = 30;
    public const string PrivacyPolicyUrl                      = "https://www.studio.example/privacy-policy/";
    public const string TermsOfUseUrl                         = "https://www.studio.example/terms-of-use/";
    public const string AutoRenewableSubscriptionPageUrl      = "https://www.studio.example/auto-renewable-subscription-pixel-builder-android/";
    public const string HashTag                               = "#pixelbuilder";
  }
}
