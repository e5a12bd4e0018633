// Stand-in for Google Mobile Ads' AdRequest: what a load asks for; here only the test devices are kept.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> TestDevices { get; private set; }

		private AdRequest(Builder builder) { TestDevices = new List<string>(builder.testDevices); }

		public class Builder
		{
			internal readonly List<string> testDevices = new List<string>();

			public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }

			public AdRequest Build() { return new AdRequest(this); }
		}
	}
}
