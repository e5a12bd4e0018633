/*
 * Debug panel of button handlers for restarting, toggling the FPS and log views, editing magic,
 * money and cat counts, and testing ads. Start finds the Buttons container and the sibling FpsView
 * and LogView, disables the button for the current init type, and hides the menu. Magic buttons
 * act on the Carton found at a fixed scene path, and money buttons go through NDUserData. Other
 * code can add, remove, show or query buttons by name, and Update keeps the content height matched
 * to the grid layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenu : MonoBehaviour
{
	private GameObject buttonsGO;
	private GameObject fpsViewGO;
	private GameObject logViewGO;

	private RectTransform contentRectTransform;
	private GridLayoutGroup buttonsGLG;

	public void OnPressClose()
	{
		gameObject.SetActive (false);
	}

	public void OnPressRestart()
	{
		PEDebug.Logger.Log ("再起動します。");
		AppBoot.Restart ();
	}

	public void OnPressReset()
	{
		PEDebug.Logger.Log ("オープニングまで戻りチュートリアルを再開します。");
		AppBoot.TutorialRestart ();
	}

	public void OnPressFps()
	{
		fpsViewGO.SetActive ( !fpsViewGO.activeSelf );
	}

	public void OnPressLog()
	{
		logViewGO.SetActive ( !logViewGO.activeSelf );
	}

	public void OnPressFuelOneRecovery()
	{
		// When no Carton exists at that path, the press does nothing.
		var carton = GameObject.Find ("Canvas/UI/Carton")?.GetComponent<Carton> ();
		if (carton != null) {
			carton.AllowanceMagic (1);
		}
	}

	public void OnPressFuelRecovery()
	{
		var carton = GameObject.Find ("Canvas/UI/Carton")?.GetComponent<Carton> ();
		if (carton != null) {
			carton.RecoveryMagic ();
		}
	}

	public void OnPressFuelEmpty()
	{
		var carton = GameObject.Find ("Canvas/UI/Carton")?.GetComponent<Carton> ();
		if (carton != null) {
			carton.EmptyMagic ();
		}
	}

	public void OnPressAddNP()
	{
		var ndUserData = NDUserData.Instance;
		ndUserData.AddMoney (999999999L);
	}

	public void OnPress2TimesNP()
	{
		var ndUserData = NDUserData.Instance;
		long amount = ndUserData.GetMoney();
		// Adding the current amount doubles it.
		ndUserData.AddMoney(amount);
	}

	public void OnPress10TimesNP()
	{
		var ndUserData = NDUserData.Instance;
		// Adding nine times the amount gives ten times the original, so 100 becomes 1000.
		long amount = ndUserData.GetMoney() * 9;
		ndUserData.AddMoney(amount);
	}

	public void OnPressHalfNP()
	{
		var ndUserData = NDUserData.Instance;
		// Integer halving rounds down, so 7 loses 3 and leaves 4.
		long halfNp = ndUserData.GetMoney() / 2;
		ndUserData.AddMoney( -halfNp );
	}

	public void OnPressZeroNP()
	{
		var ndUserData = NDUserData.Instance;
		// Writes the saved field directly instead of going through AddMoney.
		ndUserData.saveData.Money = 0;
	}

	public void OnPressCatCountPlus()
	{
		var nd = NDUserData.Instance;
		// Cat ids 1 through 46 each get ten acquisitions.
		for( int i=1; i<47; ++i ){
			for( int j=0; j<10; ++j ){
				nd.AddAcquisitionCatCount( i );
			}
		}
	}

	public void OnPressFeverButterfly()
	{
		var canvasGo = GameObject.Find ("Canvas");
		var feverButterflyGo = canvasGo.transform.Find ("FeverButterfly").gameObject;
		feverButterflyGo.SetActive (true);
	}

	public void OnPressInitType1()
	{
		var nd = NDUserData.Instance;
		nd.initType = 1;
		// The two init-type buttons work as a pair: the selected one is disabled and the other is
		// enabled.
		FindButton ("InitType1Button").GetComponent<Button> ().interactable = false;
		FindButton ("InitType2Button").GetComponent<Button> ().interactable = true;
	}

	public void OnPressInitType2()
	{
		var nd = NDUserData.Instance;
		nd.initType = 2;
		FindButton ("InitType1Button").GetComponent<Button> ().interactable = true;
		FindButton ("InitType2Button").GetComponent<Button> ().interactable = false;
	}

	public void OnPressInAdTest()
	{
		var inAd = InAd.Instance;
		inAd.Show ();
	}

	public void OnPressAdfuriTest()
	{
		AdfurikunMoviePlayer moviePlayer = AdfurikunMovieRewardUtility.instance as AdfurikunMoviePlayer;
		moviePlayer.PlayMovie (null);
		Debug.Log ("OnPressAdfuriTest");
	}

	public void SetActiveButton( string buttonName, bool active )
	{
		var buttonGO = FindButton (buttonName);
		buttonGO.SetActive (active);
	}

	public bool IsActiveButton( string buttonName )
	{
		var buttonGO = FindButton (buttonName);
		return buttonGO.activeSelf;
	}

	public void AddButton( GameObject buttonGO )
	{
		// Passing false keeps the button's local position, rotation and scale rather than its
		// world placement, so the grid lays it out.
		buttonGO.transform.SetParent (buttonsGO.transform, false);
	}

	public void RemoveButton( string buttonName )
	{
		var buttonGO = FindButton (buttonName);
		Destroy (buttonGO);
	}

	private GameObject FindButton( string buttonName )
	{
		Transform trans = buttonsGO.transform.Find (buttonName);
		// An unknown name trips the assertion.
		PEDebug.Test.Assert (trans != null, string.Format ("DebugMenuに {0} は存在しません。",buttonName));
		return trans.gameObject;
	}

	private void Resize()
	{
		var size = contentRectTransform.sizeDelta;
		size.y = buttonsGLG.preferredHeight;
		contentRectTransform.sizeDelta = size;
	}

	private void Start()
	{
		this.buttonsGO = transform.Find ("Buttons").gameObject;
		this.fpsViewGO = transform.parent.Find ("FpsView").gameObject;
		this.logViewGO = transform.parent.Find ("LogView").gameObject;
		this.contentRectTransform = buttonsGO.GetComponent<RectTransform> ();
		this.buttonsGLG = buttonsGO.GetComponent<GridLayoutGroup> ();

		var nd = NDUserData.Instance;
		// Builds the name from the saved init type, so 2 gives "InitType2Button".
		FindButton ("InitType" + nd.initType + "Button").GetComponent<Button> ().interactable = false;

		gameObject.SetActive (false);
	}

	private void Update()
	{
		// Resizes only when the grid's preferred height changes, so the content keeps fitting
		// buttons that are added or removed later.
		if (contentRectTransform.sizeDelta.y != buttonsGLG.preferredHeight) {
			Resize ();
		}
	}
}
