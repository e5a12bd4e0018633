/*
 * Resolves the Android app's internal files and cache directory paths through JNI calls on the
 * current activity's application context. Each path is cached in a static field, so later calls
 * skip the Java round trip. AnalyzeAssetPath splits a colon-separated asset reference into bundle,
 * asset and sprite names plus a localize flag, and it reads no shared state.
 */
using UnityEngine;

public static class PathUtility
{
	/// <summary>
	/// Null or empty means not fetched yet, so an empty result from Java is fetched again on the
	/// next call.
	/// </summary>
	private static string persistentDataPath = null;
	public static string GetPersistentDataPath()
	{
		if ( string.IsNullOrEmpty ( persistentDataPath ) )
		{
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject> ("getApplicationContext");
			AndroidJavaObject file = context.Call<AndroidJavaObject> ("getFilesDir");
			persistentDataPath = file.Call<string> ("getPath");
		}
		return persistentDataPath;
	}

	private static string temporaryCachePath;
	public static string GetTemporaryCachePath()
	{
		if ( string.IsNullOrEmpty ( temporaryCachePath ) )
		{
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject> ("getApplicationContext");
			AndroidJavaObject file = context.Call<AndroidJavaObject> ("getCacheDir");
			temporaryCachePath = file.Call<string> ("getPath");
		}
		return temporaryCachePath;
	}

	public static void AnalyzeAssetPath ( string path, out string assetBundleName, out string assetName, out string spriteName, out bool localize )
	{
		// 結果初期化
		assetBundleName	= null;
		assetName		= null;
		spriteName		= null;
		localize		= false;

		// 区切る
		string[] split = path.Split(':');

		if ( 2 <= split.Length )
		{
			bool again = false;

			// AssetBundle:Asset:Sprite または AssetBundle:Localize:Sprite
			if ( split[0].CompareTo ( "@A" ) == 0 )
			{
				// Assetまで分割する
				string[] splitAsset = split[1].Split('/');

				// AssetBundleとAsset名の取得
				assetBundleName	= splitAsset[0];
				assetName		= splitAsset[1];

				// 再分割要求
				again = (split.Length == 3);
			}
			else if ( split[0].CompareTo ( "@L" ) == 0  )
			{
				// Localize:Sprite
				localize = true;
				assetName = split[1];

				// 再分割要求
				again = (split.Length == 3);
			}
			else
			{
				// Asset:Sprite
				assetName = split[0];

				// 再分割要求
				again = (split.Length == 2);
			}

			// スプライト名の取得
			if (again)
			{
				// The sprite is the last field, taken only when the field count fits the form, so
				// four fields after @A leave it null.
				spriteName = split[split.Length - 1];
			}
		}
		else
		{
			// そのまま使う
			assetName = path;
		}
	}
}
