/*
 * Drives two effects on a soul image, each stepped once per call by an outside caller.
 * WaitAnimation fades and grows a copy shown in Obj, and restarts it once the copy is fully
 * transparent. TransformAnim hides that copy and shrinks this object to zero scale, then fires the
 * first callback. It then grows the object back and fires the second callback. Initialize must run
 * first, because it fetches Obj's Image, which both methods and Reset use.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 魂アニメーション。常に会社ロゴみたいなモーションのように薄く表示し、予告演出ではその薄い表示のままスケールだけで動く
/// アニメーション待ちステート：未燃化で生成した際薄く会社ロゴみたいなモーションが掛かり続ける
/// 変身アニメーション：予告演出終了から華演出中に薄い魂オブジェのスケールが0になるまで縮小、1になるに連れてスケールを大きくする
/// </summary>
public class SoulAnimation : MonoBehaviour
{
      /// <summary> 未燃演出終了 </summary>
      public delegate void SoulFinishAnimDelegate();
      /// <summary> 変身演出終了 </summary>
      public delegate void TransformFinishDelegate();

      /// <summary> BGアニメーションオブジェクト </summary>
      [SerializeField]
      GameObject Obj;

      /// <summary> cat image BG image </summary>
      private Image ObjImage;

      /// <summary> 未燃終了フラグ </summary>
      private bool isSoulFinish;

      /// <summary>
      /// 初期化。変身オブジェのアニメーション時に備えBGオブジェにTransformと、ImageとRect情報を取得しておく。
      /// </summary>
      public void Initialize()
      {
            this.isSoulFinish = false;

            this.Obj.transform.localRotation = this.transform.localRotation;
            // The copy takes this object's rotation, size and sprite so it overlays it exactly.
            this.Obj.GetComponent<RectTransform>().sizeDelta = this.GetComponent<RectTransform>().sizeDelta;

            this.ObjImage = this.Obj.GetComponent<Image>();
            this.ObjImage.sprite = this.GetComponent<Image>().sprite;
            this.Reset();
      }

      /// <summary>
      /// アニメーション待ち時の処理
      /// </summary>
      public void WaitAnimation()
      {
            if (!this.Obj.activeSelf)
            {
                  this.Obj.SetActive(true);
            }

            if (this.ObjImage.color.a > 0f)
            {
                  // The sprite is copied on every step, so a sprite change on this object also
                  // appears in the copy.
                  this.ObjImage.sprite = this.GetComponent<Image>().sprite;
                  // Alpha drops 0.02 per call from 1 after Reset, so one cycle takes about 50
                  // calls. Scale grows by about 0.5 over that cycle, for example from 1 to 1.5.
                  this.ObjImage.color += new Color(0, 0, 0, -0.02f);
                  this.Obj.transform.localScale += new Vector3(0.01f, 0.01f, 0);
            }
            else
            {
                  this.Reset();
            }
      }

      /// <summary>
      /// 変身演出時の処理
      /// </summary>
      /// <param name="soulFinishAnim">Soul finish anim.</param>
      /// <param name="transformFinish">Transform finish.</param>
      public void TransformAnim(SoulFinishAnimDelegate soulFinishAnim, TransformFinishDelegate transformFinish)
      {
            if (this.Obj.activeSelf)
            {
                  this.Obj.SetActive(false);
            }

            if (!this.isSoulFinish)
            {
                  if (0 < this.transform.localScale.x)
                  {
                        // Scale shrinks 0.3 per call: from 1 it goes 0.7, 0.4, 0.1, then about
                        // -0.2. The first callback fires on the call after scale stops being
                        // positive.
                        this.transform.localScale += new Vector3(-0.3f, -0.3f, 0);
                  }
                  else
                  {
                        soulFinishAnim();
                        this.isSoulFinish = true;
                  }
            }
            else
            {
                  if (this.transform.localScale.x < 1)
                  {
                        // Growth starts from the slightly negative scale, so it takes about four
                        // calls to get back near 1.
                        this.transform.localScale += new Vector3(0.3f, 0.3f, 0);
                  }
                  else
                  {
                        // This callback fires again on every later call while scale stays at or
                        // above 1.
                        transformFinish();
                  }
            }
      }

      /// <summary>
      /// 初期化。アニメーション待ちにおける初期化処理
      /// </summary>
      private void Reset()
      {
            this.ObjImage.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

            // Each cycle restarts the copy at this object's current scale, grey and fully opaque.
            this.Obj.transform.localScale = this.transform.localScale;
      }
}
