// Stand-in for the StartApp ad SDK, an ad service: it remembers what it was asked in calls, and shows
// nothing.
using System.Collections.Generic;

namespace StartApp {
	public static class StartAppWrapper {
		public enum BannerPosition { BOTTOM }

		public static readonly List<string> calls = new List<string>();

		public static void init () => calls.Add("init");

		public static void loadAd () => calls.Add("loadAd");

		public static void showSplash () => calls.Add("showSplash");

		public static void removeBanner (BannerPosition position) => calls.Add("removeBanner " + position);
	}
}
