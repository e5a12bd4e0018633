using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bouncing arrow that points at a UI element and follows it while it moves.
/// </summary>
public class TutorialArrow : MonoBehaviour
{
	public enum Direction
	{
		Up,
		Down,
		Left,
		Right,
		UpLeft,
		UpRight,
		DownLeft,
		DownRight
	}

	/// <summary>
	/// Z rotations per direction; the sprite points down at 0 degrees, so Up is 180.
	/// </summary>
	public static readonly Dictionary<Direction, Quaternion> DirectQuaternionDict = new Dictionary<Direction, Quaternion>
	{
		{ Direction.Up, Quaternion.Euler(0, 0, 180) }, 
		{ Direction.Down, Quaternion.Euler(0, 0, 0) }, 
		{ Direction.Left, Quaternion.Euler(0, 0, 270) }, 
		{ Direction.Right, Quaternion.Euler(0, 0, 90) },
		{ Direction.UpLeft, Quaternion.Euler(0, 0, 225) }, 
		{ Direction.UpRight, Quaternion.Euler(0, 0, 135) }, 
		{ Direction.DownLeft, Quaternion.Euler(0, 0, 315) }, 
		{ Direction.DownRight, Quaternion.Euler(0, 0, 45) }
	};

	private Vector3	startPosition;
	private float	animTimer;
	private float	animWeight;

	private RectTransform	anchor;
	private Vector2 		offset;

	/// <summary>
	/// Converts an anchor's world position into this arrow's parent-local space through
	/// Camera.main; needs a parent RectTransform.
	/// </summary>
	private Vector2 GetAnchorToPoint(RectTransform anchor)
	{
		Vector3 method_local_var_0 = Camera.main.WorldToScreenPoint(anchor.position);
		RectTransform method_local_var_1 = transform.parent.GetComponent<RectTransform>();
		Vector2 method_local_var_2;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(method_local_var_1, method_local_var_0, Camera.main, out method_local_var_2);
		return method_local_var_2;
	}

	/// <summary>
	/// Only stores anchor and offset; Update recomputes the position every frame, so a moving
	/// target is tracked.
	/// </summary>
	public void SetArrowToPoint(RectTransform anchor, Vector2 point, Direction dir)
	{
		Vector2 method_local_var_0 = this.GetAnchorToPoint(anchor);
		method_local_var_0.x += point.x;
		method_local_var_0.y += point.y;

		this.anchor = anchor;
		this.offset = point;

		SetDirect(dir);
	}

	/// <summary>
	/// Fixed-position variant: shifts from the current local position and clears any anchor.
	/// </summary>
	public void SetArrowToPoint(Vector2 point, Direction dir)
	{
		this.anchor = null;

		Vector3 method_local_var_0 = transform.localPosition;
		method_local_var_0.x += point.x;
		method_local_var_0.y += point.y;

		transform.localPosition = method_local_var_0;

		startPosition = method_local_var_0;

		this.animTimer = 0f;

		SetDirect(dir);
	}

	public void SetDirect(Direction dir)
	{
		transform.localRotation = DirectQuaternionDict[dir];
	}

	private void Update()
	{
		this.animTimer += Time.deltaTime;

		// Half-second cycle: ratio climbs from 0 to 1 and then restarts.
		float method_local_var_0 = animTimer / 0.5f;

		if (1f < method_local_var_0)
		{
			method_local_var_0 = 1f;
		}

		Vector3 method_local_var_1 = this.startPosition;

		if (null != anchor)
		{
			Vector2 method_local_var_2 = GetAnchorToPoint(anchor) + offset;
			method_local_var_1.x = method_local_var_2.x;
			method_local_var_1.y = method_local_var_2.y;
		}

		// Bounces up to 30 units along the pointing axis; at 90 degrees (Right) sin=1, cos=0, so x
		// moves +30 toward the target.
		float method_local_var_3 = transform.eulerAngles.z * Mathf.Deg2Rad;
		method_local_var_1.y += Mathf.Cos(method_local_var_3) * -30 * method_local_var_0;
		method_local_var_1.x += Mathf.Sin(method_local_var_3) * 30 * method_local_var_0;

		transform.localPosition = method_local_var_1;

		if (method_local_var_0 == 1f)
		{
			this.animTimer = 0f;
		}
	}
}
