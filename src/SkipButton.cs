/*
 * Makes an Image blink by fading its alpha to zero and back to its starting value, repeating
 * forever. The current step is held in a delegate that Update calls each frame. ImageEnable waits
 * until the image is enabled, and then UpdateClear and UpdateNoClear alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipButton : MonoBehaviour {

	private delegate void UpdateColor();
	private const float UpdateSpeed = 0.075f;

	// ------------------------------------------------------

	private Image skipImage;
	private UpdateColor updateColor;
	private Color clear;
	private Color noClear;

	void Start() {

		updateColor = null;
		skipImage = this.gameObject.GetComponent<Image>();
		// Without an Image, updateColor stays null, and Update never calls it because skipImage is
		// null too.
		if (skipImage == null) {
			Debug.LogError("Imageコンポーネントがありません。");
			return;
		}

		clear = noClear = skipImage.color;
		clear.a = 0.0f;

		updateColor = ImageEnable;
	}

	void Update() {

		if (skipImage != null) {
			updateColor();
		}
	}

	/// <summary>
	/// 不透明度0から255への切り替え開始
	/// </summary>
	void ImageEnable() {

		// 表示されていなかったら何もしない
		if (!skipImage.enabled) {
			// While the image is disabled, this step stays selected and is checked again next
			// frame.
			return;
		}

		Debug.LogFormat("start SkipUpdate");
		updateColor = UpdateClear;
	}

	/// <summary>
	/// 不透明度0へ
	/// </summary>
	void UpdateClear() {

		// Each frame closes 7.5% of the remaining gap. From alpha 1, the alpha reaches 0.05 after
		// 39 frames (0.925^39 ≈ 0.048), then snaps to fully clear, because Lerp alone never lands
		// exactly on the target.
		skipImage.color = Color.Lerp(skipImage.color, clear, UpdateSpeed);

		if (skipImage.color.a <= 0.05f) {
			skipImage.color = clear;
			updateColor = UpdateNoClear;
		}
	}

	/// <summary>
	/// 不透明度1へ
	/// </summary>
	void UpdateNoClear() {

		skipImage.color = Color.Lerp(skipImage.color, noClear, UpdateSpeed);

		// With a target alpha of 1, the rise mirrors the fade: it stops at 0.95, snaps to the
		// original color, and turns back toward clear.
		if (skipImage.color.a >= 0.95f) {
			skipImage.color = noClear;
			updateColor = UpdateClear;
		}
	}
}
