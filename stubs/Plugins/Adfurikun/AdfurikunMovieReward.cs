// Stand-in for the Adfurikun reward-movie SDK (AdfurikunMovieRewardUtility and its AdfurikunMoviePlayer):
// a plain singleton made on first use; a movie is always loaded, "plays" for one frame, then the reward callback runs.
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
	// 再生できる動画が読み込まれていれば true。再生中は false で、終わると次の動画がすぐ読み込まれる。
	public bool Ready { get; private set; } = true;

	public void PlayMovie(Action onFinished)
	{
		if (Ready) StartCoroutine(Play(onFinished));
	}

	private IEnumerator Play(Action onFinished)
	{
		Ready = false;
		yield return null;
		Console.Error.WriteLine("[Movie] reward movie played");
		Ready = true;
		onFinished?.Invoke();
	}
}
