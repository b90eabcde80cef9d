/*
 * Asks a native Android singleton whether the device location is in the EEA or unknown. The two
 * properties query it synchronously. RequestIsEeaLocation starts an asynchronous check using the
 * privacy settings from AppProfile, and the native side answers through LocationReceived.
 */
using System;

namespace Hive.PellaVik
{
public sealed class LLEeaLocationManager
{
#region NATIVE METHOD STRING
    private const string METHOD_REQUEST_LOCATION = "LLEEALocationManagerRequestLocation";
    private const string METHOD_IS_LOCATION_IN_EEA_OR_UKNOWN = "LLEEALocationManagerIsLocationInEEAOrUknown";
    private const string METHOD_IS_LOCATION_RECEIVED = "LLEEALocationManagerIsLocationReceived";
    #endregion

    #region NATIVE CALLBACK METHOD
    private delegate void LLEeaLocationNativeDelegateStatus(bool result);

    #endregion

    #region PUBLIC METHOD & PROPERTY

    public static bool IsLocationInEeaOrUnknown
    {
        get
        {
            return LLAndroidJavaSingletone<LLEeaLocationManager>.CallStatic<bool>(METHOD_IS_LOCATION_IN_EEA_OR_UKNOWN);
        }
    }

    public static bool IsLocationReceived
    {
        get
        {
            return LLAndroidJavaSingletone<LLEeaLocationManager>.CallStatic<bool>(METHOD_IS_LOCATION_RECEIVED);
        }
    }

    public static void RequestIsEeaLocation(Action<bool> callback)
    {
        // Only one request runs at a time: calls made while one is pending are ignored, and their
        // callbacks are never invoked.
        if (isRequestAvailable)
        {
            isRequestAvailable = false;

            requestCallback = callback;

            LLPrivacySettings privacySettings = global::AppProfile.Instance.LLSdk.PrivacySettings;

            LLAndroidJavaSingletone<LLEeaLocationManager>.CallStatic(METHOD_REQUEST_LOCATION, privacySettings.PublisherID, privacySettings.MaxSecondsBeforeEeaLocationResponse, LLAndroidJavaCallback.ProxyCallback(LocationReceived));
        }
    }

    #endregion

    #region PRIVATE CLASS VARIABLE
    private static bool isRequestAvailable = true;
    private static Action<bool> requestCallback;
    #endregion

    #region NATIVE CALLBACK METHOD
    /// <summary>
    /// The attribute lets AOT builds call this static method from native code; the delegate above
    /// gives its signature.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(LLEeaLocationNativeDelegateStatus))]
    private static void LocationReceived(bool result)
    {
        // The flag is reset before the callback runs, so the callback can start a new request.
        isRequestAvailable = true;

        if (requestCallback != null)
        {
            requestCallback(result);
        }
    }
    #endregion
}
}
