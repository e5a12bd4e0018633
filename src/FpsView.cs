/*
 * Counts frames over each real-time second and shows the count as the FPS. Enabling resets the
 * counter and shows "-" until the first full second; Start hides the view so it appears only when
 * toggled on.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsView : MonoBehaviour
{
	public int Fps{ get; private set; }
	private float beforeTime;
	private int frameCount;
	[SerializeField]
	private Text Output;

	private const string dispFormat = "fps {0}";

	private void Awake()
	{
		this.Fps = 0;
	}

	private void Start()
	{
		gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		this.beforeTime = Time.realtimeSinceStartup;
		this.Fps = 0;
		this.frameCount = 0;
		this.Output.text = string.Format (dispFormat, "-");
	}

	private void Update()
	{
		this.frameCount++;
		float now = Time.realtimeSinceStartup;
		// realtimeSinceStartup is not affected by Time.timeScale, so the reading holds even when
		// game time is slowed or paused.
		if (1.0f <= now - this.beforeTime) {
			this.Fps = this.frameCount;
			this.frameCount = 0;
			this.beforeTime = now;
			Output.text = string.Format (dispFormat, this.Fps);
		}
	}
}
