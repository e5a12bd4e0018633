/*
 * Fades the CanvasGroup to zero, adding one frame's deltaTime per CollectAnim call, so it takes
 * 0.5 s when called once per frame. Initialize must come first to fetch the group.
 */
using UnityEngine;

// 回収アニメーション：呼ばれるたびに薄くなり、消えきったら一度だけコールバックする
public class CollectAnimation : MonoBehaviour
{
	private const float AnimTime = 0.5f;

	private CanvasGroup canvasGroup;
	private float time;
	private bool isFinish;

	public void Initialize()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		time = 0f;
		isFinish = false;
	}

	public void CollectAnim(System.Action callback)
	{
		if (isFinish) {
			return;
		}
		time += Time.deltaTime;
		canvasGroup.alpha = 1f - Mathf.Min(time / AnimTime, 1f);
		if (time >= AnimTime) {
			isFinish = true;
			callback();
		}
	}
}
