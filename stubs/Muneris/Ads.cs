// Stand-in for the Muneris SDK's ad services (namespaces Muneris.BannerAd, Muneris.Takeover, Muneris.NativeUIView):
// each app event is a request for a takeover and, once a banner is registered, for a banner; there is no ad
// server here, so every request is answered as one with nothing to show, and nothing is ever shown.
using UnityEngine;

namespace Muneris.NativeUIView
{
	public enum UIPosition { TOP_CENTER }
}

namespace Muneris.BannerAd
{
	using global::Muneris.NativeUIView;

	public enum BannerSize { Size320x50 }

	public static class BannerAds
	{
		static BannerSize? _registered;
		static BannerAds() { Host.Resetting += () => _registered = null; }

		public static void RegisterBannerAd(BannerSize size) { _registered = size; }

		internal static void Request(string eventName)
		{
			if (_registered == null) return;
			var bannerEvent = new BannerAdEvent(eventName);
			var noAd = new BannerAdException("No " + _registered.Value + " banner ad to show for '" + eventName + "'");
			global::Muneris.Muneris.Answer<IBannerAdCallback>(c => c.OnBannerAdFail(bannerEvent, noAd));
		}
	}

	public class BannerAdEvent
	{
		public string Event { get; private set; }
		internal BannerAdEvent(string eventName) { Event = eventName; }
		public override string ToString() { return "BannerAdEvent " + Event; }
	}

	/// <summary>A loaded banner; the stand-in never loads one.</summary>
	public class BannerAdResponse
	{
		public BannerAdView BannerAdView { get; private set; }
	}

	public class BannerAdView
	{
		public void Show(UIPosition position) { Debug.Log("[Muneris] banner ad at " + position + ": nothing to show"); }
		public void Hide() { Debug.Log("[Muneris] banner ad hidden"); }
	}

	public class BannerAdException : MunerisException
	{
		public BannerAdException(string message) : base(message) { }
	}

	public interface IBannerAdCallback
	{
		void OnBannerAdFail(BannerAdEvent bannerAdEvent, MunerisException e);
	}
}

namespace Muneris.Takeover
{
	public static class Takeovers
	{
		/// <summary>Whether the SDK's own takeover views may be shown for app events.</summary>
		public static bool ShowBuiltinUI { get; set; }

		internal static void Request(string eventName)
		{
			if (!ShowBuiltinUI) return;
			var takeoverEvent = new TakeoverEvent(eventName);
			var noAd = new TakeoverException("No takeover to show for '" + eventName + "'");
			global::Muneris.Muneris.Answer<ITakeoverCallback>(c => c.OnTakeoverRequestStart(takeoverEvent));
			global::Muneris.Muneris.Answer<ITakeoverCallback>(c => c.OnTakeoverFail(takeoverEvent, noAd));
			global::Muneris.Muneris.Answer<ITakeoverCallback>(c => c.OnTakeoveRequestEnd(takeoverEvent));
		}
	}

	public class TakeoverEvent
	{
		public string Event { get; private set; }
		internal TakeoverEvent(string eventName) { Event = eventName; }
		public override string ToString() { return "TakeoverEvent " + Event; }
	}

	public class TakeoverException : MunerisException
	{
		public TakeoverException(string message) : base(message) { }
	}

	public interface ITakeoverCallback
	{
		void OnTakeoverRequestStart(TakeoverEvent takeoverEvent);
		void OnTakeoverFail(TakeoverEvent takeoverEvent, MunerisException munerisException);
		void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent);
	}
}
