/*
 * Sets up the location screen. Initialize switches the BGM by the current location, looks up that
 * location's sprite path in MasterDB, and starts a coroutine that loads the sprite group
 * asynchronously and assigns the matching sprite to this object's Image. isPreparation turns true
 * only after the sprite is set, so callers can poll it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class BackGround : MonoBehaviour
{
	/// <summary>
	/// 初期化が終わったらtrueになります。
	/// </summary>
	public bool isPreparation = false;

	private Image image;

	public void Initialize ()
	{
		this.image = gameObject.GetComponent<Image> ();

		var nd = NDUserData.Instance;

		// BGM変更
		var bgmPlayer = BgmPlayer.Instance;
		// Locations up to 6 get the first track; all later locations get the second.
		bgmPlayer.Swap ((nd.GetCurrentLocation () <= 6) ? "Sounds/Bgm/stage1-5/tsukiyonoayatsutriningyou" : "Sounds/Bgm/stage6-10/shizukanarunatsunopulse1", true);

		// MasterDBから現在のLocation情報を取得
		var mDb = MasterDB.Instance;
		var locaTable = mDb.LocaTable;
		var record = locaTable.FindByPrimaryKey( nd.GetCurrentLocation () );

		// SetBackgroundSprite
		string spritePath = record.SpritePath;
		StartCoroutine ( SetBackGround (spritePath) );
	}

	private IEnumerator SetBackGround( string spritePath )
	{
		// 非同期ロード開始
		ResourceLoader loader = ResourceLoader.Instance;
		// The group is loaded from the full path, and the sprite inside it is found by the path's
		// last segment, so "x/y/z" looks up "z" in the group loaded from "x/y/z".
		ResourceLoadOperation loadOperation = loader.LoadAsync<SpriteGroup>(spritePath, null);
		// Polls once per frame until loading finishes.
		while (!loadOperation.IsDone)
		{
			yield return null;
		}

		// Sprite取得
		SpriteGroup backGroundGroup = loadOperation.Asset as SpriteGroup;
		string spriteName = Path.GetFileName (spritePath);
		image.sprite = backGroundGroup.Find (spriteName);

		// 初期化が終わったことを通知。
		isPreparation = true;
		yield break;
	}
}
