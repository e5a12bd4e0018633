/*
 * Cross-fades the background to a sprite loaded by path. The new sprite is placed on the back
 * image at full opacity, and the front image's alpha is lowered by 0.01 each frame. When the fade
 * ends, the front image takes the new sprite at full opacity again and the caller's callback runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OpBackground : MonoBehaviour
{
	/// <summary>
	/// フェードアウト用背景前景オブジェクト
	/// </summary>
	[SerializeField]
	private Image frontImage;

	/// <summary>
	/// フェードイン用背景後景オブジェクト
	/// </summary>
	[SerializeField]
	private Image backImage;

	/// <summary>
	/// 背景変更終了時に送られるデリゲート
	/// </summary>
	public delegate void FinishChangeDelegate();

	/// <summary>
	/// 背景のアセットパスを指定して背景を変更する関数
	/// </summary>
	public void Change(string spritePath, FinishChangeDelegate finishChangeCallback)
	{
		StartCoroutine(ChangeImageCoroutine(spritePath, finishChangeCallback));
	}

	/// <summary>
	/// 背景の変更をするコルーチン
	/// </summary>
	private IEnumerator ChangeImageCoroutine(string spritePath, FinishChangeDelegate finishChangeCallback)
	{
		ResourceLoader resourceLoader = ResourceLoader.Instance;

		ResourceLoadOperation loadOperation = resourceLoader.LoadAsync<Sprite>(spritePath, null);
		while (!loadOperation.IsDone) {
			yield return null;
		}
		backImage.sprite = loadOperation.Asset as Sprite;
		backImage.color = Color.white;

		float progress = 0.0f;
		// Steps of 0.01 per frame take about 100 frames, so the fade's duration depends on the
		// frame rate.
		while (1.0f > progress) {
			progress += 0.01f;
			if (1.0f < progress) {
				progress = 1.0f;
			}

			Color color = frontImage.color;
			color.a = 1.0f - progress;
			frontImage.color = color;

			yield return null;
		}

		frontImage.sprite = backImage.sprite;
		frontImage.color = Color.white;

		if (finishChangeCallback != null) {
			finishChangeCallback();
		}
	}
}
