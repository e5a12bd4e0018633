/*
 * Base class for modal dialogs, shown one at a time. Show creates the dialog at once, or queues
 * the request while another is active. CreateDialog shows the blocking sheet, marks a dialog
 * active and loads the prefab asynchronously. When loading completes, it places the dialog under
 * the dialog root and hands the arguments to DialogAwake. Finish destroys the dialog, clears the
 * flag, starts one queued request if any and closes the sheet. The static queue and flag are
 * shared by all dialogs and are reset by DeleteInstance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PEDebug;

public class Dialog : MonoBehaviour
{
      /// <summary>
      /// Holds nothing itself; it is the parameter type passed through Show and the queue to
      /// DialogAwake.
      /// </summary>
      public class Arguments
      {
      }

      private class ShowRequest
      {
            public ShowRequest(string dialogName, Arguments args)
            {
                  this.DialogName = dialogName;
                  this.Args = args;
            }

            public string DialogName
            {
                  get;
                  private set;
            }

            public Arguments Args
            {
                  get;
                  private set;
            }
      }

      private const string ROOT_OBJECT_PATH = "/Commons/Fronts/Dialogs";

      /// <summary>
      /// Maps a dialog class name to the folder its prefab loads from. The full path is the folder,
      /// a slash, then the name, as in Prefabs/Dialogs/OkDialog.
      /// </summary>
      private static readonly Dictionary<string, string> prefabFolderPathDict;
      private static Queue<ShowRequest> showRequestQueue;
      /// <summary>
      /// True from CreateDialog until Finish, including while the prefab is still loading, so a
      /// Show during loading is also queued.
      /// </summary>
      private static bool activeDialog;


      static Dialog()
      {
            Dialog.prefabFolderPathDict = new Dictionary<string, string>
            {
                  { "OkDialog", "Prefabs/Dialogs" },
                  { "YesNoDialog", "Prefabs/Dialogs" },
            };

            Dialog.showRequestQueue = new Queue<ShowRequest>();
            Dialog.activeDialog = false;
      }

      /// <summary>
      /// ダイアログのシステムをリセットする。
      /// </summary>
      public static void DeleteInstance()
      {
            // Replaces the queue and clears the flag, but does not destroy a dialog already on
            // screen.
            Dialog.showRequestQueue = new Queue<ShowRequest>();
            Dialog.activeDialog = false;
      }

      /// <summary>
      /// ダイアログ表示
      /// </summary>
      public static void Show<DialogClass>(Arguments args)
      {
            // The generic type's class name identifies the dialog. It must be a key in
            // prefabFolderPathDict and match the prefab file name.
            string dialogName = typeof(DialogClass).Name;

            if (Dialog.activeDialog)
            {
                  var request = new ShowRequest(dialogName, args);
                  Dialog.showRequestQueue.Enqueue(request);
            }
            else
            {
                  CreateDialog(dialogName, args);
            }
      }

      /// <summary>
      /// 初期化
      /// </summary>
      protected virtual void DialogAwake(Arguments inArgs)
      {
      }

      /// <summary>
      /// ダイアログを終了する(Destroy以外で終了しない)
      /// </summary>
      protected virtual void Finish()
      {
            UnityEngine.Object.Destroy(this.gameObject);
            Dialog.activeDialog = false;

            // Only one request is dequeued. CreateDialog sets activeDialog again, so the remaining
            // requests wait for that dialog's Finish.
            if (0 < Dialog.showRequestQueue.Count)
            {
                  ShowRequest request = Dialog.showRequestQueue.Dequeue();
                  Dialog.CreateDialog(request.DialogName, request.Args);
            }

            Dialog.GetBlockingSheet().Close();
      }

      /// <summary>
      /// ブロッキングシートのコンポーネントを取得
      /// </summary>
      private static BlockingSheet GetBlockingSheet()
      {
            // 閉じている(非アクティブな)パネルも見つかるよう、ルートから子を探す
            GameObject go = GameObject.Find(ROOT_OBJECT_PATH).transform.Find("Panel").gameObject;
            return go.GetComponent<BlockingSheet>();
      }

      /// <summary>
      /// ダイアログを作成する。
      /// </summary>
      /// <param name="dialogName">Class name of dialog</param>
      /// <param name="args">Arguments.</param>
      private static void CreateDialog(string dialogName, Arguments args)
      {
            PEDebug.Test.Assert(!activeDialog, "ダイアログがアクティブ状態にも関わらずCreateDialog()が呼ばれました。");

            GetBlockingSheet().Show();
            Dialog.activeDialog = true;
            var resouceLoader = ResourceLoader.Instance;
            var loadCompleted = new ResourceLoader.LoadCompletedDelegate
                  (
                        (UnityEngine.Object asset) =>
                        {
                              if (asset != null)
                              {
                                    var go = (GameObject)Instantiate(
                                          asset,
                                          Vector3.zero,
                                          Quaternion.identity);
                                    // The root is looked up when loading completes. After
                                    // parenting, the dialog is reset to the root's origin with
                                    // unit scale and no rotation.
                                    GameObject rootDialogObject = GameObject.Find(ROOT_OBJECT_PATH);
                                    go.transform.SetParent(rootDialogObject.transform);

                                    go.transform.localPosition = Vector3.zero;
                                    go.transform.localScale = Vector3.one;
                                    go.transform.localRotation = Quaternion.Euler(0, 0, 0);

                                    DontDestroyOnLoad(go);

                                    var dialog = go.GetComponent<Dialog>();
                                    // DialogAwake runs after placement, so overrides see the final
                                    // hierarchy and receive the arguments given to Show.
                                    dialog.DialogAwake(args);
                              }
                              else
                              {
                                    // On a failed load, activeDialog stays true and the sheet
                                    // stays shown, because only Finish clears them.
                                    PEDebug.Logger.LogError(
                                          "ダイアログのプレハブ読み込みに失敗している。\n " +
                                          "dialogName:" + dialogName);
                              }
                        });

            // An unregistered name makes the dictionary indexer below throw KeyNotFoundException
            // after activeDialog has already been set.
            PEDebug.Test.Assert(Dialog.prefabFolderPathDict.ContainsKey(dialogName),
                  "PrefabFolderPathDict登録されていないダイアログです。" +
                  "新規ダイアログの場合は登録してください。");
            resouceLoader.LoadAsync<GameObject>(
                  prefabFolderPathDict[dialogName] + "/" + dialogName, loadCompleted);
      }
}
