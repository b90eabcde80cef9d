/*
 * Gallery permission states and the callback that reports one; Unauthorized is 0, the default.
 */
namespace Hive
{
  public delegate void GalleryPermissionDelegate(GalleryPermissionStatus result);

  public enum GalleryPermissionStatus
  {
    Unauthorized,
    Granted,
    Denied
  }
}
