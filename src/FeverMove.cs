using UnityEngine;

public class FeverMove : MonoBehaviour
{
      /// <enum name="MoveDirection">
      /// Move Direction.
      /// </enum>
      enum MoveDirection
      {
            Left,
            Right
      }

      /// <summary> Direction Flg </summary>
      private bool moveFlg = true;

      /// <summary> StartPos Right </summary>
      private const float StartPosRight = 370;

      /// <summary> StartPos Left </summary>
      private const float StartPosLeft = -370;

      /// <summary> Direction </summary>
      private MoveDirection direction;

      /// <summary> Left Move </summary>
      private static float LeftMove = -100;

      /// <summary> Right Move </summary>
      private static float RightMove = 100;

      /// <summary> AnimTime </summary>
      private float animTime = 0;

      /// <summary> range </summary>
      [SerializeField]
      private float range = 20f;

      /// <summary> startPos </summary>
      private Vector3 startPos;

      #region Component

      /// <summary> NDUserData </summary>
      private NDUserData ndUserData;

      #endregion

      private void OnEnable()
      {
            this.ndUserData = NDUserData.Instance;

            // Restores the horizontal position saved by the last frame or by SetMoveDirection; y
            // and z keep their current values.
            this.transform.localPosition = new Vector3(this.ndUserData.GetFeverPosition(),
                  this.transform.localPosition.y, this.transform.localPosition.z);
      }

      void Update()
      {
            this.UpDownAnim();
            if (this.moveFlg)
            {
                  this.Move();
            }
      }

      /// <summary>
      /// Move this instance.
      /// </summary>
      void Move()
      {
            var pos = this.transform.localPosition;

            // The direction is read back from the stored value each frame, not from the field, so
            // a value set elsewhere through NDUserData takes effect here.
            this.direction = (MoveDirection)this.ndUserData.GetFeverButterflyMoveDirection();

            if (this.direction == MoveDirection.Left)
            {
                  pos.x += LeftMove * Time.deltaTime;
            }
            else
            {
                  pos.x += RightMove * Time.deltaTime;
            }
            this.transform.localPosition = pos;
      }

      /// <summary>
      /// Ups the down anim.
      /// </summary>
      private void UpDownAnim()
      {
            this.animTime += Time.deltaTime * 0.8f;

            // Bobbing period: animTime advances 0.8 per second and the sine runs two full cycles
            // per unit, so one up-down cycle takes about 0.625 seconds.
            var wave = Mathf.Sin(4 * Mathf.PI * this.animTime);

            if (1.0f <= this.animTime)
            {
                  this.animTime -= 1.0f;
            }

            var pos = this.transform.localPosition;
            // The y offset ranges from -1.5 to +0.5 times range around startPos.y; with range 20
            // that is 30 below to 10 above the start height.
            pos.y = this.startPos.y + this.range * wave - this.range * 0.5f;
            this.transform.localPosition = pos;
            // The x position is written back every frame so it can be restored by OnEnable after
            // the object is disabled and re-enabled.
            this.ndUserData.SetFeverPosition(this.transform.localPosition.x);
      }

      /// <summary>
      /// Sets the direction.
      /// </summary>
      /// <param name="directionFlg">If set to <c>true</c> direction flg.</param>
      public void SetMoveDirection(int directionFlg)
      {
            if (!this.gameObject.activeSelf)
            {
                  this.gameObject.SetActive(true);
            }

            // The new height is picked at random; startPos captures it below as the base for the
            // bobbing.
            var posY = RandomUtility.GetRandom(-190, 94);

            // A value of 0 starts at the right edge and flies left; any other value starts at the
            // left edge and flies right.
            if (directionFlg == 0)
            {
                  this.direction = MoveDirection.Left;
                  this.transform.localPosition = new Vector3(StartPosRight, posY, 0);
                  this.ndUserData.SetFeverPosition(this.transform.localPosition.x);
            }
            else
            {
                  this.direction = MoveDirection.Right;
                  this.transform.localPosition = new Vector3(StartPosLeft, posY, 0);
                  this.ndUserData.SetFeverPosition(this.transform.localPosition.x);
            }

            this.startPos = this.transform.localPosition;
            // Stored as the enum's int value (Left 0, Right 1), which Move casts back each frame.
            this.ndUserData.SetFeverButterflyMoveDirection((int)this.direction);
      }

      /// <summary>
      /// Gets the move flg.
      /// </summary>
      /// <returns><c>true</c>, if move flg was gotten, <c>false</c> otherwise.</returns>
      public bool GetMoveFlg()
      {
            return this.moveFlg;
      }

      /// <summary>
      /// Moves the flg change.
      /// </summary>
      public void MoveFlgChange()
      {
            this.moveFlg = !this.moveFlg;
      }

      /// <summary>
      /// Reset this instance.
      /// </summary>
      public void Reset()
      {
            // Saves startPos.x before deactivating, so the next OnEnable places the object back at
            // its start x.
            this.ndUserData.SetFeverPosition(this.startPos.x);
            this.transform.localPosition = this.startPos;
            this.animTime = 0;
            this.gameObject.SetActive(false);
      }

}
