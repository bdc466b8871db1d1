// Stand-in for the Muneris SDK's app events (namespace Muneris.AppEvent): a reported event is recorded, logged and
// offered to the ad services (banner ads, takeovers), which have nothing to show.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Muneris.BannerAd;
using Muneris.Takeover;

namespace Muneris.AppEvent
{
	public static class AppEvents
	{
		static readonly List<string> _reported = new List<string>();
		static AppEvents() { Host.Resetting += () => _reported.Clear(); }

		/// <summary>The names of the events reported so far, oldest first.</summary>
		public static IList<string> Reported { get { return _reported.AsReadOnly(); } }

		public static void Report(string eventName) { Report(eventName, null); }

		public static void Report(string eventName, Hashtable parameters)
		{
			_reported.Add(eventName);
			Debug.Log("[Muneris] app event '" + eventName + "'" + (parameters == null ? "" : " " + parameters.toJson()));
			Takeovers.Request(eventName);
			BannerAds.Request(eventName);
		}
	}

	public interface IAppEventCallback { }
}
