using IxbeVia;

namespace JsonType
{
	/// <summary>
	/// Web api response.
	/// </summary>
	public class WebApiResponse : JsonBase
	{
		/// <summary>
		/// The status.
		/// </summary>
		public string status;
	}
}
