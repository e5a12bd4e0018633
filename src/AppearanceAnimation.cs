/*
 * Moves the object along a quadratic Bezier from its current local position through start to
 * target over 0.8 s, turning once about z. PlayMove arms it, and Update runs only while a callback
 * is pending.
 */
using UnityEngine;

// 登場アニメーション：ダンボールから飛び出し、回りながら start の上を通って target に降りる
public class AppearanceAnimation : MonoBehaviour
{
	private const float MoveTime = 0.8f;

	private Vector3 from;
	private Vector3 control;
	private Vector3 to;
	private float time;
	private System.Action finish;

	public void PlayMove(Vector2 target, Vector2 start, System.Action callback)
	{
		from = transform.localPosition;
		control = start;
		to = target;
		time = 0f;
		finish = callback;
	}

	private void Update()
	{
		if (finish == null) {
			return;
		}
		time += Time.deltaTime;
		float t = Mathf.Min(time / MoveTime, 1f);
		// 2次ベジェ曲線
		transform.localPosition = Vector3.Lerp(Vector3.Lerp(from, control, t), Vector3.Lerp(control, to, t), t);
		transform.eulerAngles = new Vector3(0f, 0f, 360f * t);
		if (t >= 1f) {
			// Cleared before the call so that the callback may start a new move.
			System.Action callback = finish;
			finish = null;
			callback();
		}
	}
}
