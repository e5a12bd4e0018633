/// <summary>
/// マスターテーブルのレコードクラス
/// </summary>
public class MasterRecord
{
	public MasterRecord(){}
	public MasterRecord(int primaryKey)
	{
		this.Id = primaryKey;
	}

	/// <summary>
	/// Written through its private setter by MasterTable reflection when a header names it.
	/// </summary>
	public int Id{ get; private set; }
}
