/// <summary>
/// Scene遷移できます。
/// シンプルなフェードインフェードアウトなど。
/// </summary>
public class SceneTransition
{
	public enum Mode {
		Auto,	// 終了時に自動で遷移を開始する
		Manual,	// 終了時には遷移せず、Startして遷移を開始しする
	}

	public Mode PresentMode { get; private set; }
	public bool Pause = false;

	public SceneTransition(Mode mode = Mode.Auto)
	{
		this.PresentMode = mode;
	}

	public virtual void BeginOut()
	{
	}

	/// <summary>
	/// Each Update method returns true when its phase is done. The base versions finish at once, so
	/// a plain transition completes immediately.
	/// </summary>
	public virtual bool UpdateOut()
	{
		return true;
	}

	public virtual void FinishOut()
	{
	}

	public virtual void BeginIn()
	{
	}

	public virtual bool UpdateIn()
	{
		return true;
	}

	public virtual void FinishIn()
	{
	}
}

/// <summary>
/// フェードを使ったシーン切り替えトランジション。
/// </summary>
public class FadeSceneTransition : SceneTransition
{
	private FadeView fadeView;
	/// <summary>
	/// Set by the fade callbacks and never cleared, so one instance serves a single out-then-in
	/// pass.
	/// </summary>
	private bool finishFadeOut = false;
	private bool finishFadeIn = false;

	public FadeSceneTransition(Mode mode = Mode.Auto) : base(mode)
	{
		// FadeView must already exist, because its Instance getter asserts on that.
		this.fadeView = FadeView.Instance;
	}

	public override void BeginOut()
	{
		fadeView.FadeOut(() =>
			{
				this.finishFadeOut = true;
			} 
		);
	}

	/// <summary>
	/// Reports false until FadeView calls back at the end of the fade.
	/// </summary>
	public override bool UpdateOut()
	{
		return finishFadeOut;
	}

	public override void BeginIn()
	{
		fadeView.FadeIn(() => {
			this.finishFadeIn = true;
		});
	}

	public override bool UpdateIn()
	{
		return finishFadeIn;
	}
}
