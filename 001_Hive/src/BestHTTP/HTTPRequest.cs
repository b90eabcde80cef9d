/*
 * Delegate types for a request: upload and download progress as bytes done against a total,
 * completion with the response, and a bool-returning check before a redirect. It also declares a
 * hook before headers are sent and a callback per header with its values.
 */
using System;
using System.Collections.Generic;

using BestHTTP.Authentication;
using BestHTTP.Extensions;
using BestHTTP.Forms;
using BestHTTP.Logger;

namespace BestHTTP
{
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
}
