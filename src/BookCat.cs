/*
 * Sets up one cat entry in the picture-book list. Initialize positions it by sort number, shows
 * its thumbnail and hides its New mark. Registration brightens the entry and shows New the first
 * time the cat is confirmed. OnTap passes the cat's master id to the callback given by the
 * creator.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 図鑑のねこを実際に生成
/// </summary>
public class BookCat : MonoBehaviour
{
      private CatsData catData;
      private GameObject newImage;
      private Image componentImage;

      private int myNumber;
      private int catMID;

      public delegate void OnTapDelegate(int catMID);
      OnTapDelegate onTapCallback;

      /// <summary>
      /// 表示する情報をセットし初期化
      /// </summary>
      public void Initialize(CatMasterRecord catRecord, Transform parent, OnTapDelegate tapCallback)
      {
            if (this.catData == null)
            {
                  this.catData = CatsData.Instance;
            }
            this.onTapCallback = tapCallback;
            this.catMID = catRecord.Id;
            this.myNumber = catRecord.Sort;
            this.transform.SetParent(parent);
            this.name = "No_" + this.myNumber;
            this.componentImage = this.GetComponent<Image>();
            this.componentImage.sprite = this.catData.GetCatThumbSprite(this.catMID);
            this.transform.localScale = Vector3.one;
            // Entries are spaced 100 units apart by Sort, starting at x 50. Sort 1 sits at 50 and
            // Sort 3 at 250.
            this.transform.localPosition = new Vector3(50 + (this.myNumber - 1) * 100, 118.75f, 0);

            // This path depends on the name set above and on the entry already being parented
            // under Contents. Otherwise Find returns null and SetActive throws.
            var locate = "Canvas/PictureBook/PictureBookBG/ScrollView/Contents/" + this.name;
            this.newImage = GameObject.Find(locate + "/New");
            this.newImage.SetActive(false);
      }

      /// <summary>
      /// 図鑑登録
      /// </summary>
      public void Registration()
      {
            this.componentImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

            var ndUserData = NDUserData.Instance;
            var book = ndUserData.GetConfirmedCat();

            // The confirmed list is keyed by Sort number, not master id. New shows only once per
            // number, because the number is recorded right after.
            if (!book.Contains(this.myNumber))
            {
                  this.newImage.SetActive(true);
                  ndUserData.SetConfirmCat(this.myNumber);
            }
      }

      /// <summary>
      /// ねこタップ時の処理
      /// </summary>
      public void OnTap()
      {
            if (this.onTapCallback != null)
            {
                  this.onTapCallback(catMID);
            }
      }
}
