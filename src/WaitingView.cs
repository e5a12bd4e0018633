/*
 * Singleton blocking overlay for pending API work, inheriting BlockingSheet's counted Show and
 * Close. Awake registers the first instance and fails on a second. Start resets the scale and then
 * lets the base class hide the sheet.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// API処理を行っているとき背景を暗くしてくるくるを表示し、プレイヤーの入力をブロックします。
/// </summary>
public class WaitingView : BlockingSheet
{
	private static WaitingView instance = null;
	public static WaitingView Instance
	{
		get
		{
			PEDebug.Test.Assert ( instance != null, "WaitingViewのインスタンスが作られる前にInstanceが呼ばれた。" );
			return instance;
		}
	}

	public static void DeleteInstance()
	{
		instance = null;
	}

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}else{
			PEDebug.Test.Fail("WaitingViewを複数生成しようとした。");
		}
	}

	protected override void Start()
	{
		// スケール設定
		var rTrans = transform.GetComponent<RectTransform> ();
		rTrans.localScale = Vector3.one;

		base.Start ();
	}
}
