/*
 * Fills the user info panel on start. It looks up the current location's master record to show its
 * name, description and thumbnail. It also shows the user's current money, total money, total cat
 * count and start date. All texts are found by fixed scene paths.
 */
using UnityEngine;
using UnityEngine.UI;

using System.IO;

/// <summary>
/// ユーザー情報や拠点情報を取得、表示。
/// </summary>
public class UserInfoController : MonoBehaviour
{
      /// <summary>
      /// 拠点アイコン
      /// </summary>
      [SerializeField]
      private Image bathIcon;
      /// <summary>
      /// Start this instance.
      /// </summary>
      void Start()
      {
            var userData = NDUserData.Instance;

            /* 拠点情報取得 */
            var masterDb = MasterDB.Instance;
            var locationTable = masterDb.LocaTable;
            var location = locationTable.FindByPrimaryKey(userData.GetCurrentLocation());

            /* 拠点情報を挿入 */
            // タイトル
            var forestTitle = GameObject.Find
                  ("Canvas/UserInfo/UserInfoBG/TextBG" + "1/Forest_Title").GetComponent<Text>();
            // Each Find path builds the TextBG panel name by appending its number. Renaming a
            // panel or text in the scene makes Find return null and GetComponent throw.
            forestTitle.text = MasterDBUtility.GetText(location.NameTmId);

            // 説明文
            var forestInfo = GameObject.Find
                  ("Canvas/UserInfo/UserInfoBG/TextBG" + "1/Forest_Info").GetComponent<Text>();
            forestInfo.text = MasterDBUtility.GetText(location.ExplanTmId);

            var forestIconFileName = Path.GetFileName(location.SpritePath);
            // The icon path is the location path, a colon, then its last segment plus _thumb. For
            // example, Sprites/Forest becomes Sprites/Forest:Forest_thumb.
            var forestIconPath     = location.SpritePath + ":" + forestIconFileName + "_thumb";

            // サムネイル読み込み
            this.StartCoroutine(LoadForestIcon(forestIconPath));

            /* ユーザー情報取得、挿入 */
            var nowpeacoin = GameObject.Find
                 ("Canvas/UserInfo/UserInfoBG/TextBG" + "2/TextNP").GetComponent<Text>();
            // The money and count values go through ToString with no format and get a unit suffix
            // appended.
            nowpeacoin.text = userData.GetMoney().ToString() + "NP";

            var totalpeacoin = GameObject.Find
                 ("Canvas/UserInfo/UserInfoBG/TextBG" + "3/TextTotalNP").GetComponent<Text>();
            totalpeacoin.text = userData.GetTotalMoney().ToString() + "NP";
            
            var totalCats = GameObject.Find
                 ("Canvas/UserInfo/UserInfoBG/TextBG" + "4/TextTotalCatCount").GetComponent<Text>();
            // Reads the user's total cat count from user data, not the number of cats in the
            // picture book.
            totalCats.text = userData.GetTotalCatCount().ToString() + "匹";

            var startGameDateTime = GameObject.Find
                 ("Canvas/UserInfo/UserInfoBG/TextBG" + "5/TextStartDays").GetComponent<Text>();
            // The custom pattern gives a four-digit year, then a two-digit month and day, each
            // followed by its unit character.
            startGameDateTime.text = userData.GetStartGameDateTime().ToString(
                  "yyyy年MM月dd日"
            );
      }

      /// <summary>
      /// Update
      /// </summary>
      void Update()
      {
      }

      /// <summary>
      /// サムネイル読み込み。
      /// </summary>
      /// <returns>The forest icon.</returns>
      /// <param name="iconPath">Icon path.</param>
      private System.Collections.IEnumerator LoadForestIcon(string iconPath)
      {
            var resourceLoader = ResourceLoader.Instance;
            var loadOperation = resourceLoader.LoadAsync<Sprite>(iconPath, null);
            // Polls the load once per frame until it is done. No callback is passed, so the result
            // is read from Asset here.
            while (!loadOperation.IsDone)
            {
                  yield return null;
            }
            // The as cast leaves the icon null if the loaded asset is not a Sprite.
            bathIcon.sprite = loadOperation.Asset as Sprite;
      }
}
