/*
 * Shows one level slot as locked, done or next-to-buy by toggling its lock, check and attention
 * objects and its Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {

	[SerializeField]
	GameObject lockObj;
	[SerializeField]
	GameObject checkObj;
	[SerializeField]
	public GameObject attentionOpj;

	NDUserData ndUserData;

	public void Lock() {
		lockObj.SetActive(true);
		checkObj.SetActive(false);
		attentionOpj.SetActive(false);
		gameObject.GetComponent<Button>().enabled = false;
	}

	public void Check() {
		lockObj.SetActive(false);
		checkObj.SetActive(true);
		attentionOpj.SetActive(false);
		gameObject.GetComponent<Button>().enabled = false;
	}

	/// <summary>
	/// Attention is left for the caller to set; only this state keeps the Button enabled.
	/// </summary>
	public void Enough() {
		lockObj.SetActive(false);
		checkObj.SetActive(false);
		gameObject.GetComponent<Button>().enabled = true;
	}
}
