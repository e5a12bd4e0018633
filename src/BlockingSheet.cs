/*
 * Reference-counted blocker: the sheet turns on at the first Show and turns off only when a Close
 * brings the count from one to zero, so nested callers can overlap.
 */
using UnityEngine;

/// <summary>
/// 画面をブロックする板。
/// </summary>
public class BlockingSheet : MonoBehaviour {

	private int callCount;

	protected virtual void Start()
	{
		gameObject.SetActive (false);
	}

	public virtual void Show()
	{
		if (callCount == 0) {
			gameObject.SetActive (true);
		}
		callCount++;
	}

	public virtual void Close()
	{
		if (callCount == 1) {
			gameObject.SetActive (false);
		}
		callCount--;
	}

}
