/*
 * Switches the picture-book screen between the cat list tab and the user info tab. It toggles the
 * two backgrounds and reorders siblings to change draw order. On start it shows the share message
 * only if no share is recorded for today.
 */
using System;
using UnityEngine;

/// <summary>
/// 図鑑表示の切り替えコントローラー
/// </summary>
public class BookController : MonoBehaviour
{
      /// <summary> pictureBook </summary>
      [SerializeField]
      private GameObject pictureBook;

      /// <summary> userInfo </summary>
      [SerializeField]
      private GameObject userInfo;

      /// <summary> pictureBookBackGround </summary>
      [SerializeField]
      private GameObject pictureBookBackGround;

      /// <summary> userInfoBackGround </summary>
      [SerializeField]
      private GameObject userInfoBackGround;

      /// <summary> pictureBookDecoration </summary>
      [SerializeField]
      private GameObject pictureBookDecoration;

      /// <summary> userInfoDecoration </summary>
      [SerializeField]
      private GameObject userInfoDecoration;

      /// <summary> ShareMessage </summary>
      [SerializeField]
      private GameObject ShareMessage;



      /// <summary>
      /// 初期化処理
      /// </summary>
      void Start()
      {
            // The screen opens on the picture-book tab, so only its background starts visible.
            this.userInfoBackGround.SetActive(false);

            //ツイート報酬は1日一回のみなので、ツイートしていないかチェックしメッセージの表示/非表示
            this.ShareMessage.SetActive(this.CheckOnlyShareToday());
      }

      /// <summary> ボタンタッチ時の処理 </summary>
      /// <param name="buttonName">Button name.</param>
      public void ButtonTouch(string buttonName)
      {
            if (buttonName == "UserInfo")
            {
                  this.pictureBookBackGround.SetActive(false);
                  this.userInfoBackGround.SetActive(true);
                  // Sibling index sets draw order among the parent's children. The inactive tab's
                  // panel and decoration move to low indices. The active tab's decoration moves to
                  // index 6, so it draws above them. These indices assume the parent's current
                  // child layout.
                  this.pictureBook.transform.SetSiblingIndex(3);
                  this.pictureBookDecoration.transform.SetSiblingIndex(2);
                  this.userInfoDecoration.transform.SetSiblingIndex(6);
            }
            else if (buttonName == "PictureBook")
            {
                  this.userInfoBackGround.SetActive(false);
                  this.pictureBookBackGround.SetActive(true);
                  // This mirrors the branch above for the picture-book tab. Any other buttonName
                  // changes nothing.
                  this.userInfo.transform.SetSiblingIndex(3);
                  this.userInfoDecoration.transform.SetSiblingIndex(2);
                  this.pictureBookDecoration.transform.SetSiblingIndex(6);
            }
      }

      /// <summary>
      /// 今日分のツイートボーナス貰ったかどうかチェック
      /// </summary>
      /// <returns><c>true</c>, if only share today was checked, <c>false</c> otherwise.</returns>
      private bool CheckOnlyShareToday()
      {
            var ndUserData = NDUserData.Instance;
            var today = DateTime.Today;
            // DateTime.Today is local midnight. A last share yesterday or earlier is before it and
            // returns true. Any share from 00:00 today returns false and keeps the message hidden.
            if (ndUserData.GetLastShareDateTime() < today)
            {
                  return true;
            }
            return false;
      }
}
