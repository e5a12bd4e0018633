using IxbeVia;

namespace JsonType
{
	/// <summary>
	/// Web api request.
	/// </summary>
	public class WebApiRequest : JsonBase
	{
	}
}
