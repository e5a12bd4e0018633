/*
 * Animates a tutorial pointer in its parent's local space. The pointer is rotated to one of eight
 * directions, slides 30 units the way it points over half a second, then snaps back.
 * SetArrowToPoint with a RectTransform makes the arrow follow that target plus an offset each
 * frame, while the overload without one fixes a start position instead. The anchored form needs
 * Camera.main and a parent with a RectTransform.
 */
using System.Collections.Generic;
using UnityEngine;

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
	/// Down has no rotation, and every other direction turns the arrow about z; Right is 90
	/// degrees.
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
	/// Converts the anchor's world position to a screen point, then to a point in the parent's
	/// local rectangle.
	/// </summary>
	private Vector2 GetAnchorToPoint(RectTransform anchor)
	{
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(anchor.position);
		RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
		Vector2 localPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPoint, Camera.main, out localPoint);
		return localPoint;
	}

	public void SetArrowToPoint(RectTransform anchor, Vector2 point, Direction dir)
	{
		Vector2 position = this.GetAnchorToPoint(anchor);
		position.x += point.x;
		position.y += point.y;

		this.anchor = anchor;
		this.offset = point;

		SetDirect(dir);
	}

	public void SetArrowToPoint(Vector2 point, Direction dir)
	{
		this.anchor = null;

		Vector3 position = transform.localPosition;
		position.x += point.x;
		position.y += point.y;

		transform.localPosition = position;

		startPosition = position;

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

		float ratio = animTimer / 0.5f;

		if (1f < ratio)
		{
			ratio = 1f;
		}

		Vector3 position = this.startPosition;

		if (null != anchor)
		{
			Vector2 anchorPoint = GetAnchorToPoint(anchor) + offset;
			position.x = anchorPoint.x;
			position.y = anchorPoint.y;
		}

		float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
		// Example: Right (z 90) has sin 1 and cos 0, so x grows by up to 30, while Down (z 0)
		// lowers y by up to 30. World rotation is read, so any parent rotation adds in.
		position.y += Mathf.Cos(angle) * -30 * ratio;
		position.x += Mathf.Sin(angle) * 30 * ratio;

		transform.localPosition = position;

		// Resetting at exactly 1 restarts the slide, which makes the half-second loop.
		if (ratio == 1f)
		{
			this.animTimer = 0f;
		}
	}
}
