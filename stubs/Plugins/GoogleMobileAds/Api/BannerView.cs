// Stand-in for Google Mobile Ads' BannerView: as on a device, the banner appears as soon as it is loaded.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		private readonly AdSize size;
		private readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			size = adSize;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			Console.Error.WriteLine("[Ad] banner " + size + " shown at " + position);
		}

		// Already visible once loaded (there is no Hide to undo).
		public void Show() { }
	}
}
