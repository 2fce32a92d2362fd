// Stand-in for Prime31's Android social plug-ins (TwitterAndroid, FacebookAndroid, their TwitterManager and
// FacebookManager events, Prime31.Utils): nothing is sent anywhere; each post is logged and answered with the events the
// network raises after it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;

	internal static void LoginSucceeded(string username) { if (loginSucceededEvent != null) loginSucceededEvent(username); }
	internal static void RequestDidFinish(object response) { if (requestDidFinishEvent != null) requestDidFinishEvent(response); }
}

public static class TwitterAndroid
{
	static bool s_LoggedIn;

	public static void init(string consumerKey, string consumerSecret) { }

	public static bool isLoggedIn() { return s_LoggedIn; }

	// The player logs in at once.
	public static void showLoginDialog()
	{
		Debug.Log("Twitter: logged in");
		s_LoggedIn = true;
		TwitterManager.LoginSucceeded("player");
	}

	public static void postStatusUpdate(string status)
	{
		Debug.Log("Twitter post: " + status);
		TwitterManager.RequestDidFinish(status);
	}
}

public static class FacebookManager
{
	// The url of the finished dialog; empty when it was cancelled.
	public static event Action<string> dialogCompletedWithUrlEvent;

	internal static void DialogCompleted(string url) { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }
}

public static class FacebookAndroid
{
	static int s_Posts;

	public static void init(bool printKeyHash) { }

	// The player confirms the dialog at once.
	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		Debug.Log("Facebook " + dialogType + ": " + Prime31.Utils.Format(parameters));
		FacebookManager.DialogCompleted("fbconnect://success?post_id=" + ++s_Posts);
	}
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj) { Debug.Log(Format(obj)); }

		internal static string Format(object obj)
		{
			List<string> parts = new List<string>();
			if (obj is IDictionary)
			{
				foreach (DictionaryEntry e in (IDictionary)obj) parts.Add(e.Key + ": " + Format(e.Value));
				return "{ " + string.Join(", ", parts) + " }";
			}
			if (obj is IEnumerable && !(obj is string))
			{
				foreach (object o in (IEnumerable)obj) parts.Add(Format(o));
				return "[ " + string.Join(", ", parts) + " ]";
			}
			return obj == null ? "null" : obj.ToString();
		}
	}
}
