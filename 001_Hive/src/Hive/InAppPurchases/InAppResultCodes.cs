/*
 * Outcome codes for in-app operations. The values are implicit, so None is 0, Ok is 1 and each
 * following code adds one.
 */
namespace Hive.InAppPurchases
{
    public enum InAppResultCodes
    {
        None,
        
        Ok,
        Cancelled,
        Failed,
        NotSupported,
        ServiceUnavailabe,
        ItemUnavailable,
        ItemAlreadyOwned,
        VerificationFailed,
        CannotMakePayment,
        UnknownException,
        InvalidOperationException,
        BadRequestException,
    }
}
