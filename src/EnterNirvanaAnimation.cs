/*
 * Raises the object 200 units from where it stood at the first call, adding one frame's deltaTime
 * per call, so it takes a second when called every frame. Once finished, later calls do nothing,
 * and nothing resets it.
 */
using UnityEngine;

// 成仏アニメーション：呼ばれるたびに少しずつ天へ昇り、昇りきったら一度だけコールバックする
public class EnterNirvanaAnimation : MonoBehaviour
{
	private const float AnimTime = 1.0f;
	private const float RiseHeight = 200f;

	private bool isPlaying = false;
	private bool isFinish = false;
	private float time;
	private Vector3 from;

	public void EnterNirvanaAnim(System.Action callback)
	{
		if (isFinish) {
			return;
		}
		if (!isPlaying) {
			isPlaying = true;
			time = 0f;
			from = transform.localPosition;
		}
		time += Time.deltaTime;
		float t = Mathf.Min(time / AnimTime, 1f);
		transform.localPosition = from + new Vector3(0f, RiseHeight * t, 0f);
		if (t >= 1f) {
			isFinish = true;
			callback();
		}
	}
}
