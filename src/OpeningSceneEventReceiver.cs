/*
 * Opening scene receiver: on SceneAwake it swaps the background music to null and then starts the
 * opening controller.
 */
using UnityEngine;

public class OpeningSceneEventReceiver : MonoBehaviour ,ISceneAwakeHandler {

	[SerializeField]
	private OpControler opControler;

	/// <summary>
	/// シーン初回起動初期化
	/// </summary>
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {

		// OPためOFF
		BgmPlayer bgmPlayer = BgmPlayer.Instance;
		bgmPlayer.Swap(null, true);
		opControler.Initialize();
	}
}
