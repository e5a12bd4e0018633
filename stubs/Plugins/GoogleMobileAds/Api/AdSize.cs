// Stand-in for Google Mobile Ads' AdSize: a banner's size in dp; SmartBanner spans the screen width.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize SmartBanner = new AdSize(true);

		public int Width { get; private set; }
		public int Height { get; private set; }
		public bool IsSmartBanner { get; private set; }

		public AdSize(int width, int height) { Width = width; Height = height; }

		private AdSize(bool isSmartBanner) { IsSmartBanner = isSmartBanner; }

		public override string ToString() { return IsSmartBanner ? "smart banner" : Width + "x" + Height; }
	}
}
