/*
 * Keeps the player's saved game state in one lazily created instance, offers getters and setters
 * (some of them clamp or guard their values), and stores the state as UTF-8 JSON in a file under
 * the persistent data path. Save copies the NDSaveData fields into a JsonType.MyInfo, turning sets
 * into arrays, int keys into strings and dates into round-trip strings. Load reverses this, but
 * only when the stored version matches. Initialize writes new-game defaults, and Load needs the
 * file to exist, which SaveFileExists reports. The class also holds the lottery that picks a cat
 * id from the master table by rank weights, and it saves the last tutorial checkpoint rather than
 * the latest tutorial state.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;

public sealed class NDUserData
{
    //=========================================================================
    // define.
    private const int Version = 1;
    /// <summary>
    /// Upper bound for TotalCatCount. AddTotalCatCount clamps to it.
    /// </summary>
    private const long CatTotalCountLimit = 999999999999;
    /// <summary>
    /// Upper bound for TotalMoney. AddMoney clamps the running total to it.
    /// </summary>
    private const long NPTotalCountLimit = 9999999999999999;
    /// <summary>
    /// Upper bound for the spendable Money balance. AddMoney clamps to it.
    /// </summary>
    private const long NPCountLimit = 999999999999;
    /// <summary>
    /// Plain in-memory record of everything that is saved. Save and Load map it field by field to
    /// JsonType.MyInfo, so a new field here also needs a line in both methods.
    /// </summary>
    public class NDSaveData
    {
        public long Money;
        /// <summary>
        /// Ids of cats the player has confirmed. Being a set, adding the same id twice keeps one
        /// entry.
        /// </summary>
        public HashSet<int> ConfirmedCatSet = new HashSet<int>();
        public DateTime LastMagicDateTime;
        public DateTime LastHomeDateTime;
        public DateTime LastShareDateTime;
		public DateTime StartGameTime;
        public List<CatInfo> CatInfoList = new List<CatInfo>();
        public long TotalCatCount;
        public long TotalMoney;
        /// <summary>
        /// Level per cat id. An entry appears only once SetCatBookInfo has registered the cat,
        /// starting at 1.
        /// </summary>
        public Dictionary<int, int> CatLevel = new Dictionary<int, int>();
        public int LastMagic;
        public int CurrentLocation;
        /// <summary>
        /// Number of times each cat id was acquired. AddAcquisitionCatCount creates missing entries
        /// at 1.
        /// </summary>
        public Dictionary<int, long> AcquisitionCatCount = new Dictionary<int, long>();
        /// <summary>
        /// Time each cat id was first registered in the book. It is set once and never overwritten.
        /// </summary>
        public Dictionary<int, DateTime> CatBookInfo = new Dictionary<int, DateTime>();
        public int FeverState;
        public float FeverPosition;
        public float FeverTimer;
        public int FeverButterflyDirection;
        public int FeverButterflyMoveDirection;
        public Constants.TutorialState TutorialState;
        public bool SoundPlay;
		public bool PushedReviewButton;
		public int InAdTransitionCounter;
		public int UnlockLocation;
    };
    /// <summary>
    /// Live state that every getter and setter reads and writes. Reset swaps it for a fresh empty
    /// object.
    /// </summary>
    public NDSaveData saveData = new NDSaveData();
    /// <summary>
    /// Picks the lottery used by MainLottery: 1 selects InsideLottery, and any other value selects
    /// DebugLottery2.
    /// </summary>
    public int initType = 1;
    //=========================================================================
    // private.
    static readonly string SaveFilePath = PathUtility.GetPersistentDataPath() + "/nsd.dat";
    /// <summary>
    /// Tutorial states that count as resume checkpoints. SetTutorialState records a state in
    /// resumeTutorialState only if it is in this set.
    /// </summary>
    static readonly HashSet<Constants.TutorialState> resumeTutorialStateSet = new HashSet<Constants.TutorialState>() {
        Constants.TutorialState.Opening_Start,
        Constants.TutorialState.Opening_End,
        Constants.TutorialState.Tutorial_1_RegisterCat_3,
        Constants.TutorialState.Tutorial_4_ReinfCat_End,
        Constants.TutorialState.Tutorial_2_Carton_AutoAppear_1,
        Constants.TutorialState.Tutorial_4_ReinfCat_End,
        Constants.TutorialState.Tutorial_5_NewCat_Exit,
        Constants.TutorialState.Tutorial_5_NewCat_End,
        Constants.TutorialState.Tutorial_6_LeadtoReinfForest_Start,
        Constants.TutorialState.Tutorial_7_ReinfForest_End,
        Constants.TutorialState.Tutorial_8_Fever_1,
        Constants.TutorialState.Tutorial_8_Fever_5,
        Constants.TutorialState.Tutorial_8_Fever_End,
        Constants.TutorialState.Tutorial_End
    };
    /// <summary>
    /// Last checkpoint reached. Save writes this instead of saveData.TutorialState, so after a
    /// reload the tutorial resumes from the checkpoint.
    /// </summary>
    private Constants.TutorialState resumeTutorialState;

    //=========================================================================
    // static.
    static NDUserData instance;
    /// <summary>
    /// Created on first access. Until Load or Initialize runs, the instance holds an NDSaveData
    /// with default field values and empty collections.
    /// </summary>
    public static NDUserData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NDUserData();
            }
            return instance;
        }
    }
    //-------------------------------------------------------------------------
    public static void DeleteInstance()
    {
        // Dropping the reference makes the next Instance access build a new object with empty
        // data.
        if (instance != null)
        {
            instance = null;
        }
    }

    //=========================================================================
    // publics.
    public void Reset()
    {
        // Only saveData is replaced. resumeTutorialState and initType keep their current values.
        saveData = new NDSaveData();
    }
    
    public long GetMoney()
    {
        return saveData.Money;
    }

    public long GetTotalMoney()
    {
        return saveData.TotalMoney;
    }

    public long GetTotalCatCount()
    {
        return saveData.TotalCatCount;
    }

    public int GetLastMagic()
    {
        return saveData.LastMagic;
    }

    public DateTime GetLastMagicDateTime()
    {
        return saveData.LastMagicDateTime;
    }

    public DateTime GetLastHomeDateTime()
    {
        return saveData.LastHomeDateTime;
    }
        
    public DateTime GetLastShareDateTime()
    {
        return saveData.LastShareDateTime;
    }

	public DateTime GetStartGameDateTime()
	{
		return saveData.StartGameTime;
	}


    public List<CatInfo> GetCatInfoList()
    {
        // Returns the stored list itself, so callers that change it change the state that Save
        // writes.
        return saveData.CatInfoList;
    }

    public HashSet<int> GetConfirmedCat()
    {
        return saveData.ConfirmedCatSet;
    }

    public int GetCurrentLocation()
    {
        return saveData.CurrentLocation;
    }

	public int GetUnlockLocation()
	{
		return saveData.UnlockLocation;
	}

    public int GetCatLevel( int id )
    {
        // A cat without an entry reports level 1, the same level SetCatBookInfo assigns on first
        // registration.
        if ( saveData.CatLevel.ContainsKey( id ) )
        {
            return saveData.CatLevel[ id ];
        }

        UnityEngine.Debug.Log( "レベルを取得したい猫が存在しないです。1を返却します。" );
        return 1;
    }

    public long GetAcquisitionCatCount( int id )
    {
        // Unknown ids report 0 acquisitions, which matches a cat that was never drawn.
        if ( saveData.AcquisitionCatCount.ContainsKey( id ) )
        {
            return saveData.AcquisitionCatCount[ id ];
        }

        UnityEngine.Debug.Log( "獲得数を取得したい猫が存在しないです。0を返却します。" );
        return 0;
    }

    public Dictionary<int, long> GetAcquisitionCat()
    {
        return saveData.AcquisitionCatCount;
    }
    
    public Dictionary<int, DateTime> GetCatBookInfo()
    {
        return saveData.CatBookInfo;
    }

    public int GetFeverState()
    {
        return saveData.FeverState;
    }

    public float GetFeverPosition()
    {
        return saveData.FeverPosition;
    }

    public float GetFeverTimer()
    {
        return saveData.FeverTimer;
    }

    public int GetFeverButterflyDirection()
    {
        return saveData.FeverButterflyDirection;
    }

    public int GetFeverButterflyMoveDirection()
    {
        return saveData.FeverButterflyMoveDirection;
    }

    public Constants.TutorialState GetTutorialState()
    {
        return saveData.TutorialState;
    }

    public bool GetSoundState()
    {
        return saveData.SoundPlay;
    }

	public bool GetPushedReviewButton()
	{
		return saveData.PushedReviewButton;
	}

	public int GetInAdTransitionCounter()
	{
		return saveData.InAdTransitionCounter;
	}

    public void AddMoney(long money)
    {
        saveData.Money += money;
        // Money stays within 0 to NPCountLimit. For example, 999999999990 plus 20 gives
        // 1000000000010, which is stored as 999999999999, and a spend larger than the balance
        // leaves 0.
        if (NPCountLimit < saveData.Money)
        {
            saveData.Money = NPCountLimit;
        }
		else if (0 > saveData.Money)
		{
			saveData.Money = 0;
		}
        // Only gains feed TotalMoney, so spending never lowers it. In the example above the full
        // 20 is added even though Money was clamped.
        if (0 < money)
        {
            saveData.TotalMoney += money;
            if (NPTotalCountLimit < saveData.TotalMoney)
            {
                saveData.TotalMoney = NPTotalCountLimit;
            }
        }
    }

    void AddTotalCatCount(long value)
    {
        // Sum before clamping. The result is kept within 0 to CatTotalCountLimit.
        long total = saveData.TotalCatCount + value;
        if (CatTotalCountLimit < total)
        {
            total = CatTotalCountLimit;
        }
		else if (0 > total)
		{
			total = 0;
		}
        saveData.TotalCatCount = total;
    }

    public void SetMagic(int magic)
    {
        saveData.LastMagic = magic;
    }
        
    public void SetCatInfoList(List<CatInfo> list)
    {
        // Stores the caller's list object itself rather than copying its items.
        saveData.CatInfoList = list;
    }

    public void SetLastHomeDateTime(DateTime time)
    {
        saveData.LastHomeDateTime = time;
    }

    public void SetLastShareDateTime(DateTime time)
    {
        saveData.LastShareDateTime = time;
    }

    public void SetLastMagicDateTime(DateTime time)
    {
        saveData.LastMagicDateTime = time;
    }

    public void SetConfirmCat(int catId)
    {
        saveData.ConfirmedCatSet.Add(catId);
    }

    public void SetCurrentLocation(int locaId)
    {
        saveData.CurrentLocation = locaId;
    }

	public void SetUnlockLocation( int locaId )
	{
		// Only raises the value, so passing a smaller or equal id leaves the unlocked location
		// unchanged.
		if ( saveData.UnlockLocation < locaId )
		{
			saveData.UnlockLocation = locaId;
		}
	}

    public void SetCatLevel( int id )
    {
        // Levels up only cats that SetCatBookInfo already registered. Otherwise it just logs, so
        // SetCatBookInfo must come first for a new cat.
        if ( saveData.CatLevel.ContainsKey( id ) )
        {
            // Logs the level before and after the increment.
            UnityEngine.Debug.Log(string.Empty + saveData.CatLevel[ id ]);
            saveData.CatLevel[ id ]++;
            UnityEngine.Debug.Log(string.Empty + saveData.CatLevel[ id ]);
        }
        else
        {
            UnityEngine.Debug.Log( "猫が取得できていないのにレベルを更新しようとした。" );
        }
    }

    public void AddAcquisitionCatCount( int id )
    {
        // First acquisition creates the entry at 1, and later ones increment it. Every call also
        // adds one to the clamped total cat count.
        if ( saveData.AcquisitionCatCount.ContainsKey( id ) )
        {
            saveData.AcquisitionCatCount[ id ]++;
        }
        else
        {
            saveData.AcquisitionCatCount.Add( id, 1 );
        }

        AddTotalCatCount( 1 );
    }

    public void SetCatBookInfo( int id )
    {
        // Registers a cat once, stamping the local time and starting its level at 1. Later calls
        // for the same id do nothing.
        if ( !saveData.CatBookInfo.ContainsKey( id ) )
        {
            saveData.CatBookInfo.Add( id, System.DateTime.Now );
            saveData.CatLevel.Add( id, 1 );
        }
    }

    public void SetFeverState( int state )
    {
        saveData.FeverState = state;
    }

    public void SetFeverPosition( float pos_X )
    {
        saveData.FeverPosition = pos_X;
    }

    public void SetFeverTimer( float time )
    {
        saveData.FeverTimer = time;
    }

    public void SetFeverButterflyDirecton( int direction )
    {
        saveData.FeverButterflyDirection = direction;
    }

    public void SetFeverButterflyMoveDirection( int moveDirection )
    {
        saveData.FeverButterflyMoveDirection = moveDirection;
    }

    public void SetTutorialState( Constants.TutorialState state )
    {
        // Moving to an earlier or the same state only logs a warning. The new state is still
        // applied.
        if (GetTutorialState() >= state)
        {
            PEDebug.Logger.LogWarning("現在のチュートリアルより前のチュートリアルを読み込もうとしています。\n{0}->{1}", GetTutorialState(), state);
        }
        saveData.TutorialState = state;
        // Only checkpoint states move the resume point. Other states change the live TutorialState
        // but are not what Save writes.
        if (resumeTutorialStateSet.Contains(state))
        {
            resumeTutorialState = state;
        }
        PEDebug.Logger.Log("SetTutorialState; {0}", state);
    }

    public void SetSoundPlay( bool state )
    {
        saveData.SoundPlay = state;
    }

	public void SetPushedReviewButton( bool state )
	{
		saveData.PushedReviewButton = state;
	}

	public void CountUpInAdTransition()
	{
		// Counts up only until the configured threshold, so the counter stops at
		// ShowInAdTransitionCount until ClearInAdTransitionCounter resets it.
		if ( saveData.InAdTransitionCounter < Constants.Settings.ShowInAdTransitionCount )
		{
			saveData.InAdTransitionCounter += 1;
		}
	}

	public void ClearInAdTransitionCounter()
	{
		saveData.InAdTransitionCounter = 0;
	}



	/// <summary>
	/// Needs the save file to exist, since File.ReadAllBytes is called without a check.
	/// SaveFileExists answers that beforehand.
	/// </summary>
	public void Load(out bool update)
    {
        byte[] bytes = File.ReadAllBytes(SaveFilePath);
        string PLJson = System.Text.Encoding.UTF8.GetString(bytes); // UTF-8で文字列に変換.
        JsonType.MyInfo myInfo = IxbeVia.JsonUtil.BuildFromString<JsonType.MyInfo>(PLJson);

        // On a version mismatch, update becomes true and saveData is left untouched, so the caller
        // decides how to handle the old file.
        if (myInfo.Version != Version)
        {
            update = true;
            return;
        }
        update = false;

        saveData.Money = myInfo.Money;
        saveData.TotalMoney = myInfo.TotalMoney;
        saveData.TotalCatCount = myInfo.TotalCatCount;
        saveData.LastMagic = myInfo.LastMagic;
        // Dates are written in the round-trip format and read culture-invariantly, so the file
        // parses under any culture and keeps sub-second parts.
        saveData.LastShareDateTime = DateTime.Parse(myInfo.LastShareDateTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        saveData.LastHomeDateTime = DateTime.Parse(myInfo.LastHomeDateTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        saveData.LastMagicDateTime = DateTime.Parse(myInfo.LastMagicDateTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		saveData.StartGameTime = DateTime.Parse(myInfo.GameStartDateTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        saveData.CurrentLocation = myInfo.CurrentLocation;
		saveData.UnlockLocation = myInfo.UnlockLocation;
        saveData.FeverState = myInfo.FeverState;
        saveData.FeverPosition = myInfo.FeverPosition;
        saveData.FeverTimer = myInfo.FeverTimer;
        saveData.FeverButterflyDirection = myInfo.FeverButterflyDirection;
        saveData.FeverButterflyMoveDirection = myInfo.FeverButterflyMoveDirection;
        saveData.SoundPlay = myInfo.SoundPlay;
		saveData.PushedReviewButton = myInfo.PushedReviewButton;
		saveData.InAdTransitionCounter = myInfo.InAdTransitionCounter;
        // The saved value is the last checkpoint, so both the live state and the resume point
        // start from it.
        resumeTutorialState = (Constants.TutorialState)myInfo.TutorialState;
        saveData.TutorialState = resumeTutorialState;

        // Each stored entry is turned back into a CatInfo through its Parse method and added to
        // CatInfoList.
        for ( int i = 0 ; i < myInfo.CatInfoArray.Length; ++i)
        {
            CatInfo info = new CatInfo();
            info.Parse( myInfo.CatInfoArray[ i ] );

            saveData.CatInfoList.Add( info );
        }

        saveData.ConfirmedCatSet.Clear();
        foreach(int catId in myInfo.ConfirmedCatArray)
        {
            saveData.ConfirmedCatSet.Add(catId);
        }

        // JSON object keys are strings, so Save writes the int ids as text and here int.Parse
        // turns them back into ids.
        saveData.CatLevel.Clear();
        foreach( var item in myInfo.CatLevel )
        {
            saveData.CatLevel.Add( int.Parse( item.Key ), item.Value );
        }

        saveData.AcquisitionCatCount.Clear();
        foreach(var item in myInfo.AcquisitionCatCount)
        {
            saveData.AcquisitionCatCount.Add(int.Parse(item.Key), item.Value);
        }

        saveData.CatBookInfo.Clear();
        foreach(var item in myInfo.CatBookInfo)
        {
            // Book dates use the same invariant round-trip parsing as the other dates.
            saveData.CatBookInfo.Add( int.Parse( item.Key ), DateTime.Parse( item.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind ) );
        }

		PEDebug.Logger.Log("{0}を読み込みました。", SaveFilePath);
    }

    public void Save()
    {
        // Builds a fresh JSON record from saveData, then serializes it and overwrites the file in
        // one write.
        JsonType.MyInfo myInfo = new JsonType.MyInfo();

        // Load compares this number and ignores files written with any other version.
        myInfo.Version = Version;
        myInfo.Money = saveData.Money;
        myInfo.TotalMoney = saveData.TotalMoney;
        myInfo.TotalCatCount = saveData.TotalCatCount;
        myInfo.LastMagic = saveData.LastMagic;
        myInfo.LastMagicDateTime = saveData.LastMagicDateTime.ToString("o", CultureInfo.InvariantCulture);
        myInfo.LastHomeDateTime = saveData.LastHomeDateTime.ToString("o", CultureInfo.InvariantCulture);
        myInfo.LastShareDateTime = saveData.LastShareDateTime.ToString("o", CultureInfo.InvariantCulture);
        myInfo.GameStartDateTime = saveData.StartGameTime.ToString("o", CultureInfo.InvariantCulture);
        // Array sized to the list so each CatInfo converts into the matching slot in the loop
        // below.
        myInfo.CatInfoArray = new JsonType.CatInfo[ saveData.CatInfoList.Count ];
        myInfo.CurrentLocation = saveData.CurrentLocation;
		myInfo.UnlockLocation = saveData.UnlockLocation;
        myInfo.FeverState = saveData.FeverState;
        myInfo.FeverPosition = saveData.FeverPosition;
        myInfo.FeverTimer = saveData.FeverTimer;
        myInfo.FeverButterflyDirection = saveData.FeverButterflyDirection;
        myInfo.FeverButterflyMoveDirection = saveData.FeverButterflyMoveDirection;
        myInfo.SoundPlay = saveData.SoundPlay;
		myInfo.PushedReviewButton = saveData.PushedReviewButton;
		myInfo.InAdTransitionCounter = saveData.InAdTransitionCounter;
        // Writes the checkpoint, not saveData.TutorialState, so progress past the last checkpoint
        // is not stored.
        myInfo.TutorialState = (int)resumeTutorialState;

        for ( int i = 0 ; i < saveData.CatInfoList.Count; ++i)
        {
            myInfo.CatInfoArray[ i ] = saveData.CatInfoList[ i ].ToJsonType();
        }

        // The set is copied into an array in enumeration order, and j tracks the next free slot.
        myInfo.ConfirmedCatArray = new int[saveData.ConfirmedCatSet.Count];
        int j = 0;
        foreach (int catId in saveData.ConfirmedCatSet)
        {
            myInfo.ConfirmedCatArray[j] = catId;
            j++;
        }

        // Int keys become strings for the JSON object, and Load parses them back.
        myInfo.CatLevel = new Dictionary<string, int>();
        foreach ( var item in saveData.CatLevel )
        {
            myInfo.CatLevel.Add( item.Key.ToString(), item.Value );
        }

        myInfo.AcquisitionCatCount = new Dictionary<string, long>();
        foreach ( var item in saveData.AcquisitionCatCount )
        {
            myInfo.AcquisitionCatCount.Add( item.Key.ToString(), item.Value );
        }

        myInfo.CatBookInfo = new Dictionary<string, string>();
        foreach ( var item in saveData.CatBookInfo )
        {
            // Round-trip format keeps the full date, so Load can parse it exactly.
            myInfo.CatBookInfo.Add( item.Key.ToString(), item.Value.ToString("o", CultureInfo.InvariantCulture) );
        }

        string PLJson = PLMiniJSON.Json.Serialize(myInfo, false);
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(PLJson);
        File.WriteAllBytes(SaveFilePath, bytes);
		PEDebug.Logger.Log("{0}を保存しました。", SaveFilePath);
	}

    public bool SaveFileExists()
    {
        return File.Exists(SaveFilePath);
    }

    /// <summary>
    /// New-game defaults. Only scalar fields and the tutorial state are set here, and the resume
    /// point is aligned with the starting tutorial state.
    /// </summary>
    public void Initialize()
    {
        saveData.Money = 0;
        saveData.LastMagic = 200;
        saveData.LastMagicDateTime = DateTime.Now;
        saveData.LastHomeDateTime = DateTime.Now;
        // DateTime.MinValue is used as the initial share time.
        saveData.LastShareDateTime = DateTime.MinValue;
		saveData.StartGameTime = DateTime.Now;
        saveData.TotalCatCount = 0;
        saveData.TotalMoney = 0;
        saveData.CurrentLocation = 1;
		saveData.UnlockLocation = 1;
        saveData.FeverState = 0;
        saveData.FeverPosition = 370;
        saveData.FeverTimer = 15;
        saveData.FeverButterflyDirection = 0;
        saveData.FeverButterflyMoveDirection = 0;
        saveData.SoundPlay = true;
		saveData.PushedReviewButton = false;
		saveData.InAdTransitionCounter = 0;
        saveData.TutorialState = Constants.TutorialState.Opening_Start;
        resumeTutorialState = saveData.TutorialState;
    }

    /// <summary>
    /// Dispatches on initType: 1 runs InsideLottery and any other value runs DebugLottery2.
    /// </summary>
    public int MainLottery()
    {
        int catId;
        if ( initType == 1 )
        {
            catId = InsideLottery();
        }
        else
        {
            catId = DebugLottery2();
        }

        return catId;
    }

    /// <summary>
    /// Two-stage draw: first a rank, weighted among the ranks that have at least one cat in the
    /// current forest, then a uniform pick within that rank.
    /// </summary>
    public int InsideLottery()
    {
        MasterDB masterDB = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterDB.CatTable;
        MasterTable<CatMasterRecord>.JudgeDelegate JackpotCatDel = delegate (CatMasterRecord catMasterRecord)
        {
			// Until the review button flag is set, the record named review is left out of the
			// pool. After that it can be drawn like the others.
			if ( !GetPushedReviewButton() )
			{
				return catMasterRecord.ForestID == saveData.CurrentLocation && !catMasterRecord.CatName.Equals( "review" );
			}
			else
			{
				return catMasterRecord.ForestID == saveData.CurrentLocation;
			}
        };

        List<CatMasterRecord> routsList = catTable.Find( JackpotCatDel );
        // One bucket per rank. Rank values 1 to 4 map to indexes 0 to 3, so a Rank outside that
        // range would index past the array.
        List<CatMasterRecord>[] eachRanksList = new List<CatMasterRecord>[4];
        // Weights for ranks 1 to 4. Only ranks that actually occur are added into maxRankProb, so
        // the weights of empty ranks drop out of the draw.
        int[] eachRankProbArray = new int[] { 70, 20, 8, 2 };
        int maxRankProb = 0;
        // 格納
        for( int i = 0; i < routsList.Count ; ++i )
        {
            CatMasterRecord catMasterRecord = routsList[i];
            int rank = catMasterRecord.Rank - 1;
            //----------------------
            //  ランク確率テーブルを生成
            //----------------------
            if ( null == eachRanksList[ rank ] )
            {
                eachRanksList[ rank ] = new List<CatMasterRecord>();
                maxRankProb += eachRankProbArray[ rank ];
            }
            eachRanksList[ rank ].Add( catMasterRecord );
        }

        // ランク抽選
        int lotteryRank = RandomUtility.GetRandom( 0, maxRankProb );
        int lotteryRankIndex = 0;
        int maxProb = 0;
        // Walks the present ranks, adding up their weights into cumulative ranges. In the example,
        // a draw of 72 misses the range 0 to 70, skips rank 2, and falls in 70 to 78, so
        // lotteryRankIndex becomes 3.
        for ( int i = 0; i < eachRanksList.Length ; ++i  )
        {
            if ( null != eachRanksList[ i ] )
            {
                int prevProb = maxProb;
                maxProb += eachRankProbArray[ i ];
                if ( prevProb <= lotteryRank && maxProb > lotteryRank )
                {
                    lotteryRankIndex = i + 1;
                    break;
                }
            }
        }

        // 猫抽選
        {
            // lotteryRankIndex is one-based, so subtracting 1 gives the bucket. Any cat in that
            // bucket is then equally likely.
            int randomIndex = RandomUtility.GetRandom( 0, eachRanksList[ lotteryRankIndex - 1 ].Count );

            return eachRanksList[ lotteryRankIndex - 1 ][ randomIndex ].Id;
        }
    }

    /// <summary>
    /// Same two-stage rank draw as InsideLottery, but it first picks one of two candidate pools and
    /// uses flatter weights.
    /// </summary>
    public int DebugLottery()
    {
        //テスト用
            MasterDB masterDB = MasterDB.Instance;
            MasterTable<CatMasterRecord> catTable = masterDB.CatTable;
            MasterTable<CatMasterRecord>.JudgeDelegate thisForestCatDel = delegate (CatMasterRecord record)
            {
                return record.ForestID == saveData.CurrentLocation;
            };

            MasterTable<CatMasterRecord>.JudgeDelegate catBookCatDel = delegate
                (CatMasterRecord record)
            {
                // Second pool: cats from other forests that are already in the book, or any cat
                // whose forest is not beyond UnlockLocation.
                return ( record.ForestID != saveData.CurrentLocation && saveData.CatBookInfo.ContainsKey( record.Id ) )
                    || !( saveData.UnlockLocation < record.ForestID );
            };

            List<CatMasterRecord> routsList = null;

            // When the draw is below 60, only the current forest's cats are used. Otherwise the
            // second pool is used.
            if ( 60 > RandomUtility.GetRandom( 100 ) )
            {
                routsList = catTable.Find( thisForestCatDel );           
            }
            else
            {
                routsList = catTable.Find( catBookCatDel );
            }
            List<CatMasterRecord>[] eachRanksList = new List<CatMasterRecord>[4];
            // Weights for ranks 1 to 4 here are 50, 30, 15 and 5. As in InsideLottery, only the
            // ranks present are summed.
            int[] eachRankProbArray = new int[] { 50, 30, 15, 5 };
            int maxRankProb = 0;
            // 格納
            for ( int i = 0; i < routsList.Count; ++i )
            {
                CatMasterRecord catMasterRecord = routsList[ i ];
                int rank = catMasterRecord.Rank - 1;
                //----------------------
                //  ランク確率テーブルを生成
                //----------------------
                if ( null == eachRanksList[ rank ] )
                {
                    eachRanksList[ rank ] = new List<CatMasterRecord>();
                    maxRankProb += eachRankProbArray[ rank ];
                }
                eachRanksList[ rank ].Add( catMasterRecord );
            }

            // ランク抽選
            int lotteryRank = RandomUtility.GetRandom( 0, maxRankProb );
            int lotteryRankIndex = 0;
            int maxProb = 0;
            for ( int i = 0; i < eachRanksList.Length; ++i )
            {
                if ( null != eachRanksList[ i ] )
                {
                    int prevProb = maxProb;
                    maxProb += eachRankProbArray[ i ];
                    if ( prevProb <= lotteryRank && maxProb > lotteryRank )
                    {
                        lotteryRankIndex = i + 1;
                        break;
                    }
                }
            }

            // 猫抽選
            {
                // lotteryRankIndex is one-based, so the bucket is at index lotteryRankIndex - 1,
                // and a uniform pick is made within it.
                int randomIndex = RandomUtility.GetRandom( 0, eachRanksList[ lotteryRankIndex - 1 ].Count );

                return eachRanksList[ lotteryRankIndex - 1 ][ randomIndex ].Id;
            }
    }

    public int DebugLottery2()
    {
        // This skips the master table. The id is one more than the random number, so a draw of 0
        // gives cat 1.
        int randomNum = RandomUtility.GetRandom( 46 );
        int catId = 1 + randomNum;

        return catId;
    }
}
