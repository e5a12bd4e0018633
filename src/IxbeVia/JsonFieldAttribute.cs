using System;

namespace IxbeVia {
	/// <summary>
	/// Json のキー名 (Name)、変換対象外 (Ignore)、キーが無くても警告しない (Optional) を指定する。
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class JsonFieldAttribute : Attribute {
		public string Name { get; set; }
		public bool Ignore { get; set; }
		public bool Optional { get; set; }
	}
}
