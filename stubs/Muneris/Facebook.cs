// Stand-in for the Muneris SDK's Facebook service (namespace Muneris.Facebook): a sign-in service with a score store
// behind it. Login succeeds for one local player, named after the machine's user; of the Graph API, the scores are served
// from memory for the session: a score posted to "me/scores" is kept, and "app/scores" answers the kept scores as a "data"
// list. As the SDK's native side does, each answer comes on a later frame and is sent by method name (OnFacebookLogin,
// OnFacebookLogout, OnFacebookApiResponse) to each registered callback and each live script that has the method, so the
// callback interfaces declare nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Muneris.Facebook
{
	public static class Facebook
	{
		const string LocalPlayerId = "local-player";
		static bool _loggedIn;
		static readonly Dictionary<string, Hashtable> _scores = new Dictionary<string, Hashtable>();
		static Facebook() { Host.Resetting += () => { _loggedIn = false; _scores.Clear(); }; }

		public static bool IsLoggedIn() { return _loggedIn; }

		public static void Login(ArrayList permissions)
		{
			Debug.Log("[Muneris] Facebook login of " + Environment.UserName + " asking for " + string.Join(", ", permissions.ToArray()));
			Answer(() => _loggedIn = true, "OnFacebookLogin");
		}

		public static void Logout() { Answer(() => _loggedIn = false, "OnFacebookLogout"); }

		/// <summary>A Graph API request: a POST to "me/scores" keeps the player's score, a GET of "app/scores" answers the
		/// kept scores, each with its player's id and name.</summary>
		public static void Api(string graphPath, string httpMethod, Hashtable parameters)
		{
			var response = new Hashtable();
			if (graphPath == "me/scores" && httpMethod == "POST")
			{
				var user = new Hashtable { { "id", LocalPlayerId }, { "name", Environment.UserName } };
				_scores[LocalPlayerId] = new Hashtable { { "score", parameters["score"] }, { "user", user } };
				response["success"] = true;
			}
			else if (graphPath == "app/scores" && httpMethod == "GET") response["data"] = new ArrayList(_scores.Values);
			else throw new NotSupportedException("Graph API " + httpMethod + " " + graphPath);
			Answer(null, "OnFacebookApiResponse", response, null);
		}

		/// <summary>On a later frame: the service's state changes, then the method (by name and number of parameters) is
		/// called on each registered callback and live script that has it; an exception in one is logged.</summary>
		static void Answer(Action change, string method, params object[] args)
		{
			FacebookReceiver.Post(() =>
			{
				if (change != null) change();
				var targets = global::Muneris.Muneris.Registered().Where(o => !(o is UnityEngine.Object)).Concat(UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)));
				foreach (object target in targets.ToList())
				{
					MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
					try { if (m != null) m.Invoke(target, args); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
			});
		}
	}

	/// <summary>The receiver of the native side's answers, made at the first one; it hands each on at the next frame.</summary>
	class FacebookReceiver : MonoBehaviour
	{
		static FacebookReceiver _instance;

		internal static void Post(Action answer)
		{
			if (_instance == null)
			{
				_instance = new GameObject("MunerisFacebook").AddComponent<FacebookReceiver>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			_instance.StartCoroutine(Later(Time.frameCount, answer));
		}

		static IEnumerator Later(int frame, Action answer)
		{
			while (Time.frameCount == frame) yield return null;
			answer();
		}
	}

	public class FacebookSessionException : MunerisException
	{
		public FacebookSessionException(string message) : base(message) { }
	}
	public class FacebookDialogException : MunerisException
	{
		public FacebookDialogException(string message) : base(message) { }
	}
	public class FacebookApiException : MunerisException
	{
		public FacebookApiException(string message) : base(message) { }
	}
	public interface IFacebookSessionCallback { }
	public interface IFacebookDialogCallback { }
	public interface IFacebookApiCallback { }
}
