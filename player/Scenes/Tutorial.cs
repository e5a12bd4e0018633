// The tutorial's bouncing arrow, shared by the scenes whose tutorial points at something.
using UnityEngine;

public static partial class Scenes {

	/// <summary>An arrow image with TutorialArrow; the tutorial pools copies and points them.</summary>
	public static GameObject TutorialArrowPrefab() {
		return Engine.Prefab(() => {
			var arrow = Build.Image(null, "TutorialArrow");
			arrow.sprite = Placeholder("arrow");
			return arrow.gameObject.AddComponent<TutorialArrow>().gameObject;
		});
	}
}
