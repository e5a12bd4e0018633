/*
 * Shows or hides the left and right scroll arrows each frame by comparing the scroll content's x
 * position against two limits fixed once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 図鑑リストスクロールの矢印。
/// </summary>
public class ArrowController : MonoBehaviour
{
      /// <summary>
      /// 左矢印
      /// </summary>
      [SerializeField]
      GameObject leftArrow;

      /// <summary>
      /// 右矢印
      /// </summary>
      [SerializeField]
      GameObject rightArrow;

      /// <summary>
      /// スクロールオブジェクト
      /// </summary>
      [SerializeField]
      RectTransform scrollContent;

      private const float catwidth = 100;
      private float endPosition;
      private float startPosition;

      void Start()
      {
            // The left arrow stays hidden until the content has moved more than 100 units left of
            // its starting x. For example, a start at 0 gives a limit of -100.
            this.startPosition = this.scrollContent.localPosition.x - catwidth;
            Vector2 vector = this.scrollContent.sizeDelta;
            // The end limit is read once from the content width. A width of 1500 gives -1200, and
            // scrolling past it hides the right arrow.
            this.endPosition = -vector.x + 300;
      }

      void Update()
      {
            if (this.scrollContent.localPosition.x > this.startPosition)
            {
                  this.leftArrow.SetActive(false);
            }
            else
            {
                  this.leftArrow.SetActive(true);
            }

            if (this.scrollContent.localPosition.x < this.endPosition)
            {
                  this.rightArrow.SetActive(false);
            }
            else
            {
                  this.rightArrow.SetActive(true);
            }
      }
}
