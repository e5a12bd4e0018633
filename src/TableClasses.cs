/// <summary>
/// テキストマスター
/// </summary>
public class TextMasterRecord : MasterRecord
{
	/// <summary>
	/// Each property here is filled by MasterTable from the CSV column whose header matches its
	/// name, ignoring case.
	/// </summary>
	public string Ja{ get; private set; }
}

/// <summary>
/// 猫マスター
/// </summary>
public class CatMasterRecord : MasterRecord
{
	public int NameTmId{ get; private set; }
	public int DescTmId{ get; private set; }
	public int Sort{ get; private set; }
	public int Rank{ get; private set; }
	public int Size{ get; private set; }
	public int ForestID{ get; private set; }
	/// <summary>
	/// Array properties are written in the CSV as slash-separated numbers, such as 10/20/30.
	/// </summary>
	public int[] RevenueArray{ get; private set; }
	public int[] CostArray{ get; private set; }
	public int[] UnlockCountArray{ get; private set; }
	public string AnimationSpritePath{ get; private set; }
	public string ThumbnailSpritePath{ get; private set; }
	// テキストマスターから引く
	public string CatName{ get; private set; }
}

/// <summary>
/// 場所マスター
/// </summary>
public class LocationMasterRecord : MasterRecord
{
	public int NameTmId{ get; private set; }
	public int ExplanTmId{ get; private set; }
	/// <summary>
	/// Parsed with long.Parse, so the cell must hold a whole number within the range of long.
	/// </summary>
	public long Price{ get; private set; }
	public string SpritePath{ get; private set; }
}

/// <summary>
/// 称号マスター
/// </summary>
public class TitleMasterRecord : MasterRecord
{
	/// <summary>
	/// Filled from MasterDatas/TitleMaster when MasterDB builds its TitleTable.
	/// </summary>
	public int NameTmId{ get; private set; }
	public int Collection{ get; private set; }
}
