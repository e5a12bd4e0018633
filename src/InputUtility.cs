/*
 * Both overloads return true only when exactly one touch is active, false for none or several.
 */
using UnityEngine.EventSystems;

public static class InputUtility
{
	public static bool IsOneFinger(PointerEventData.InputButton button)
	{
		return (UnityEngine.Input.touchCount == 1);
	}

	public static bool IsOneFinger()
	{
		return (UnityEngine.Input.touchCount == 1);
	}
}
