/*
 * Turns either a locally chosen result code or a Facebook SDK IResult into one event payload with
 * a result code and a readable message. The IResult constructor tests in this order: null,
 * cancelled, raw text without a parsed dictionary, no dictionary, then the dictionary's "error"
 * entry. In that entry, OAuth errors and the codes 102 and 190 get specific codes. Succeeded and
 * Cancelled are derived from ResultCode, and the texture and raw-text accessors read the stored
 * IResult, so both return null for payloads built from a code alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

namespace Facebook.Unity
{
    public class FBEventArgs : EventArgs
    {
        public readonly FBResultCode ResultCode;
        public readonly string Message;
        public readonly IResult FacebookResult;

        /// <summary>
        /// Used for outcomes decided without an SDK response, such as already logged in, busy or
        /// not logged in.
        /// </summary>
        public FBEventArgs(FBResultCode code, string message = null)
        {
            ResultCode = code;
            Message = message;
            FacebookResult = null;
        }

        public FBEventArgs(IResult result)
        {
            FacebookResult = result;
            if (result == null)
            {
                ResultCode = FBResultCode.UnknownError;
                Message = "Missing response data";
            }
            else if (result.Cancelled)
            {
                ResultCode = FBResultCode.Cancelled;
                Message = !string.IsNullOrEmpty(result.Error) ? result.Error : "Operation cancelled";
            }
            else if (result.RawResult != null && result.ResultDictionary == null)
            {
                // Raw text that did not parse into a dictionary counts as success with a null
                // Message; callers that want data read it through GetRawData.
                ResultCode = FBResultCode.Ok;
            }
            else if (result.ResultDictionary == null)
            {
                ResultCode = FBResultCode.UnknownError;
                Message = !string.IsNullOrEmpty(result.Error) ? result.Error : "Missing response data";
            }
            else
            {
                object errorObj = null;
                // No "error" key means success, whatever else the dictionary holds.
                if (!result.ResultDictionary.TryGetValue("error", out errorObj))
                {
                    ResultCode = FBResultCode.Ok;
                }
                else if (errorObj is string)
                {
                    ResultCode = FBResultCode.UnknownError;
                    // A bare string error becomes the message as is.
                    Message = errorObj as string;
                }
                else if (!(errorObj is Dictionary<string, object>))
                {
                    ResultCode = FBResultCode.FormatError;
                    Message = "Failed to parse response data";
                }
                else
                {
                    // Entries that are missing or of the wrong type are skipped, leaving errorType
                    // null, Message null and errorCode 0.
                    Dictionary<string, object> error = errorObj as Dictionary<string, object>;
                    int errorCode = 0;
                    string errorType = null;
                    object obj;
                    if (error.TryGetValue("type", out obj) && obj is string)
                        errorType = (string)obj;
                    if (error.TryGetValue("message", out obj) && obj is string)
                        Message = (string)obj;
                    if (error.TryGetValue("code", out obj) && obj is int)
                        errorCode = (int)obj;
                    ResultCode = FBResultCode.UnknownError;
                    // An OAuthException without a positive code returns here as
                    // AuthenticationError. With a code, the switch can still refine it: type
                    // OAuthException, code 190 and no message gives Message "Authentication error"
                    // and then ResultCode AccessTokenExpiredError.
                    if (errorType == "OAuthException")
                    {
                        ResultCode = FBResultCode.AuthenticationError;
                        if (String.IsNullOrEmpty(Message))
                            Message = "Authentication error";

                        if (errorCode <= 0)
                            return;
                    }
                    switch (errorCode)
                    {
                        case 102:
                        case 190:
                            // CallApi reacts to this code by refreshing the access token once and
                            // retrying.
                            ResultCode = FBResultCode.AccessTokenExpiredError;
                            if (String.IsNullOrEmpty(Message))
                                Message = "Access Token has expired";
                            break;
                        default:
                            // A default code keeps the code chosen above, so an OAuth error with
                            // another code stays AuthenticationError.
                            if (String.IsNullOrEmpty(Message))
                                Message = "Unknown error";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only Ok counts as success; a cancellation is neither succeeded nor an ordinary error.
        /// </summary>
        public bool Succeeded { get { return ResultCode == FBResultCode.Ok; } }
        public bool Cancelled { get { return ResultCode == FBResultCode.Cancelled; } }

        public Texture2D GetTexture()
        {
            // Only a graph result carries a texture; any other result type, or no result, yields
            // null.
            var r = FacebookResult as IGraphResult;
            return r != null ? r.Texture : null;
        }

        public string GetRawData()
        {
            return FacebookResult != null ? FacebookResult.RawResult : null;
        }

        public override string ToString()
        {
            return string.Format("FBEventArgs ResultCode = {0}, Message = {1}", ResultCode, Message);
        }
    }
}
