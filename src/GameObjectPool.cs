/*
 * Fixed-size pool of GameObject clones. The constructor makes count inactive copies under a shared
 * root object. NewObject moves one from the free list to the use list, and DeleteObject
 * deactivates it and moves it back. NewObject never creates clones: with the free list empty it
 * logs an error and returns null. Destroy destroys every clone in both lists and empties them, but
 * leaves the container.
 */
using UnityEngine;
using System.Collections.Generic;
using PEDebug;


/// <summary>
/// GameObjectのプール
/// </summary>
public class GameObjectPool
{
    private const string GAME_OBJECT_NAME = "GameObjectPool";


    public delegate void ManipulateDelegate(GameObject go);
    /// <summary> 使用中リスト </summary>
    private List<GameObject> m_useList;
    /// <summary> 待機中リスト </summary>
    private List<GameObject> m_freeList;

    /// <summary>
    /// Root object found or created by name, so every pool's idle clones sit under the same root.
    /// </summary>
    private GameObject containerGO;

    //===================================================================
    /// <summary> コンストラクタ </summary>
    /// <param name="go"></param>
    /// <param name="count"></param>
    /// <param name="initializeProccess"></param>
    public GameObjectPool(GameObject go, int count, ManipulateDelegate initializeProccess = null)
    {
        m_useList = new List<GameObject>(count);
        m_freeList = new List<GameObject>(count);
        containerGO = createContainer();
        for (int i = 0; i < count; i++)
        {
            // Each clone is listed as free, deactivated and parented before the callback runs, so
            // the callback sees an inactive object.
            GameObject obj = GameObject.Instantiate(go);
            m_freeList.Add(obj);
            if (obj.activeSelf == true)
            {
                obj.SetActive(false);
            }
            obj.transform.SetParent(containerGO.transform);
            // 生成時に処理が必要であればここで処理を行う。
            if (initializeProccess != null)
            {
                initializeProccess(obj);
            }
        }
    }

    //===================================================================
    /// <summary> 使用中のプールの数 </summary>
    public int UseCount { get { return m_useList.Count; } }
    //===================================================================
    /// <summary> 待機中のプールの数 </summary>
    public int FreeCount { get { return m_freeList.Count; } }


    //===================================================================
    /// <summary> globjectpoolを破壊する </summary>
    public void Destroy()
    {
        for (int i = 0; i < m_useList.Count; i++)
        {
            GameObject.Destroy(this.m_useList[i]);
        }
        for (int i = 0; i < m_freeList.Count; i++)
        {
            GameObject.Destroy(this.m_freeList[i]);
        }
        this.m_useList.Clear();
        this.m_freeList.Clear();
    }


    //===================================================================
    /// <summary> 新しく生成する </summary>
    public GameObject NewObject()
    {
        if (m_freeList.Count > 0)
        {
            // Takes the first free clone and returns it still inactive and under the container.
            GameObject go = this.m_freeList[0];
            m_useList.Add(go);
            m_freeList.Remove(go);
            return go;
        }
        else
        {
            PEDebug.Logger.LogError("GameObjectが枯渇しています。");
            return null;
        }
    }


    //===================================================================
    /// <summary> 指定オブジェクトを削除する </summary>
    /// <param name="go"></param>
    public void DeleteObject(GameObject go)
    {
        // Asserts that the object came from this pool's use list. It is then deactivated and put
        // back under the container, ready for the next NewObject.
        Test.Assert(this.m_useList.Contains(go), "管轄外のGameObjectが渡された。");
        this.m_useList.Remove(go);
        if (go.activeSelf == true)
        {
            go.SetActive(false);
        }
        go.transform.SetParent(containerGO.transform);
        this.m_freeList.Add(go);
    }


    //===================================================================
    /// <summary> globjectpoolを全て削除する </summary>
    public void DeleteObjectAll()
    {
        // Always removes index 0, because DeleteObject shrinks the list on each pass.
        while (0 < m_useList.Count)
        {
            DeleteObject(m_useList[0]);
        }
    }


    private GameObject createContainer()
    {
        // The leading slash limits Find to a root-level object with this name.
        GameObject container = GameObject.Find("/" + GAME_OBJECT_NAME);
        if (container == null)
        {
            container = new GameObject(GAME_OBJECT_NAME);
        }

        return container;
    }

}
