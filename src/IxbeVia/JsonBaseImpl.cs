/*
 * Converts objects implementing JsonBase to and from JSON-shaped data by reflecting over their
 * public instance fields. ToHashtable walks each field, honours the JsonFieldAttribute Ignore and
 * Name settings, and recursively turns nested JsonBase values, lists and dictionaries into
 * Hashtables and List<object>. ToJson and ToEscapedJson then hand that table to the PLMiniJSON
 * serializer. BuildFromJsonHash goes the other way: for each field it looks up the key in an
 * already parsed dictionary, and ProcessValue coerces the value to the field's declared type,
 * logging and storing null on a mismatch. Both directions share a private helper whose static
 * caches keep field lists, attributes and a type classification, so each type is reflected only
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;

namespace IxbeVia {
	public static class JsonBaseImpl {
		/// <summary>
		/// クラス定義を参考にしてHashtableに変換する
		/// </summary>
		public static Hashtable ToHashtable(this JsonBase self, bool ignoreNull=false) {
			// Declared as null first so that the lambda assigned on the next line can call itself
			// for list elements.
			Func<Type, object, object> GetVal = null;

			GetVal = (type, val) => {
				if (val != null) {
					if (IsJsonBase(type)) {
						return (val as JsonBase).ToHashtable();
					}
					// Handles fields declared as object that hold a JsonBase at runtime, including
					// elements of non-generic lists, which arrive here with innerType object.
					if (type == typeof(System.Object) && IsJsonBase(val.GetType())) {
						return (val as JsonBase).ToHashtable();
					}

					JsonFieldTypeEnum typeEnum = JsonBaseImplHelper.JsonFieldTypeToEnum(type);

					// Arrays classify as IList and List<T> as List, so both take this branch and
					// come back as a new List<object>.
					if (typeEnum == JsonFieldTypeEnum.IList || typeEnum == JsonFieldTypeEnum.List) {
						IList valList = val as IList;

						//プリミティブ型の配列は特別扱い
						if (type.IsArray && (type.GetElementType().IsPrimitive)) {
							// Primitive arrays such as int[] are returned as the same instance,
							// unconverted, because their elements need no recursion.
							return valList;
						}
						Type innerType = typeof(object);
						if (typeEnum == JsonFieldTypeEnum.List) {
							// For List<T> the element type drives the recursion; for arrays and
							// other IList types it stays object, so each element is checked by its
							// runtime type.
							innerType = type.GetGenericArguments()[0];
						}
						List<object> dstValList = new List<object>();
						
						foreach(var v in valList) {
							dstValList.Add(GetVal(innerType, v));
						}
						return dstValList;
					}
				}
				// Null values and every type not handled above (numbers, strings, enums, DateTime)
				// pass through unchanged for the serializer to handle.
				return val;
			};

			Hashtable hash = new Hashtable();
			var fis = JsonBaseImplHelper.GetFieldInfoCache(self.GetType());
			
			foreach(var fi in fis) {
				// Attribute lookups are cached, and a field without the attribute gets null. In
				// that case the field's own name is used as the key.
				var jfa = JsonBaseImplHelper.FindJsonFieldAttribute(fi);
				string name = fi.Name;
				if (jfa != null) {
					if (jfa.Ignore == true) {
						continue;
					}
					if (string.IsNullOrEmpty(jfa.Name) == false) {
						name = jfa.Name;
					}
				}

				Type type = fi.FieldType;
				JsonFieldTypeEnum typeEnum = JsonBaseImplHelper.JsonFieldTypeToEnum(type);
				//Hashtable と Dictionary の場合にはその中身を再帰的に変換する必要がある
				//単純に代入すると Json.cs の Serializer.SerializeValue() で IDictionary は deep copy されないことによって
				//List 系の中身がワークしない.
				// A null dictionary field goes through the plain branch below, like any null field.
				if ((typeEnum == JsonFieldTypeEnum.Hashtable || typeEnum == JsonFieldTypeEnum.Dictionary) && fi.GetValue(self) != null) {
					IDictionary valDict = fi.GetValue(self) as IDictionary;
					Hashtable dstValDict = new Hashtable();
					foreach (DictionaryEntry de in valDict) {
						// Keys are copied as they are. Each non-null value is converted by its
						// runtime type, so a JsonBase value becomes a nested Hashtable.
						dstValDict[de.Key] = (de.Value == null) ? null : GetVal(de.Value.GetType(), de.Value);
					}
					hash[name] = dstValDict;
				} else {
					object val = GetVal(type, fi.GetValue(self));
					// ignoreNull only drops fields whose value is null after conversion; a
					// non-null dictionary field is always written, even when it is empty.
					if (ignoreNull) {
						if (val == null) {
							continue;
						}
					}
					hash[name] = val;
				}
			}

			return hash;
		}

		/// <summary>
		/// クラス定義を参考にJson変換する
		/// </summary>
		public static string ToJson(this JsonBase self, bool ignoreNull=false) {
			// ToEscapedJson differs only in the third argument, which its inline label marks as
			// Unicode escaping.
			string json = PLMiniJSON.Json.Serializer.Serialize(self.ToHashtable(ignoreNull), false, false);
			return json;
		}

		public static string ToEscapedJson(this JsonBase self, bool ignoreNull=false) {
			string json = PLMiniJSON.Json.Serializer.Serialize(self.ToHashtable(ignoreNull), false
			                                                   , true /* escapeUnicode */);
			return json;
		}

		/// <summary>
		/// JsonStringから内部に作られている IDictionary を情報を (登録されていれば) 辿ってバインドしてソースと紐付ける
		/// </summary>
		public static JsonBase BuildFromJsonHash(this JsonBase self, IDictionary hash) {
			// Returns a value that is ready to store in a field of the given type. It throws
			// InvalidCastException when no case can produce one; the field loop below catches that
			// exception and logs it.
			Func<Type, object, object> ProcessValue = null;
			ProcessValue = (type, val) => {
				if (val == null) {
					if (type.IsValueType) {
						// A null for a value-type field becomes its default, so a null int gives
						// 0. For int? the created default is itself null.
						return Activator.CreateInstance(type);
					}
					return null;
				}

				JsonFieldTypeEnum typeEnum = JsonBaseImplHelper.JsonFieldTypeToEnum(type);
				switch (typeEnum) {
				case JsonFieldTypeEnum.JsonBase:
					// A new instance is created and filled recursively. If the JSON value is not a
					// dictionary, the case breaks to the final throw.
					JsonBase jsmf_val = Activator.CreateInstance(type) as JsonBase;
					var hash_val = val as IDictionary;
					if (hash_val != null) {
						return jsmf_val.BuildFromJsonHash(hash_val);
					}
					break;
				case JsonFieldTypeEnum.Int:
					{
						// Numbers quoted as strings are parsed with a warning. For example, "42"
						// for an int field becomes 42.
						if (val is string) {
							PEDebug.Logger.LogWarning("intが文字列で返されています!重くなるよ");
							return Int32.Parse((string)val);
						} else if (val is IConvertible) {
							// Other numeric types are converted through IConvertible. For example,
							// a parsed double 3.0 becomes 3, and 2.7 rounds to 3.
							return ((IConvertible)val).ToInt32(null);
						}
						return (int)val;
					}
				case JsonFieldTypeEnum.UInt:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("uintが文字列で返されています!重くなるよ");
							return UInt32.Parse((string)val);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToUInt32(null);
						}
						return (uint)val;
					}
				case JsonFieldTypeEnum.Long:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("longが文字列で返されています!重くなるよ");
							return Int64.Parse((string)val);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToInt64(null);
						}
						return (long)val;
					}
				case JsonFieldTypeEnum.ULong:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("ulongが文字列で返されています!重くなるよ");
							return UInt64.Parse((string)val);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToUInt64(null);
						}
						return (ulong)val;
					}
				case JsonFieldTypeEnum.Byte:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("byteが文字列で返されています!重くなるよ");
							return Byte.Parse((string)val);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToByte(null);
						}
						return (byte)val;
					}
				case JsonFieldTypeEnum.SByte:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("sbyteが文字列で返されています!重くなるよ");
							return SByte.Parse((string)val);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToSByte(null);
						}
						return (sbyte)val;
					}
				case JsonFieldTypeEnum.Single:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("singleが文字列で返されています!重くなるよ");
							// Floating-point strings are parsed with the invariant culture, so
							// "1.5" reads the same on every locale.
							return Single.Parse((string)val, CultureInfo.InvariantCulture);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToSingle(null);
						}
						return (float)val;
					}
				case JsonFieldTypeEnum.Double:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("doubleが文字列で返されています!重くなるよ");
							return Double.Parse((string)val, CultureInfo.InvariantCulture);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToDouble(null);
						}
						return (double)val;
					}
				case JsonFieldTypeEnum.Bool:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("boolが文字列で返されています!重くなるよ");
							return Boolean.Parse((string)val);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToBoolean(null);
						}
						return (bool)val;
					}
				case JsonFieldTypeEnum.Short:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("shortが文字列で返されています!重くなるよ");
							return Int16.Parse((string)val);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToInt16(null);
						}
						return (short)val;
					}
				case JsonFieldTypeEnum.UShort:
					{
						if (val is string) {
							PEDebug.Logger.LogWarning("ushortが文字列で返されています!重くなるよ");
							return UInt16.Parse((string)val);
						} else if (val is IConvertible) {
							return ((IConvertible)val).ToUInt16(null);
						}
						return (ushort)val;
					}
				case JsonFieldTypeEnum.DateTime:
					{
						// Only strings in the exact pattern year-month-day followed by 24-hour
						// time with seconds are accepted. Anything else makes ParseExact throw a
						// FormatException, which the field loop does not catch.
						DateTime dt = DateTime.ParseExact((string)val, "yyyy-MM-dd HH':'mm':'ss",
				        	                              DateTimeFormatInfo.InvariantInfo);
						return dt;
					}
				case JsonFieldTypeEnum.String:
					//Convert.ToString を使うと haxe のStringを置き換えた時に死ぬ
					return val.ToString();
				case JsonFieldTypeEnum.Enum:
					// Builds the enum from its underlying numeric value rather than from its name.
					return Enum.ToObject(type, val);
				case JsonFieldTypeEnum.Hashtable:
					//拡張する場合にはここの対応が必要
					if (val.GetType() == typeof(Hashtable)) {
						return val;
						//_JsonKv_ でくるめればよいのだけど
					} else if (val is IDictionary) {
						return new Hashtable(val as IDictionary);
					}
					break;
				case JsonFieldTypeEnum.Dictionary:
					{
						Type genericType = typeof(object);
						// The field's concrete dictionary type is instantiated directly. For a
						// generic dictionary, its second type argument selects how the values are
						// converted.
						var instance = Activator.CreateInstance(type) as IDictionary;
						if (type.IsGenericType == true) {
							genericType = type.GetGenericArguments()[1];
						}

						foreach (DictionaryEntry de in (val as IDictionary)) {
							//キーはパースしない
							instance[de.Key] = ProcessValue(genericType, de.Value);
						}
						return instance;
					}
				case JsonFieldTypeEnum.Other:
					//直接代入可能
					if (type.IsAssignableFrom(val.GetType()) == true) {
						return val;
					}
					break;
				}

				throw new InvalidCastException(string.Empty);
			};

			PEDebug.Test.Assert(self != null, "self == null");
			PEDebug.Test.Assert(self.GetType() != null, "self.GetType() == null");

			// Returns null instead of self when there is no data. In that case no field is
			// touched.
			if (hash == null) {
				return null;
			}

			var fis = JsonBaseImplHelper.GetFieldInfoCache(self.GetType());
			
			foreach(var fi in fis) {
				var jfa = JsonBaseImplHelper.FindJsonFieldAttribute(fi);
				string name = fi.Name;
				if (jfa != null) {
					if (string.IsNullOrEmpty(jfa.Name) == false) {
						name = jfa.Name;
					}
					if (jfa.Ignore == true) {
						continue;
					}
				}

				object fieldObj = null;
				// Every non-ignored field is assigned below, so a field whose key is missing is
				// overwritten with null rather than keeping its previous value.
				if (hash.Contains(name)) {
					Type valueType = fi.FieldType;
					var valObject = hash[name];

					bool isGenericList = (valueType.IsGenericType 
					                      && (valueType.GetGenericTypeDefinition() == typeof(List<>)));
					
					// Arrays and List<T> are rebuilt element by element here. Other list types go
					// through ProcessValue.
					if (valueType.IsArray || isGenericList == true) {
						if (valObject != null) {
							var valList = valObject as IEnumerable;
							//IEnumerable は ICollection のサブクラスではないのでうまく型を判定できない
							if (valList != null && valList is ICollection) {
								Type componentType;
								int i = 0;
								if (isGenericList == true) {
									componentType = valueType.GetGenericArguments()[0];
								} else {
									componentType = valueType.GetElementType();
								}
								
								IList instanceList = null;
								if (isGenericList == true) {
									instanceList = Activator.CreateInstance(valueType) as IList;
								} else {
									instanceList = Array.CreateInstance(componentType, (valList as ICollection).Count);
								}
								
								Array instanceArray = instanceList as Array;

								// A failed element is logged and skipped. Because i does not
								// advance, later elements move down, and an array keeps default
								// values in its final slots.
								foreach (var listItem in (List<Object>)valList) {
									try {
										if (isGenericList == true) {
											instanceList.Add(ProcessValue(componentType, listItem));
										} else {
											instanceArray.SetValue(ProcessValue(componentType, listItem), i);
										}
										i++;
									} catch (InvalidCastException) {
										string msg = string.Format("{0}#{1}[{2}]の型の整合性がとれていません. {3}({4}) を {5} に変換することはできません.(0)",
										                           self.GetType(), fi.Name, i, listItem, listItem.GetType(),
										                           valueType);
										PEDebug.Logger.LogWarning(msg);
									}
								}
								fieldObj = instanceList;
							} else {
								string msg = string.Format("{0}#{1}の型の整合性がとれていません. {2} を {3} に変換することはできません.(1)",
								                           self.GetType(), fi.Name, name, valueType);
								PEDebug.Logger.LogWarning(msg);
								fieldObj = null;
							}
						} else {
							fieldObj = null;
						}
					} else {
						try {
							// On a cast failure fieldObj stays null, and that null is still
							// written to the field below.
							fieldObj = ProcessValue(valueType, valObject);
						} catch (InvalidCastException e) {
							PEDebug.Logger.LogError(e.ToString());
							string msg = string.Format("{0}#{1}の型の整合性がとれていません. {2}({3}) を {4} に変換することはできません.(2)",
							                           self.GetType(), fi.Name, valObject, valObject.GetType(),
							                           valueType);
							PEDebug.Logger.LogError(msg);
						}
					}
				} else {
					//Optional check
					if (jfa != null && jfa.Optional == true) {
					} else {
						var type = fi.FieldType;
						PEDebug.Logger.LogWarning(string.Format("keyがみつからない. {0}#{1}({2}) as {3}",
					                                                      self.GetType(), fi.Name, name, type));
					}
					fieldObj = null;
				}

				fi.SetValue(self, fieldObj);
			}
			return self;
		}

		/// <summary>
		/// Relies on the cached classification, so nullable and collection types are never treated
		/// as JsonBase.
		/// </summary>
		public static bool IsJsonBase(this Type type) {
			return JsonBaseImplHelper.JsonFieldTypeToEnum(type) == JsonFieldTypeEnum.JsonBase;
		}

		/////////////////
		// internal
		private static class JsonBaseImplHelper {
			/// <summary>
			/// The three caches are static and shared by every conversion. Nothing here removes
			/// entries, so they grow with each distinct field and type seen.
			/// </summary>
			private static Dictionary<FieldInfo, JsonFieldAttribute> jsonFieldAttributeCache
				= new Dictionary<FieldInfo, JsonFieldAttribute>();
			private static Dictionary<Type, FieldInfo[]> fieldInfoCache
				= new Dictionary<Type, FieldInfo[]>();
			private static Dictionary<Type, JsonFieldTypeEnum> jsonFieldTypeEnumCache
				= new Dictionary<Type, JsonFieldTypeEnum>();
			
			#region Properties
			public static Dictionary<FieldInfo, JsonFieldAttribute> JsonFieldAttributeCache {
				get { return jsonFieldAttributeCache; }
			}
			
			public static Dictionary<Type, FieldInfo[]> FieldInfoCache {
				get { return fieldInfoCache; }
			}

			public static Dictionary<Type, JsonFieldTypeEnum> JsonFieldTypeEnumCache {
				get { return jsonFieldTypeEnumCache; }
			}
			#endregion

			#region Method
			public static FieldInfo[] GetFieldInfoCache(Type type) {
				FieldInfo[] fis;
				if (FieldInfoCache.TryGetValue(type, out fis) == false) {
					// Only public instance fields take part; properties and non-public fields are
					// never serialized or bound.
					fis = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
					FieldInfoCache[type] = fis;
				}
				return fis;
			}

			/// <summary>
			/// Warms all three caches for every type in the executing assembly that has the
			/// interface named by JsonUtil.JsonBaseTypeName, so later conversions skip reflection.
			/// </summary>
			public static void RegistTypeInfoAll() {
				foreach (var type in Assembly.GetExecutingAssembly().GetTypes()) {
					if (type.GetInterface(JsonUtil.JsonBaseTypeName) != null) {
						RegistTypeInfo(type);
					}
				}
			}
			
			public static void RegistTypeInfo(Type type) {
				var fis = GetFieldInfoCache(type);
				foreach(var fi in fis) {
					// Called only to populate the type and attribute caches; the return values are
					// discarded.
					JsonFieldTypeToEnum(fi.FieldType);
					FindJsonFieldAttribute(fi);
				}
			}
			
			/// <summary>
			/// Uses the default ignoreNull of false.
			/// </summary>
			public static string ToJson(JsonBase js) {
				return js.ToJson();
			}
			
			public static Hashtable ToHashtable(JsonBase js) {
				return js.ToHashtable();
			}
			
			/// <summary>
			/// JsonFieldAttribute を探してくる
			/// </summary>
			public static JsonFieldAttribute FindJsonFieldAttribute(FieldInfo fi) {
				JsonFieldAttribute jfa;
				//キャッシュあり
				if (JsonFieldAttributeCache.TryGetValue(fi, out jfa)) {
					return jfa;
				}
				object[] attrs = fi.GetCustomAttributes(true);
				// The loop does not stop at the first match; if several JsonFieldAttributes are
				// present, the last one wins.
				for (int i=0; i<attrs.Length; i++) {
					if (attrs[i] is JsonFieldAttribute) {
						jfa = attrs[i] as JsonFieldAttribute;
					}
				}
				JsonFieldAttributeCache[fi] = jfa;
				return jfa;
			}
			
			/// <summary>
			/// Json 変換中に使う 型 <=> Enum 対応付け関数
			/// </summary>
			public static JsonFieldTypeEnum JsonFieldTypeToEnum(Type type) {
				JsonFieldTypeEnum jfe;
				if (JsonFieldTypeEnumCache.TryGetValue(type, out jfe)) {
					return jfe;
				}
				
				// The order of these tests matters. string and List<> are caught before the IList
				// check, arrays fall into IList, and Hashtable is caught before the general
				// IDictionary check.
				if (type == typeof(Int32) || type == typeof(int?)) {
					jfe = JsonFieldTypeEnum.Int;
				} else if (type == typeof(UInt32) || type == typeof(uint?)) {
					jfe = JsonFieldTypeEnum.UInt;
				} else if (type == typeof(Int64) || type == typeof(long?)) {
					jfe = JsonFieldTypeEnum.Long;
				} else if (type == typeof(UInt64) || type == typeof(ulong?)) {
					jfe = JsonFieldTypeEnum.ULong;
				} else if (type == typeof(byte) || type == typeof(byte?)) {
					jfe = JsonFieldTypeEnum.Byte;
				} else if (type == typeof(sbyte) || type == typeof(sbyte?)) {
					jfe = JsonFieldTypeEnum.SByte;
				} else if (type == typeof(float) || type == typeof(float?)) {
					jfe = JsonFieldTypeEnum.Single;
				} else if (type == typeof(double) || type == typeof(double?)) {
					jfe = JsonFieldTypeEnum.Double;
				} else if (type == typeof(bool) || type == typeof(bool?)) {
					jfe = JsonFieldTypeEnum.Bool;
				} else if (type == typeof(short) || type == typeof(short?)) {
					jfe = JsonFieldTypeEnum.Short;
				} else if (type == typeof(ushort) || type == typeof(ushort?)) {
					jfe = JsonFieldTypeEnum.UShort;
				} else if (type == typeof(DateTime) || type == typeof(DateTime?)) {
					jfe = JsonFieldTypeEnum.DateTime;
				} else if (type == typeof(string)) {
					jfe = JsonFieldTypeEnum.String;
				} else if (type.IsGenericType == true && type.GetGenericTypeDefinition() == typeof(List<>)) {
					jfe = JsonFieldTypeEnum.List;
				} else if (type.GetInterface("System.Collections.IList") != null) {
					jfe = JsonFieldTypeEnum.IList;
				} else if (type.IsEnum) {
					jfe = JsonFieldTypeEnum.Enum;
				} else if (type.GetInterface(JsonUtil.JsonBaseTypeName) != null) {
					jfe = JsonFieldTypeEnum.JsonBase;
				} else if (type == typeof(JsonBase)) {
					jfe = JsonFieldTypeEnum.JsonBase;
				} else if (type == typeof(Hashtable)) {
					jfe = JsonFieldTypeEnum.Hashtable;
				} else if (type.GetInterface("System.Collections.IDictionary") != null) {
					jfe = JsonFieldTypeEnum.Dictionary;
				} else {
					jfe = JsonFieldTypeEnum.Other;
				}

				JsonFieldTypeEnumCache[type] = jfe;
				return jfe;
			}
			#endregion
		}
		
		///<summary>
		///シリアライズ可能なフィールドの型
		///</summary>
		private enum JsonFieldTypeEnum {
			/// <summary>
			/// Nested objects that are converted recursively through BuildFromJsonHash and
			/// ToHashtable.
			/// </summary>
			JsonBase,
			Int,
			UInt,
			Long,
			ULong,
			Byte,
			SByte,
			Single,
			Double,
			Bool,
			Short,
			UShort,
			DateTime,
			String,
			Hashtable,
			Dictionary,
			Enum,
			/// <summary>
			/// Any IList that is not List&lt;T&gt;, including arrays; these are not bound by the
			/// IList case in ProcessValue.
			/// </summary>
			IList,
			List,
			/// <summary>
			/// Fallback category, bound only when the parsed value is already assignable to the
			/// field type.
			/// </summary>
			Other,
		};
	}
}
