/*
 * Holds one cat's saved state (its id, life-cycle status and start time) and converts it to and
 * from JsonType.CatInfo for storage.
 */
using System;
using System.Globalization;

public class CatInfo {
	/// <summary>
	/// Saved as an int, so this order fixes the stored values Fire 0 through None 4; reordering
	/// would change what existing saves mean.
	/// </summary>
	public enum CatStatus {
		Fire,
		Soul,
		Spirit,
		Exit,
		None,
	}
	public System.DateTime startDateTime;
	public int catId;
	public CatStatus catStatus;

	public void Initialize(int id) {
		// Local time; ToJsonType writes it in the round-trip format, whatever the culture.
		startDateTime = System.DateTime.Now;
		catStatus = CatStatus.Fire;
		catId = id;
	}

	public void Initialize(int Id , CatStatus status) {
		startDateTime = System.DateTime.Now;
		catStatus = status;
		catId = Id;
	}

	public void Parse(JsonType.CatInfo jsonCatInfo) {
		// 端末の言語や地域を変えても読めるよう、カルチャに依らない形式で読む
		startDateTime = DateTime.Parse (jsonCatInfo.StartDateTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		catId = jsonCatInfo.CatID;
		// Cast without a range check, so the saved int must match the enum order.
		catStatus = (CatStatus)jsonCatInfo.CatStatus;
	}

	public JsonType.CatInfo ToJsonType() {
		JsonType.CatInfo jsonCatInfo = new JsonType.CatInfo ();
		jsonCatInfo.CatID = catId;
		jsonCatInfo.CatStatus = (int)catStatus;
		jsonCatInfo.StartDateTime = startDateTime.ToString ("o", CultureInfo.InvariantCulture);

		return jsonCatInfo;
	}
}
