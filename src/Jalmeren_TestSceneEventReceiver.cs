/*
 * Test scene receiver whose SceneAwake only writes a log line.
 */
using UnityEngine;

public class Jalmeren_TestSceneEventReceiver : MonoBehaviour ,ISceneAwakeHandler {
	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
		PEDebug.Logger.Log("SceneAwakeが呼ばれました。");
	}
}
