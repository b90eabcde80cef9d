/*
 * Dialog callback carrying the sending Dialog and its string result.
 */
namespace Hive
{
  public delegate void DialogHandler(Dialog sender, string result);
}
