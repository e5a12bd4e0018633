using UnityEngine;

public class AnimationDialog : Dialog
{
      private enum Status
      {
            Open,
            Process,
            Close,
            Finish,
      }

      private Animator animator;
      private Status status;

      /// <summary>
      /// 閉じる。
      /// </summary>
      public virtual void Close()
      {
            this.animator.Play("CloseDialogAnim");
            this.status = Status.Close;
      }

      /// <summary>
      /// Update this instance.
      /// </summary>
      protected virtual void Update()
      {
            if (this.animator != null)
            {
                  switch (this.status)
                  {
                        case Status.Open:
                              // Layer 0 normalized time of 1 or more means the open animation has
                              // played once; DialogStart then runs a single time as the state
                              // moves to Process.
                              if (this.IsFinishAnimation(this.animator, 0))
                              {
                                    this.DialogStart();
                                    this.status = Status.Process;
                              }
                              break;
                        case Status.Close:
                              // The dialog is destroyed only after the close animation finishes,
                              // so Close must be called to end an AnimationDialog normally. Play
                              // takes effect at the next animator update, so until then the state
                              // read here is still the finished open animation.
                              if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("CloseDialogAnim") && this.IsFinishAnimation(this.animator, 0))
                              {
                                    this.Finish();
                              }
                              break;
                  }
            }
      }

      /// <summary>
      /// 初期化
      /// </summary>
      protected override void DialogAwake(Arguments inArgs)
      {
            base.DialogAwake(inArgs);
            this.animator = this.GetComponent<Animator>();
            // Without an Animator, Update does nothing and the dialog never opens or closes.
            PEDebug.Test.Assert(this.animator != null, "ダイアログのプレハブからAnimatorを取得できませんでした。");
      }

      /// <summary>
      /// ダイアログ表示完了時の処理
      /// </summary>
      protected virtual void DialogStart()
      {
      }

      /// <summary>
      /// 終了する
      /// </summary>
      protected override void Finish()
      {
            base.Finish();
            // Setting Finish stops Update from calling Finish again on later frames before the
            // destroy takes effect.
            this.status = Status.Finish;
      }

      /// <summary>
      /// アニメーション終了確認
      /// </summary>
      private bool IsFinishAnimation(Animator animator, int layer)
      {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(layer);

            return 1.0f <= stateInfo.normalizedTime;
      }
}
