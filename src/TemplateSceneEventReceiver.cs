/*
 * Empty receiver to copy for a new scene. SceneChanger finds it through its root object named
 * SceneEventReceiver.
 */
using UnityEngine;

// オブジェクトを配置してから配置したオブジェクトにアタッチしてください。（シーン切り替えで見つけます）
public class TemplateSceneEventReceiver : MonoBehaviour, ISceneAwakeHandler{

	public void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition) {
	}
}
