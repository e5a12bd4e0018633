/*
 * Detail panel for one cat in the picture book. ShowDetailView fills in the number, name,
 * description, harvest count, thumbnail and rarity stars from master and user data. It then shows
 * the panel over a dark backdrop. The next and previous buttons step through booked cats in Sort
 * order, wrapping at either end, by calling ShowDetailView again. The record shown is kept in
 * catRecord, which the step methods compare against, so ShowDetailView must run before them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 図鑑ねこ詳細画面
/// </summary>
public class CatDetailView : MonoBehaviour
{
      /// <summary> 画面を暗くするやつ </summary>
      [SerializeField]
      private GameObject blackScreenGO;

      /// <summary> 最高レア度 </summary>
      [SerializeField]
      private RankStarView rankStarView;

      /// <summary> ねこ通し番号テキスト </summary>
      [SerializeField]
      private Text catNoText;

      /// <summary> ねこの名前テキスト </summary>
      [SerializeField]
      private Text catNameText;

      /// <summary> ねこの説明テキスト </summary>
      [SerializeField]
      private Text catDescText;

      /// <summary> ねこの収穫数テキスト </summary>
      [SerializeField]
      private Text catHarvValueText;

      /// <summary> シェアボタンPrefab </summary>
      [SerializeField]
      private GameObject sharePrefab;

      /// <summary> ねこサムネイル画像 </summary>
      [SerializeField]
      private Image catThumbnailImage;

      /// <summary> ねこのレコード </summary>
      private CatMasterRecord catRecord;

      /// <summary> SePlayer </summary>
      private SePlayer sePlayer;

      /// <summary>
      /// 詳細画面を表示
      /// </summary>
      /// <param name="catMID">ねこのマスターデータのプライマリーキー</param>
      public void ShowDetailView(int catMID)
      {
            // 詳細画面を表示
            this.gameObject.SetActive(true);

            // ねこのMDロード
            var masterDB = MasterDB.Instance;
            var catTable = masterDB.CatTable;
            // catRecord is replaced on every call. GetNextCatMID and GetPrevCatMID read it as the
            // current position.
            this.catRecord = catTable.FindByPrimaryKey(catMID);

            // ねこの収穫量を取得
            var catsData = CatsData.Instance;
            var ndUserData = NDUserData.Instance;
            long harvValue = ndUserData.GetAcquisitionCatCount(catMID);

            // Textにデータ格納
            this.catNoText.text = $"#{this.catRecord.Sort}";
            this.catNameText.text = MasterDBUtility.GetText(this.catRecord.NameTmId);
            this.catDescText.text = MasterDBUtility.GetText(this.catRecord.DescTmId);
            this.catHarvValueText.text = $"{harvValue}体";

            // サムネイル画像
            this.catThumbnailImage.sprite = catsData.GetCatThumbSprite(catMID);

            // 星
            this.rankStarView.SetRank(this.catRecord.Rank);

            // 背景のブロッキングシートを表示
            this.blackScreenGO.SetActive(true);
      }

      /// <summary>
      /// ▶ボタン処理
      /// </summary>
      public void OnNextButton()
      {
            // sePlayer is assigned in Start, so these handlers rely on the object having been
            // active once before a button is pressed.
            this.sePlayer.Play("Sounds/Se/button_tap/button03b");
            this.ShowDetailView(this.GetNextCatMID());
      }

      /// <summary>
      /// ◀ボタン処理
      /// </summary>
      public void OnPrevButton()
      {
            this.sePlayer.Play("Sounds/Se/button_tap/button03b");
            this.ShowDetailView(this.GetPrevCatMID());
      }

      /// <summary>
      /// ✖ボタン処理
      /// </summary>
      public void OnCloseButton()
      {
            this.sePlayer.Play("Sounds/Se/button_tap/button03b");
            this.gameObject.SetActive(false);
            this.blackScreenGO.SetActive(false);
      }

      /// <summary>
      /// シェアボタン処理
      /// </summary>
      public void OnShareButton()
      {
            this.sePlayer.Play("Sounds/Se/button_tap/button03b");
            // The share prefab is created at the world origin with no parent, and this class keeps
            // no reference to it.
            Instantiate(this.sharePrefab, Vector3.zero, Quaternion.identity);
      }

      /// <summary>
      /// 次のMIDを取得する。最後尾に達したら先頭に戻る
      /// </summary>
      /// <returns>MID</returns>
      private int GetNextCatMID()
      {
            // Zero is only a starting value; both branches below overwrite it.
            int nextMID = 0;
            var userData = NDUserData.Instance;
            var masterDB = MasterDB.Instance;
            var catTable = masterDB.CatTable;

            // 自分より後ろの図鑑済みのレコードを取得
            var tempList = catTable.Find((record =>
                this.catRecord.Sort < record.Sort && userData.GetCatBookInfo().ContainsKey(record.Id)
            ));

            // 次のレコードが無いなら先頭に戻る
            if (tempList.Count <= 0)
            {
                  // With nothing booked after the current Sort, the search wraps to booked cats
                  // before it, and the smallest of those comes first. For example, booked Sorts 2,
                  // 5 and 9 with 9 shown give 2.
                  tempList = catTable.Find((record =>
                      this.catRecord.Sort > record.Sort && userData.GetCatBookInfo().ContainsKey(record.Id)
                  ));
            }

            // 一番近いレコードを探す
            if (0 < tempList.Count)
            {
                  // Ascending order puts the nearest later Sort first. With current 5 and booked
                  // 2, 7 and 9, the result is 7.
                  tempList.Sort((a, b) => a.Sort.CompareTo(b.Sort));
                  nextMID = tempList[0].Id;
            }
            // 他に図鑑済みが無いなら自分を代入
            else
            {
                  // Reached when no other cat is booked, so pressing the button redraws the same
                  // cat.
                  nextMID = this.catRecord.Id;
            }
            return nextMID;
      }

      /// <summary>
      /// 前のMIDを取得する。一番目に達したら最後尾に戻る
      /// </summary>
      /// <returns>MID</returns>
      private int GetPrevCatMID()
      {
            int prevMID = 0;
            var userData = NDUserData.Instance;
            var masterDB = MasterDB.Instance;
            var catTable = masterDB.CatTable;

            // 自分より前の図鑑済みのレコードを取得
            var tempList = catTable.Find((record =>
                  this.catRecord.Sort > record.Sort && userData.GetCatBookInfo().ContainsKey(record.Id)
            ));

            // 前のレコードが無いなら最後尾に戻る
            if (tempList.Count <= 0)
            {
                  // With nothing booked before the current Sort, the search wraps to later booked
                  // cats. For example, current 2 with booked 5 and 9 ends at 9 after the
                  // descending sort.
                  tempList = catTable.Find((record =>
                      this.catRecord.Sort < record.Sort && userData.GetCatBookInfo().ContainsKey(record.Id)
                  ));
            }

            // 一番近いレコードを探す
            if (0 < tempList.Count)
            {
                  // Descending order puts the nearest earlier Sort first. With current 7 and
                  // booked 2 and 5 before it, the result is 5.
                  tempList.Sort((a, b) => b.Sort.CompareTo(a.Sort));
                  prevMID = tempList[0].Id;
            }
            // 他に図鑑済みが無いなら自分を代入
            else
            {
                  prevMID = this.catRecord.Id;
            }
            return prevMID;
      }

      /// <summary> Start </summary>
      private void Start()
      {
            this.sePlayer = SePlayer.Instance;
      }
}
