/*
 * Enum of localized object kinds; INVALID comes last, so its value is six.
 */
namespace SmartLocalization
{
  public enum LocalizedObjectType
  {
    STRING, GAME_OBJECT, AUDIO, TEXTURE, TEXT_ASSET, FONT, INVALID
  }
}
