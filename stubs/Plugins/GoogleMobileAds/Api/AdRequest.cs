// Stand-in for Google Mobile Ads' AdRequest: what a load asks for; here nothing is asked.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}
}
