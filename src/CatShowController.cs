/*
 * Builds the picture-book list on Awake. It counts every cat master record, sizes the scroll
 * content to fit and creates one BookCat per record. Each BookCat gets a tap callback that opens
 * the detail view only for booked cats. Finally it registers each booked cat so it shows unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 図鑑のねこを生成するコントローラー
/// </summary>
public class CatShowController : MonoBehaviour
{
      private const int showInterval = 8;
      private const int catWidth = 151;
      private int catMaxNumber;
      private float startPos_X;
      private float chackPos_X;
      private int endCatNo;
      private GameObject[] catArray;
      private NDUserData userData;
      /// <summary>
      /// 詳細画面Prefab
      /// </summary>
      [SerializeField]
      private CatDetailView catDetailView;

      /// <summary>
      /// Awake
      /// </summary>
      private void Awake()
      {
            this.userData = NDUserData.Instance;

            //ねこの総数を取得
            MasterDB masterDB = MasterDB.Instance;
            // This predicate accepts every record, so Find returns the whole cat table.
            MasterTable<CatMasterRecord>.JudgeDelegate judgeDelegate
                 = ((CatMasterRecord record) => { return true; });
            MasterTable<CatMasterRecord> catTable = masterDB.CatTable;
            List<CatMasterRecord> catList = catTable.Find(judgeDelegate);

            this.catMaxNumber = catList.Count;

            // 初期地点を取得
            this.startPos_X = this.transform.localPosition.x;
            this.chackPos_X = this.startPos_X;
            this.endCatNo = 0;

            // The content is 159 units wide per cat, so 20 cats give 3180. The height is fixed at
            // 195.
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(159 * this.catMaxNumber, 195);
            this.catArray = new GameObject[this.catMaxNumber];

            var prefabPath = "Prefabs/BookCat";
            var resourceLoader = ResourceLoader.Instance;
            var prefab = resourceLoader.Load<GameObject>(prefabPath);

            for (int i = 0; i < this.catMaxNumber; i++)
            {
                  CatMasterRecord catRecord = catList[i];
                  var go = Instantiate<GameObject>(prefab);
                  // Initialize parents the entry under this object before it looks up the entry's
                  // New child by path.
                  go.GetComponent<BookCat>().Initialize(catRecord, this.transform, (catMID) =>
                  {
                        // The booked check runs at tap time. Cats booked after the list was built
                        // still open details, and unbooked ones ignore the tap.
                        if (this.userData.GetCatBookInfo().ContainsKey(catMID))
                        {
                              var sePlayer = SePlayer.Instance;
                              sePlayer.Play("Sounds/Se/button_tap/button03b");
                              this.catDetailView.ShowDetailView(catMID);
                        }
                  });
                  this.catArray[i] = go;
            }

            this.ShowCat();
      }

      /// <summary>
      /// Update
      /// </summary>
      void Update()
      {
      }

      /// <summary>
      /// Catを表示。オブジェクト作成後に図鑑登録を行う。
      /// </summary>
      private void ShowCat()
      {
            foreach (int key in userData.GetCatBookInfo().Keys)
            {
                  if (this.userData.GetCatBookInfo().ContainsKey(key))
                  {
                        // Each book key is used as a 1-based index into catArray, which follows
                        // the order Find returned the records. Key 1 maps to index 0, and a key
                        // above the cat count throws.
                        this.catArray[key - 1].GetComponent<BookCat>().Registration();
                  }
            }
      }
}
