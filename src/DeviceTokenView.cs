using UnityEngine;
using UnityEngine.UI;

public class DeviceTokenView : MonoBehaviour{

	Text text;

	// Use this for initialization
	void Start () {
		// Null unless a Text component sits on this same GameObject.
		text = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
