/*
 * Static URL helpers over Application.OpenURL. OpenProtocolUrl prefers the protocol URL and falls
 * back to the web URL, returning false only when both are null or empty. The obsolete method
 * always opens the HTTP URL and returns true, and GetProtocolUrl returns null.
 */
using System;
using UnityEngine;

public class Helper
{
    [Obsolete("hiveFoundation_tryOpenUrl is deprecated. Please use Helper.OpenProtocolUrl instead")]
    public static bool hiveFoundation_tryOpenUrl(string protocolUrl, string httpUrl)
    {
        Application.OpenURL(httpUrl);
        return true;
    }

    public static bool OpenProtocolUrl(string protocolUrl, string webUrl = null)
    {
        // An empty protocol URL counts as missing, so "" with webUrl set opens webUrl.
        string url = !String.IsNullOrEmpty(protocolUrl) ? protocolUrl : webUrl;
        if (String.IsNullOrEmpty(url)) return false;
        Application.OpenURL(url);
        return true;
    }

    public static string GetProtocolUrl(string webUrl)
    {
        return null;
    }
}
