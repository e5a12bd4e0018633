using System;
using System.Collections.Generic;
using IxbeVia;

namespace JsonType
{
	/// <summary>
	/// AssetBundle情報
	/// EncordでJson化する
	/// </summary>
	public class AssetBundlesInfo : JsonBase
	{
		/// <summary>
		/// シングルリソースマニフェストのアセットバンドル名
		/// </summary>
		public string SingleManifestAssetBundleName;

		/// <summary>
		/// マニフェストファイル管理情報
		/// マニフェストファイル名：マニフェストファイル情報
		/// </summary>
		public Dictionary<string, ManifestInfo> ManifestInfoDict;


		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public AssetBundlesInfo(){}

		/// <summary>
		/// シングルマニフェスト名、管理情報でアセットバンドル情報をコンストラクト
		/// </summary>
		/// <param name="smabName">Single manifest asset bundle name.</param>
		/// <param name="manifestInfoDict">Manifest info dict.</param>
		public AssetBundlesInfo (string smabName, Dictionary<string, ManifestInfo> manifestInfoDict)
		{
			// ManifestInfoDict is keyed by manifest file name.
			SingleManifestAssetBundleName = smabName;
			ManifestInfoDict = manifestInfoDict;
		}
	}

	/// <summary>
	/// マニフェストファイル情報
	/// EncordでJson化する
	/// </summary>
	public class ManifestInfo : JsonBase
	{
		/// <summary>
		/// マニフェストファイルのバージョン
		/// </summary>
		public uint ManifestFileVersion;

		/// <summary>
		/// マニフェストCRC
		/// </summary>
		public uint CRC;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public ManifestInfo(){}

		/// <summary>
		/// バージョン、CRCパラメータでコンストラクト
		/// </summary>
		/// <param name="mfv">Version.</param>
		/// <param name="crc">Crc.</param>
		public ManifestInfo (uint mfv, uint crc)
		{
			ManifestFileVersion = mfv;
			CRC = crc;
		}

		/// <summary>
		/// マニフェストがシングルマニフェストかを判定
		/// </summary>
		/// <value><c>true</c> if single manifest; otherwise, <c>false</c>.</value>
		public bool SingleManifest
		{
			// A CRC of zero is what marks the entry as the single manifest. Any other value means
			// it is not.
			get { return (CRC == 0) ? true : false; }
		}
	}
}
