/// <summary>
/// Looks up a text record by primary key in the MasterDB singleton and returns its Ja field.
/// </summary>
public static class MasterDBUtility
{
	public static string GetText(int textMasterId)
	{
		MasterDB masterDB = MasterDB.Instance;

		TextMasterRecord defaultMaster = masterDB.TextTable.FindByPrimaryKey(textMasterId);

		return defaultMaster.Ja;
	}
}
