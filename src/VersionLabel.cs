/*
 * Writes fixed version, build date and commit text into this object's Text component, if it has
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionLabel : MonoBehaviour {


	protected void Start () {
		var uiText = gameObject.GetComponent<Text> ();
		if (uiText != null) {
			uiText.text = string.Format ("Ver.{0}\nBuildDate: {1}\nLastCommitSHA: {2}", "0.1", "01-01-01 01:01", "aaaaaaa");
		}
	}
}
