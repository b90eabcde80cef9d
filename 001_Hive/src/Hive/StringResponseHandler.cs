/*
 * Internal callback that receives a request id and its string message.
 */
namespace Hive
{
    internal delegate void StringResponseHandler(int reqestId, string message);
}
