/*
 * Parses a JSON string and binds it onto a new T through BuildFromJsonHash; a root that is not an
 * object arrives there as null.
 */
using System.Collections;

namespace IxbeVia {
	public static class JsonUtil {
		public static readonly string JsonBaseTypeName = typeof(JsonBase).FullName;

		/// <summary>
		/// Json 文字列から T を作り、各フィールドへバインドする。
		/// </summary>
		public static T BuildFromString<T>(string json) where T : JsonBase, new() {
			return (T)new T().BuildFromJsonHash(PLMiniJSON.Json.Deserialize(json) as IDictionary);
		}
	}
}
