/*
 * Shakes the object sideways for a short time whenever isPatienceAnim is set true. Each frame it
 * moves by the step and flips the step's sign. After 0.25 seconds it restores the step and clears
 * the flag.
 */
using UnityEngine;

/// <summary>
/// 我慢時のアニメーションを実行させる
/// </summary>
public class PatienceAnimation : MonoBehaviour
{
      /// <summary> 我慢アニメーションを行うか </summary>
      public bool isPatienceAnim { get; set; }

      /// <summary> 移動時間Max値 </summary>
      private const float PatienceMoveMaxTime = 0.25f;

      /// <summary> 移動する量 </summary>
      private const int MovePower = 5;

      /// <summary> 我慢時の移動時間 </summary>
      private float patienceMoveTime;

      /// <summary> 我慢時の移動量 </summary>
      private int power;

      private void Start()
      {
            this.isPatienceAnim = false;
            this.power = MovePower;
            this.patienceMoveTime = PatienceMoveMaxTime;
      }

      private void Update()
      {
            if (this.isPatienceAnim)
            {
                  this.patienceMoveTime -= Time.deltaTime;

                  if (this.patienceMoveTime <= 0f)
                  {
                        // 奇数回動いて右にずれたままなら元の位置へ戻す
                        if (this.power < 0) this.PatienceMove();
                        // The timer and step are reset so the next shake lasts a full 0.25 seconds
                        // and starts rightward.
                        this.patienceMoveTime = PatienceMoveMaxTime;
                        this.power = MovePower;
                        this.isPatienceAnim = false;
                  }
                  else
                  {
                        // Frames alternate between +5 and -5 in x, so the object jitters between
                        // its start and 5 units to the right.
                        this.PatienceMove();
                  }
            }
      }

      /// <summary>
      /// 我慢アニメーション 横へ移動
      /// </summary>
      private void PatienceMove()
      {
            this.gameObject.transform.localPosition = new Vector3(
                  this.gameObject.transform.localPosition.x + this.power,
                  this.gameObject.transform.localPosition.y,
                  this.gameObject.transform.localPosition.z);
            // Flipping the sign after each move is what brings the object back on the following
            // frame.
            this.power *= -1;
      }
}
