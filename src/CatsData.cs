/*
 * Keeps one persistent CatsData object that loads and serves sprites for cats, souls and the
 * cloud. Instance creates the object on first use; its Awake claims the singleton, survives scene
 * loads, sizes a per-cat array from the master table and starts coroutines that each load one
 * sprite group asynchronously. Each cat size class has an animation group and a thumbnail group
 * whose paths come from the master record of the first id in that class, and each of these loads
 * sets a static flag when it finishes. The getters map a cat id to its class and look a sprite up
 * by name, so the matching group must be loaded first. DeleteInstance destroys the object and
 * clears the flags so a new instance loads again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CatsData : MonoBehaviour {
    private const string GAME_OBJECT_NAME = "CatsData";
    private const string SOUL_SPRITE_PATH = "ui_home_1_soul_";
    private const string CHARACTER_ANIM_PATH = "Sprites/Characters/Animation/siro";
    private const string CHARACTER_PATH = "Sprites/Characters/character_0";
    private const int AnimSpriteCount = 2;
    /// <summary>
    /// Primary keys of the first cat in each size class; their records give the load paths, and
    /// they also mark where the getters' id ranges start (1-20, 21-30, 31-35, 37-46).
    /// </summary>
    private const int sizeSmall = 1;
    private const int sizeMedium = 21;
    private const int sizeLarge = 31;
    private const int sizeSmallAdd1 = 37;
    private List<Sprite> catsSprite = new List<Sprite>(); 
    private SpriteGroup soulGroups;
    private SpriteGroup catSmallAnimGroups;
    private SpriteGroup catSmallThumbGroups;
    private SpriteGroup catSmallAdd1AnimGroups;
    private SpriteGroup catSmallAdd1ThumbGroups;
    private SpriteGroup catMediumAnimGroups;
    private SpriteGroup catMediumThumbGroups;
    private SpriteGroup catLargeAnimGroups;
    private SpriteGroup catLargeThumbGroups;

    /// <summary>
    /// One row per master record with AnimSpriteCount columns; allocated in Awake and nulled by
    /// DeleteList.
    /// </summary>
    private Sprite[,] catsAnimSprite;

	private Sprite cloudSprite;
    private int catKindCount;
	//Spriteの情報
    public static bool isFinishLoad = false;
    public static bool isFinishLoadSprite_SmallAnim = false;
    public static bool isFinishLoadSprite_SmallThumb = false;
    public static bool isFinishLoadSprite_SmallAdd1Anim = false;
    public static bool isFinishLoadSprite_SmallAdd1Thumb = false;
    public static bool isFinishLoadSprite_MediumAnim = false;
    public static bool isFinishLoadSprite_MediumThumb = false;
    public static bool isFinishLoadSprite_LargeAnim = false;
    public static bool isFinishLoadSprite_LargeThumb = false;
    private static CatsData instance = null;
    public static CatsData Instance
    {
        get
        {
            // Creates the object on demand; the AddComponent inside CreateInstance runs Awake,
            // which assigns instance.
            if (instance == null)
                CreateInstance();

            return instance;
        }
    }
	//初期化(とりあえず決め打ち)
	void Awake()
    {
        // Unity's bool conversion treats a destroyed instance as missing, so a new component can
        // claim the slot.
        if (!instance)
        {
            instance = this;
            instance.name = GAME_OBJECT_NAME;
            // Keeps the object, and so the loaded sprites, across scene loads.
            DontDestroyOnLoad(instance);

            MasterDB masterdb = MasterDB.Instance;
            MasterTable<CatMasterRecord> catTable = masterdb.CatTable;

            // A predicate that accepts every record, so catKindCount is the total number of cat
            // records.
            MasterTable<CatMasterRecord>.JudgeDelegate lambda = delegate (CatMasterRecord record) { return true; };
            List<CatMasterRecord> catMasterRecords = catTable.Find(lambda);
            catKindCount = catMasterRecords.Count;
            catsAnimSprite = new Sprite[catKindCount,AnimSpriteCount];

            // Must follow the array allocation, because DeleteList walks catKindCount rows of
            // catsAnimSprite.
            DeleteList();
            

            // Each coroutine runs on its own and they may finish in any order, so callers check
            // the per-group flags rather than assume everything is ready.
            StartCoroutine(LoadSoulCoroutine());

            StartCoroutine(LoadCatSmallAnimCoroutine());
            StartCoroutine(LoadCatSmallThumbCoroutine());

            StartCoroutine(LoadCatSmallAdd1AnimCoroutine());
            StartCoroutine(LoadCatSmallAdd1ThumbCoroutine());

            StartCoroutine(LoadCatMediumAnimCoroutine());
            StartCoroutine(LoadCatMediumThumbCoroutine());

            StartCoroutine(LoadCatLargeAnimCoroutine());
            StartCoroutine(LoadCatLargeThumbCoroutine());

			StartCoroutine(LoadCloudSpriteCoroutine());
        }
        else
        {
            // A duplicate component only logs here; it loads nothing and is not destroyed.
            Debug.Log("not instance");
        }
    }

	//雲画像
	private IEnumerator LoadCloudSpriteCoroutine()
	{
		ResourceLoader loader = ResourceLoader.Instance;

		// ロードを非同期で開始する
		ResourceLoadOperation resource = loader.LoadAsync<Sprite>("Sprites/bigcloud");

		// Polls once per frame until the loader reports completion; if the asset is not a Sprite,
		// cloudSprite stays null and GetCloudSprite logs an error.
		while (!resource.IsDone)
		{
			yield return null;
		}
		// データが取得されたら、雲画像を保持する
		cloudSprite = (resource.Asset as Sprite);


	}

    //魂スプライト
    private IEnumerator LoadSoulCoroutine()
    {
        ResourceLoader loader = ResourceLoader.Instance;

        // ロードを非同期で開始する
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>("SpriteGroups/Soul");

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        // No flag marks this load as done, and until this assignment soulGroups is null, so
        // GetSoulSprite must not be called earlier.
        soulGroups = obj.GetComponent<SpriteGroup>();
    }


    //minisサイズアニメーションスプライト
    private IEnumerator LoadCatSmallAnimCoroutine()
    {
        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        ResourceLoader loader = ResourceLoader.Instance;
        // Record 1 supplies the small-class path that serves ids 1-20.
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(sizeSmall);
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>(catRecord.AnimationSpritePath);

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        catSmallAnimGroups = obj.GetComponent<SpriteGroup>();
        // Set only after the group is assigned, so a true flag means small cats can be served.
        isFinishLoadSprite_SmallAnim = true;
    }
    //minisサイズサムネイル
    private IEnumerator LoadCatSmallThumbCoroutine()
    {
        
        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        ResourceLoader loader = ResourceLoader.Instance;
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(sizeSmall);
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>(catRecord.ThumbnailSpritePath);

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        catSmallThumbGroups = obj.GetComponent<SpriteGroup>();
        isFinishLoadSprite_SmallThumb = true;
    }

    //minisAdd1アニメーション
    private IEnumerator LoadCatSmallAdd1AnimCoroutine()
    {
        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        ResourceLoader loader = ResourceLoader.Instance;
        // Record 37 supplies the path for ids 37-46.
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(sizeSmallAdd1);
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>(catRecord.AnimationSpritePath);

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        catSmallAdd1AnimGroups = obj.GetComponent<SpriteGroup>();
        isFinishLoadSprite_SmallAdd1Anim = true;
    }
    //minisAdd1サムネイル
    private IEnumerator LoadCatSmallAdd1ThumbCoroutine()
    {

        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        ResourceLoader loader = ResourceLoader.Instance;
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(sizeSmallAdd1);
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>(catRecord.ThumbnailSpritePath);

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        catSmallAdd1ThumbGroups = obj.GetComponent<SpriteGroup>();
        isFinishLoadSprite_SmallAdd1Thumb = true;
    }

    //midiumアニメーションスプライト
    private IEnumerator LoadCatMediumAnimCoroutine()
    {
        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        ResourceLoader loader = ResourceLoader.Instance;
        // Record 21 supplies the path for ids 21-30 and for any id the getters place in no other
        // class.
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(sizeMedium);
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>(catRecord.AnimationSpritePath);

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        catMediumAnimGroups = obj.GetComponent<SpriteGroup>();
        isFinishLoadSprite_MediumAnim = true;
    }
    //midiumサムネイル
    private IEnumerator LoadCatMediumThumbCoroutine()
    {

        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        ResourceLoader loader = ResourceLoader.Instance;
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(sizeMedium);
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>(catRecord.ThumbnailSpritePath);

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        catMediumThumbGroups = obj.GetComponent<SpriteGroup>();
        isFinishLoadSprite_MediumThumb = true;
    }

    //largeアニメーションスプライト
    private IEnumerator LoadCatLargeAnimCoroutine()
    {
        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        ResourceLoader loader = ResourceLoader.Instance;
        // Record 31 supplies the path for ids 31-35.
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(sizeLarge);
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>(catRecord.AnimationSpritePath);

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        catLargeAnimGroups = obj.GetComponent<SpriteGroup>();
        isFinishLoadSprite_LargeAnim = true;
    }
    //largeサムネイル
    private IEnumerator LoadCatLargeThumbCoroutine()
    {

        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        ResourceLoader loader = ResourceLoader.Instance;
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(sizeLarge);
        ResourceLoadOperation resource = loader.LoadAsync<GameObject>(catRecord.ThumbnailSpritePath);

        while (!resource.IsDone)
        {
            yield return null;
        }

        GameObject obj = (resource.Asset as GameObject);
        catLargeThumbGroups = obj.GetComponent<SpriteGroup>();
        isFinishLoadSprite_LargeThumb = true;
    }
	public Sprite GetCloudSprite()
	{
		if (cloudSprite != null) {
			return cloudSprite;
		}
		// Reached while the cloud load is still running or when the loaded asset was not a Sprite.
		Debug.LogError ("登録しているCloudスプライトがありません。");

		return null;
	}
    //魂のスプライト
    public Sprite GetSoulSprite(int soulId)
    {
        // soulId is zero-based while the names start at 1, so soulId 0 looks up SOUL_SPRITE_PATH
        // followed by 1.
        string soulSpriteName = SOUL_SPRITE_PATH + (soulId+1);
        return soulGroups.Find(soulSpriteName);
    }

    //猫のアニメーションスプライトを取得
    public Sprite GetCatAnimSprite(int catId , int animId)
    {
        //スプライトの名前を取得
        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(catId);
        // animId is appended directly; CatController asks for 1 and 2, giving the cat name
        // followed by 1 or 2.
        string catSpriteName = catRecord.CatName + animId;

        //1~20はminisサイズ
        if(catId >= sizeSmall && catId<=20)
        {
            return catSmallAnimGroups.Find(catSpriteName);
        }
        if (catId >= sizeMedium && catId <= 30)
        {
            return catMediumAnimGroups.Find(catSpriteName);
        }
        if (catId >= sizeLarge && catId <= 35)
        {
            return catLargeAnimGroups.Find(catSpriteName);
        }
        if(catId >= sizeSmallAdd1 && catId <= 46)
        {
            return catSmallAdd1AnimGroups.Find(catSpriteName);
        }
        // Ranges are tested in the order above; ids outside all of them, such as 36 or 47, fall
        // back to the medium group.
        return catMediumAnimGroups.Find(catSpriteName);
    }

    //猫のサムネイルスプライトを取得
    public Sprite GetCatThumbSprite(int catId)
    {
        //スプライトの名前を取得
        MasterDB masterdb = MasterDB.Instance;
        MasterTable<CatMasterRecord> catTable = masterdb.CatTable;
        CatMasterRecord catRecord = catTable.FindByPrimaryKey(catId);
        // Thumbnails are named as the cat name plus _Thumb and use the same id ranges as the
        // animation lookup.
        string catSpriteName = catRecord.CatName + "_Thumb";

        //1~20はminisサイズ
        if (catId >= sizeSmall && catId <= 20)
        {
            return catSmallThumbGroups.Find(catSpriteName);
        }
        if (catId >= sizeMedium && catId <= 30)
        {
            return catMediumThumbGroups.Find(catSpriteName);
        }
        if (catId >= sizeLarge && catId <= 35)
        {
            return catLargeThumbGroups.Find(catSpriteName);
        }
        if (catId >= sizeSmallAdd1 && catId <= 46)
        {
            return catSmallAdd1ThumbGroups.Find(catSpriteName);
        }
        return catMediumThumbGroups.Find(catSpriteName);
    }
    //スプライト保持領域を空にする
    public void DeleteList()
    {
        //リストの初期化
        if (catsSprite.Count > 0)
        {
            // Clears the list and nulls every slot of catsAnimSprite; the loaded sprite groups are
            // kept.
            catsSprite.Clear();
        }
        for (int i = 0; i < catKindCount; i++)
        {
            for (int j = 0; j < AnimSpriteCount; j++)
            {
                catsAnimSprite[i, j] = null;
            }
        }
    }
    public static void CreateInstance()
    {
        // The leading slash limits the search to a root object named CatsData.
        GameObject parent = GameObject.Find("/" + GAME_OBJECT_NAME);

        if (parent == null)
        {
            parent = new GameObject(GAME_OBJECT_NAME);
            // AddComponent runs Awake at once, which also sets instance and starts the loads.
            instance = parent.AddComponent<CatsData>();
        }
        else if (!parent.GetComponent<CatsData>())
        {
            // An existing root object without the component gets one added.
            instance = parent.AddComponent<CatsData>();
        }
        else
        {
            // The component exists but instance is unset; instance stays null, so Instance returns
            // null.
            PEDebug.Logger.LogError("コンポーネントがあるのにinstanceの参照がないのはおかしいです。");
        }
    }
    public static void DeleteInstance()
    {
        if (instance != null)
        {
            // Destroying the object also stops its load coroutines; the static reference is
            // cleared at once.
            Destroy(instance.gameObject);
            instance = null;
        }
        // 読み込みフラグも戻し、次のインスタンスの読み込みを待たせる
        isFinishLoad = false;
        isFinishLoadSprite_SmallAnim = false;
        isFinishLoadSprite_SmallThumb = false;
        isFinishLoadSprite_SmallAdd1Anim = false;
        isFinishLoadSprite_SmallAdd1Thumb = false;
        isFinishLoadSprite_MediumAnim = false;
        isFinishLoadSprite_MediumThumb = false;
        isFinishLoadSprite_LargeAnim = false;
        isFinishLoadSprite_LargeThumb = false;
    }
}
