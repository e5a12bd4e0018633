/*
 * Keeps the sound toggle in step with the saved sound setting. When toggled, it sets the global
 * AudioListener volume to full or silent and saves the choice.
 */
using UnityEngine;

public class SoundToggle : MonoBehaviour {

	// OnOff切り替えボタン
	[SerializeField]
	private UnityEngine.UI.Toggle toggle;
	//端末情報
	NDUserData ndUserData;	

	void Start(){
		//端末情報読み込み
		ndUserData = NDUserData.Instance;
		//起動時にON・OFFを設定しておく
		if(ndUserData.GetSoundState()){
			//TRUEの場合
			toggle.isOn = true;
		}else{
			//FALSEの場合
			toggle.isOn = false;
		}
	}

	public void OnPressSoundToggle() {
		//アクティブになったら
		if(toggle.isOn){
			AudioListener.volume = 1;
			ndUserData.SetSoundPlay(true);
		}else{
			AudioListener.volume = 0;
			ndUserData.SetSoundPlay(false);

		}
	}
}
