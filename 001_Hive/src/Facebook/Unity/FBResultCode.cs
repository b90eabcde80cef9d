/*
 * Result codes with explicit values: Ok at 0 is the default of an unset field, and the error group
 * starts at 100, above Busy at 3.
 */
namespace Facebook.Unity
{
    public enum FBResultCode
    {
        Ok = 0,
        Cancelled = 1,
        Failed = 2,
        Busy = 3,

        // ## WARNING ##
        // All new failure codes should be added /AFTER/ all existing 
        // results codes. This is to ensure that all existing clients 
        // can maintain their existing behavior.

        UnknownError = 100,
        FormatError = 101,
        AuthenticationError = 102,
        AccessTokenExpiredError = 103,
    }
}
