/*
 * Holds one cat's status, start time string and ID as public serializable fields.
 */
using IxbeVia;

namespace JsonType
{
	public class CatInfo : JsonBase
	{
		public int CatStatus;
		public string StartDateTime;
		public int CatID;
	}
}
