// Stand-in for the Adfurikun reward-movie SDK (AdfurikunMovieRewardUtility and its AdfurikunMoviePlayer):
// a plain singleton made on first use; a movie "plays" for one frame, then the reward callback runs.
using System;
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	private static AdfurikunMovieRewardUtility current;

	public static AdfurikunMovieRewardUtility instance
	{
		get
		{
			if (current == null)
			{
				var go = new GameObject("AdfurikunMovieReward");
				current = go.AddComponent<AdfurikunMoviePlayer>();
				DontDestroyOnLoad(go);
			}
			return current;
		}
	}
}

public class AdfurikunMoviePlayer : AdfurikunMovieRewardUtility
{
	// 再生中は true (動画が画面を覆っている間)。
	public bool Ready { get; private set; }

	public void PlayMovie(Action onFinished)
	{
		if (!Ready) StartCoroutine(Play(onFinished));
	}

	private IEnumerator Play(Action onFinished)
	{
		Ready = true;
		yield return null;
		Console.Error.WriteLine("[Movie] reward movie played");
		Ready = false;
		onFinished?.Invoke();
	}
}
