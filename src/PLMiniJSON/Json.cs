/*
 * Reads JSON by parsing it into a JsonDocument and copying the tree element by element into plain
 * objects. Writes by walking such a tree into a Utf8JsonWriter over a memory buffer.
 * Json.Serialize always uses the relaxed encoder, which keeps non-ASCII text as is; only
 * Serializer.Serialize can ask for ASCII escaping. Any JsonBase is written through its ToHashtable
 * form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using IxbeVia;

namespace PLMiniJSON {
	/// <summary>
	/// MiniJSON 互換の Json 変換。文字列の読み書きは System.Text.Json に任せる。
	/// 読み込み結果: object → Dictionary&lt;string,object&gt;, array → List&lt;object&gt;, 整数 → long, 小数 → double。
	/// </summary>
	public static class Json {
		public static object Deserialize(string json) {
			if (json == null) {
				return null;
			}
			// Malformed text makes JsonDocument.Parse throw. The document is disposed only after
			// the whole tree has been copied out of it.
			using (var doc = JsonDocument.Parse(json)) {
				return ToObject(doc.RootElement);
			}
		}

		public static string Serialize(object obj, bool pretty) {
			return Serializer.Serialize(obj, pretty, false);
		}

		private static object ToObject(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (var p in e.EnumerateObject()) {
					// A repeated key keeps its last value.
					dict[p.Name] = ToObject(p.Value);
				}
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (var v in e.EnumerateArray()) {
					list.Add(ToObject(v));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				// 12 reads as 12L, while 12.5, or an integer beyond long such as 2 to the power
				// 64, reads as a double.
				return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			}
			// JSON null, and any kind not matched above, becomes null.
			return null;
		}

		public static class Serializer {
			/// <summary>
			/// escapeUnicode が true なら ASCII 以外を \uXXXX で書く。
			/// </summary>
			public static string Serialize(object obj, bool pretty, bool escapeUnicode) {
				var options = new JsonWriterOptions {
					Indented = pretty,
					Encoder = escapeUnicode ? JavaScriptEncoder.Default : JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
				};
				using (var stream = new MemoryStream()) {
					using (var writer = new Utf8JsonWriter(stream, options)) {
						Write(writer, obj);
					}
					return Encoding.UTF8.GetString(stream.ToArray());
				}
			}

			// それ以外の型 (enum, DateTime など) は MiniJSON と同じく ToString() の文字列で書く
			private static void Write(Utf8JsonWriter w, object value) {
				switch (value) {
				case null: w.WriteNullValue(); break;
				case JsonBase jb: Write(w, jb.ToHashtable()); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry de in dict) {
						w.WritePropertyName(de.Key.ToString());
						Write(w, de.Value);
					}
					w.WriteEndObject();
					break;
				case IList list:
					w.WriteStartArray();
					foreach (var v in list) {
						Write(w, v);
					}
					w.WriteEndArray();
					break;
				case float f: w.WriteNumberValue(f); break;
				case double d: w.WriteNumberValue(d); break;
				case decimal m: w.WriteNumberValue(m); break;
				case ulong u: w.WriteNumberValue(u); break;
				// Each smaller integer type is widened to long; ulong has its own case above,
				// since its upper range does not fit in long.
				case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(value)); break;
				default: w.WriteStringValue(value.ToString()); break;
				}
			}
		}
	}
}
