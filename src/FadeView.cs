/*
 * Full-screen black overlay that fades over 0.2 seconds. A single instance registers in Awake.
 * FadeOut goes from clear to black and FadeIn from black to clear, and each starts only from the
 * Wait state. Update advances the alpha each frame and calls the completion callback once the fade
 * reaches its target. After FadeOut the overlay stays active and black; after FadeIn it hides
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画面遷移する際のフェードを行います。
/// </summary>
public class FadeView : MonoBehaviour
{
	public delegate void FadeInCompletedDelegate();
	public delegate void FadeOutCompletedDelegate();

	private static FadeView instance = null;
	public static FadeView Instance
	{
		get
		{
			// Asserts that Awake has already registered an instance.
			PEDebug.Test.Assert ( instance != null, "FadeViewのインスタンスが作られる前にInstanceが呼ばれた。" );
			return instance;
		}
	}

	public static void DeleteInstance()
	{
		instance = null;
	}

	private const float AnimationTime = 0.2f;
	private FadeInCompletedDelegate fadeInCompletedCallback = null;
	private FadeOutCompletedDelegate fadeOutCompletedCallback = null;
	private Image blackImage;
	private Status status;
	private float waitSecond;

	public void FadeOut(FadeOutCompletedDelegate callback)
	{
		// A call during a running fade is ignored with a warning, and its callback is never
		// stored.
		if (status == Status.Wait)
		{
			this.fadeOutCompletedCallback = callback;
			this.status = Status.FadeOut;
			this.waitSecond = 0;
			SetAlpha (0);
			gameObject.SetActive (true);
		}
		else
		{
			PEDebug.Logger.LogWarning("フェード処理実行中にFadeOutが呼ばれた。");
		}
	}

	public void FadeIn(FadeInCompletedDelegate callback)
	{
		if (status == Status.Wait)
		{
			this.fadeInCompletedCallback = callback;
			this.status = Status.FadeIn;
			this.waitSecond = 0;
			SetAlpha (1);
			gameObject.SetActive (true);
		}
		else
		{
			PEDebug.Logger.LogWarning("フェード処理実行中にFadeInが呼ばれた。");
		}
	}

	private void SetAlpha( float a )
	{
		var color = blackImage.color;
		color.a = a;
		blackImage.color = color;
	}

	private void AnimationAlpha( float targetAlpha )
	{
		this.waitSecond += Time.deltaTime;
		if (this.waitSecond < FadeView.AnimationTime) {
			var sign = blackImage.color.a < targetAlpha ? 1f : -1f;
			// Alpha is linear in elapsed time. Fading in (target 0) gives 1 - t/0.2 and fading out
			// (target 1) gives t/0.2, so at 0.1 seconds the alpha is 0.5 either way.
			SetAlpha ( 1f - targetAlpha + (this.waitSecond / FadeView.AnimationTime) * sign );
		}else{
			SetAlpha (targetAlpha);
			// Returning to Wait lets Update fire the callback in this same frame.
			status = Status.Wait;
		}
	}

	private enum Status
	{
		Wait,
		FadeIn,
		FadeOut,
	}

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		} else {
			PEDebug.Test.Fail ("FadeView複数生成しようとした。");
		}
	}

	private void Start()
	{
		// 黒
		this.blackImage = GetComponent<Image> ();

		// スケール設定
		var rTrans = transform.GetComponent<RectTransform> ();
		rTrans.localScale = Vector3.one;
		// Hidden until a fade starts.
		gameObject.SetActive (false);
	}

	private void Update()
	{
		switch (this.status) {
		case Status.FadeIn:
			this.AnimationAlpha (0);
			if (this.status == Status.Wait && this.fadeInCompletedCallback != null) {
				Debug.Log("FadeIn End");
				this.fadeInCompletedCallback ();
				// FadeIn hides the overlay whether or not a callback was given, while FadeOut
				// leaves it up.
				gameObject.SetActive (false);
			} else if(this.status == Status.Wait && this.fadeInCompletedCallback == null){
				gameObject.SetActive (false);
			}
			break;
		case Status.FadeOut:
			this.AnimationAlpha (1);
			if (this.status == Status.Wait && this.fadeOutCompletedCallback != null) {
				Debug.Log("FadeOut End");
				this.fadeOutCompletedCallback ();
			}
			break;
		default:
			break;
		}
	}
}
