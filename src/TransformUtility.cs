/*
 * Resets a transform's local position, scale and rotation, and tests whether a world point lies
 * outside the camera viewport.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TransformUtility
{
	public static void Clear(Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.Euler ( 0,0,0 );
	}

	public static bool IsOutOfScreen ( Vector3 worldPosition, Camera cam = null )
	{
		return IsOutOfScreen ( worldPosition, Vector2.zero, cam );
	}

	public static bool IsOutOfScreen ( Vector3 worldPosition, Vector2 margin, Camera cam = null )
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		Vector3 pos = cam.WorldToViewportPoint(worldPosition);

		// The viewport spans 0 to 1, so a margin of 0.1 treats x from -0.1 to 1.1 as on screen.
		if (pos.x < -margin.x || pos.x > (1+margin.x) || pos.y < -margin.y || pos.y > (1+margin.y))
		{
			return true;
		}
		return false;
	}
}
