/*
 * Fills two texts under this object on start. One is the user's title, chosen from title master
 * records by how many cats are in the book. The other is the completion rate: booked cats as a
 * share of all cat records.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル、コンプリート率
/// 大枠のタイトルオブジェクトを生成。生成に合わせて称号オブジェオブジェ、コンプオブジェをマスターデータの個数分生成。
/// 100%になったら経由毎の末尾にクリアオブジェクトを表示。
/// </summary>
public class TitleAndComp : MonoBehaviour
{
      /// <summary>Start this instance.</summary>
      private void Start()
      {
            var titleCompThransform = this.gameObject.transform;

            this.TitleSetting(titleCompThransform);
            this.ComplateSetting(titleCompThransform);
      }

      /// <summary>Update this instance.</summary>
      private void Update()
      {
      }

      /// <summary>
      /// 称号のセット
      /// </summary>
      /// <param name="titleCompTextTransform">Title comp text transform.</param>
      private void TitleSetting(Transform titleCompTextTransform)
      {
            var userInfo = NDUserData.Instance;
            var masterDB = MasterDB.Instance;
            var titleTable = masterDB.TitleTable;
            MasterTable<TitleMasterRecord>.JudgeDelegate judgeDelegate = ((TitleMasterRecord record) => { return true; });

            List<TitleMasterRecord> titleList = titleTable.Find(judgeDelegate);

            // catBookDataのカウント
            int bookCount = userInfo.GetCatBookInfo().Count;

            // Stays null if no threshold is met, and string.Format then shows nothing after the
            // label.
            string title = null;

            /* Titleを測る処理
             * titleの要素数ぶん、要素を後ろから順に回し、
             * 手に入れた称号数に等しいか＞又は以上の場合に処理は抜けて称号を表示。
             */
            for (int titleSort = titleList.Count-1; 0 <= titleSort; titleSort--)
            {
                  var titleRecord = titleList[titleSort];
                  // Scanning from the end picks the last record whose Collection threshold the
                  // book count meets. This is the highest title only if records come back in
                  // ascending Collection order. For example, thresholds 0, 10 and 30 with 12
                  // booked select 10.
                  if (titleRecord.Collection <= bookCount)
                  {
                        title = MasterDBUtility.GetText(titleRecord.NameTmId);
                        break;
                  }
            }
            var titleObj = titleCompTextTransform.Find("Text_Title").GetComponent<Text>();

            titleObj.text = string.Format("称号: {0}",title);
      }

      /// <summary>
      /// コンプ率のセット
      /// </summary>
      /// <param name="titleCompTextTransform">Title comp text transform.</param>
      private void ComplateSetting(Transform titleCompTextTransform)
      {
            var userInfo = NDUserData.Instance;
            var masterDB = MasterDB.Instance;

            var locationTable = masterDB.LocaTable;
            LocationMasterRecord locationRecord = locationTable.FindByPrimaryKey(userInfo.GetCurrentLocation());

            MasterTable<CatMasterRecord>.JudgeDelegate judgeDelegate
                 = ((CatMasterRecord record) => { return true; });
            MasterTable<CatMasterRecord> catTable = masterDB.CatTable;
            List<CatMasterRecord> typeList = catTable.Find(judgeDelegate); // ねこの種類。
            Debug.LogFormat("ねこの種類数 " + typeList.Count + "図鑑登録数 " + userInfo.GetCatBookInfo().Count);

            var compObj = titleCompTextTransform.Find("Text_Complate").GetComponent<Text>();

            int complate = 0;
            // With nothing booked, the rate stays 0 and no division happens.
            if (0 < userInfo.GetCatBookInfo().Count)
            {
                  // The int cast truncates. For example, 7 of 30 is 23.33, shown as 23%. It
                  // reaches 100 only when every cat record is booked.
                  complate = (int)((float)userInfo.GetCatBookInfo().Count / (float)typeList.Count * 100);
            }

            compObj.text = string.Format("ねこコンプ率    {0}%", complate.ToString());
      }
}
