// Stand-in for Google Mobile Ads' AdSize: a banner's size; SmartBanner spans the screen width.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();

		private AdSize() { }

		public override string ToString() { return "smart banner"; }
	}
}
