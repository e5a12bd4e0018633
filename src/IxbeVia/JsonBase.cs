namespace IxbeVia {
	/// <summary>
	/// JsonBaseImpl で Hashtable/Json と相互変換できる型の印。
	/// </summary>
	public interface JsonBase {
	}
}
