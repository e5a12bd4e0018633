/*
 * Holds the player's save state as public fields on a JsonBase type. The fields cover fever state,
 * money totals, timestamps kept as strings, location and magic data, per-cat arrays and
 * string-keyed dictionaries, the sound and review flags, the interstitial transition counter and
 * the tutorial state as an int.
 */
using System;
using System.Collections.Generic;
using IxbeVia;

namespace JsonType
{
	public class MyInfo : JsonBase
	{
		public int FeverState;
		public float FeverPosition;
		public float FeverTimer;
		public int FeverButterflyDirection;
		public int FeverButterflyMoveDirection;
		public int Version;
		public long Money;
		public long TotalMoney;
		// 猫保護活動数
		public long TotalCatCount;
		public string GameStartDateTime;
		public string LastHomeDateTime;
		public string LastShareDateTime;
		public int CurrentLocation;
		public int LastMagic;
		public string LastMagicDateTime;
		public int UnlockLocation;
		public CatInfo[] CatInfoArray;
		public Dictionary<string,string> CatBookInfo;	//図鑑
		public int[] ConfirmedCatArray;
		public Dictionary<string, int> CatLevel;
		public Dictionary<string, long> AcquisitionCatCount;
		public bool SoundPlay;
		public bool PushedReviewButton;
		public int InAdTransitionCounter;
		public int TutorialState;
	}
}
