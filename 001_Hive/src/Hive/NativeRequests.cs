/*
 * Tracks pending native requests by integer id and matches JSON replies back to them. A request is
 * registered with Add. ParseJsonResponse reads the reply's requestId and removes the matching
 * entry, so each request is resolved at most once.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Hive.NativeDialogs;
using Hive.Json;

namespace Hive
{
	internal abstract class NativeRequest
	{
		public readonly int RequestId;

		public NativeRequest(int reqId)
		{
			RequestId = reqId;
		}
	}

	internal class NativeRequestsDispatcher<T> where T : NativeRequest
	{
		private Dictionary<int, T> _requests = new Dictionary<int, T>();

		public NativeRequestsDispatcher()
		{
		}

		public void Add(T req)
		{
			// Null requests are ignored, and a duplicate RequestId makes Dictionary.Add throw.
			if (req != null)
				_requests.Add(req.RequestId, req);
		}

		public bool Remove(int reqId)
		{
			return _requests.Remove(reqId);
		}

		public bool Remove(T req)
		{
			// Removes the entry stored under req's RequestId, whether or not that entry is this
			// same object.
			if (req == null)
				return false;

			T deleteReq;
			if (_requests.TryGetValue(req.RequestId, out deleteReq) == false)
				return false;

			_requests.Remove(req.RequestId);

			return true;
		}

		public void Clear()
		{
			_requests.Clear();
		}

		public bool ParseJsonResponse(string msg, out JsonNode json, out T req)
		{
			req = null; json = null;
			if (string.IsNullOrEmpty(msg))
				return false;

			json = JsonNode.ParseJsonString(msg);
			// A missing requestId reads as -1 and fails the match. In that case json is still
			// returned, already parsed.
			int reqId = json.OptInt32("requestId", -1);
			if (reqId < 0 || _requests.TryGetValue(reqId, out req) == false)
				return false;

			_requests.Remove(reqId);
			return true;
		}
	}
}
