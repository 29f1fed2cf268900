/*
 * Stand-in for the Chartboost ad service, which can't be had here. It is not the service: no ad is
 * fetched or drawn. Caching answers at once with the cache event once init has been called, else
 * with the failure event; showing makes an impression visible; the back key closes it.
 */
using System;

namespace Chartboost {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;

		CBLocation(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public static class CBManager {
		public enum CBImpressionError { Internal, NoAdFound }

		public static event Action<string> didCacheInterstitialEvent;
		public static event Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
		public static event Action<string> didShowInterstitialEvent;
		public static event Action<string> didDismissInterstitialEvent;
		public static event Action didCacheMoreAppsEvent;
		public static event Action<CBImpressionError> didFailToLoadMoreAppsEvent;

		internal static void cachedInterstitial(string location) { didCacheInterstitialEvent?.Invoke(location); }
		internal static void failedInterstitial(string location) { didFailToLoadInterstitialEvent?.Invoke(location, CBImpressionError.Internal); }
		internal static void showedInterstitial(string location) { didShowInterstitialEvent?.Invoke(location); }
		internal static void dismissedInterstitial(string location) { didDismissInterstitialEvent?.Invoke(location); }
		internal static void cachedMoreApps() { didCacheMoreAppsEvent?.Invoke(); }
		internal static void failedMoreApps() { didFailToLoadMoreAppsEvent?.Invoke(CBImpressionError.Internal); }
	}

	public static class CBBinding {
		static bool initialised;
		static CBLocation interstitialLocation;

		/// <summary>What shows now: "interstitial", "more apps", or null.</summary>
		public static string impression { get; private set; }

		public static void init(string appId, string appSignature) { initialised = true; }

		public static void cacheInterstitial(CBLocation location) {
			if (initialised) CBManager.cachedInterstitial(location.ToString());
			else CBManager.failedInterstitial(location.ToString());
		}

		public static void cacheMoreApps() {
			if (initialised) CBManager.cachedMoreApps();
			else CBManager.failedMoreApps();
		}

		public static void showInterstitial(CBLocation location) {
			impression = "interstitial";
			interstitialLocation = location;
			CBManager.showedInterstitial(location.ToString());
		}

		public static void showMoreApps() { impression = "more apps"; }

		public static bool isImpressionVisible() { return impression != null; }

		public static bool onBackPressed() {
			if (impression == null) return false;
			var closed = impression;
			impression = null;
			if (closed == "interstitial") CBManager.dismissedInterstitial(interstitialLocation.ToString());
			return true;
		}

		public static void pause(bool paused) { }

		public static void destroy() {
			initialised = false;
			impression = null;
		}
	}
}
