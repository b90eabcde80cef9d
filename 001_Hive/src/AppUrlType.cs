/// <summary>
/// Chooses the URL form: platform default, plain HTTP, or app link.
/// </summary>
public enum AppUrlType
{
  PlatformDefault,
  Http,
  AppLink,
}
