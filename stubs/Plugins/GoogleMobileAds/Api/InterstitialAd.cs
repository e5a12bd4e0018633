// Stand-in for Google Mobile Ads' InterstitialAd: loads at once, and Show prints the ad and closes it
// right away, as if the user closed it at once (AdClosed is raised inside Show).
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdClosed;

		private bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded() { return loaded; }

		// Releases the ad: it is no longer loaded and cannot be shown.
		public void Destroy() { loaded = false; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.Error.WriteLine("[Ad] interstitial shown");
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
