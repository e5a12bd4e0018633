using System;

public class CatInfo {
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
		// Local time; ToJsonType writes it with the current culture's format.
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
		// DateTime.Parse uses the current culture, so a save written under another culture may
		// fail to parse.
		startDateTime = DateTime.Parse (jsonCatInfo.StartDateTime);
		catId = jsonCatInfo.CatID;
		// The stored int is cast straight to CatStatus, so the enum order must not change.
		catStatus = (CatStatus)jsonCatInfo.CatStatus;
	}

	public JsonType.CatInfo ToJsonType() {
		JsonType.CatInfo jsonCatInfo = new JsonType.CatInfo ();
		jsonCatInfo.CatID = catId;
		jsonCatInfo.CatStatus = (int)catStatus;
		jsonCatInfo.StartDateTime = startDateTime.ToString ();

		return jsonCatInfo;
	}
}
