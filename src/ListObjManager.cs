/*
 * Keeps pools of inactive GameObjects so cards, texts, effects and item slots are reused instead
 * of recreated. Each Push ignores objects already inactive, then deactivates and stores the object
 * if its pool is under the limit and destroys it otherwise. Each Pop reactivates and removes a
 * stored object, or instantiates the matching prefab when none is stored. Most pools are lists
 * taken from the front; the six-slot steorlist is addressed by index, and effects are found by
 * prefab name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 对象池管理类
/// </summary>
public class ListObjManager : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static ListObjManager _instance;

    public GameObject GoPrefab;
    public GameObject Numtxt;
    public GameObject StatePrefab;
    public List<GameObject> list_play = new List<GameObject>();

    public List<GameObject> list_enemy = new List<GameObject>();
    public List<GameObject> decklist = new List<GameObject>();
    public List<GameObject> liblist = new List<GameObject>();
    public GameObject[] steorlist = new GameObject[6];
    public List<GameObject> numtxtlist = new List<GameObject>();
    public List<GameObject> effectlist = new List<GameObject>();
    public List<GameObject> Statelist = new List<GameObject>();
    //池子最大数量
    public int maxCount = 100;
    private void Awake()
    {
        _instance = this;
        // Overwrites any limit set in the Inspector, so the list pools cap at 100.
        maxCount = 100;
    }
    #region 卡与怪卡 对象池
    /// <summary>
    /// 往玩家或敌方卡组中放进去一个对象
    /// </summary>
    /// <param name="go"></param> 当前要放进去的卡
    public void Push(GameObject go, bool play = true)
    {
        // Skipping inactive objects keeps an object pushed twice from being stored twice.
        if (go.activeSelf == false) return;
        List<GameObject> list = new List<GameObject>();
        if (play)//判断是玩家还是敌方
            list = list_play;
        else
            list = list_enemy;
        // The limit is counted per list: with 100 already pooled, a further card is destroyed.
        if (list.Count < maxCount)
        {
            go.SetActive(false);
            list.Add(go);
        }
        else
            Destroy(go);
    }
    /// <summary>
    /// Pops from the front, so the longest-pooled object is reused first.
    /// </summary>
    public GameObject Pop(bool play)
    {
        List<GameObject> list = new List<GameObject>();
        if (play)//判断是玩家还是敌方
            list = list_play;
        else
            list = list_enemy;
        if (list.Count > 0)
        {
            //获取对象
            GameObject go = list[0];
            go.SetActive(true);//将对象激活
            list.RemoveAt(0);//将它从容器中移除
            return go;
        }

        // Player and enemy pops both fall back to GoPrefab.
        return Instantiate(GoPrefab);
    }




    #endregion
    #region 卡询问表 对象池
    public void StatePush(GameObject go)
    {
        if (go.activeSelf == false) return;
        if (Statelist.Count < maxCount)
        {
            go.SetActive(false);
            Statelist.Add(go);
        }
        else
            Destroy(go);
    }
    public GameObject StatePop()
    {
        if (Statelist.Count > 0)
        {
            GameObject go = Statelist[0];
            go.SetActive(true);//将对象激活
            // As the last sibling, the panel draws above the other children of its parent.
            go.transform.SetAsLastSibling();//将该UI设置到最后面去
            Statelist.RemoveAt(0);//将它从容器中移除
            return go;
        }

        return Instantiate(StatePrefab);
    }
    #endregion

    #region 文字


    public void numtxtPush(GameObject go)
    {
        if (go.activeSelf == false) return;
        if (numtxtlist.Count < maxCount)
        {
            go.SetActive(false);
            numtxtlist.Add(go);
        }
        else
            Destroy(go);
    }
    public GameObject numtxtPop()
    {
        if (numtxtlist.Count > 0)
        {
            GameObject go = numtxtlist[0];
            go.SetActive(true);//将对象激活
            numtxtlist.RemoveAt(0);//将它从容器中移除
            return go;
        }

        return Instantiate(Numtxt);
    }

    #endregion
    #region 攻击特效、死亡特效


    public void effectPush(GameObject go)
    {
        if (go.activeSelf == false) return;
        // Effects use a fixed cap of 30 rather than maxCount.
        if (effectlist.Count < 30)
        {
            go.SetActive(false);
            effectlist.Add(go);
        }
        else
            Destroy(go);
    }
    public GameObject effectPop(GameObject Effect, Vector2 v2)
    {
        // Instantiate names copies after the prefab plus "(Clone)", so only effects created from
        // this same prefab match. The first match is reused and moved to v2.
        GameObject go = effectlist.Find(e => e.name == Effect.name + "(Clone)");
        if (go != null)
        {
            go.SetActive(true);//将对象激活
            effectlist.Remove(go);//将它从容器中移除
            go.transform.position = v2;
            return go;
        }

        return Instantiate(Effect, v2, Quaternion.identity);
    }
    #endregion
    #region 道具栏
    /// <summary>
    /// Stores the object in slot index, 0 to 5, replacing any reference already held there.
    /// </summary>
    public void steorPush(GameObject go, int index)
    {
        if (go.activeSelf == false) return;
        if (steorlist.Length <= 6)
        {
            go.SetActive(false);
            steorlist[index] = go;
        }
        else
            Destroy(go);
    }
    public GameObject steorPop(int index)
    {
        // An empty slot yields a new GoPrefab instance rather than null.
        if (steorlist[index] != null)
        {
            GameObject go = steorlist[index];
            go.SetActive(true);//将对象激活
            steorlist[index] = null;//将它从容器中移除
            return go;
        }
        else
        {
            return Instantiate(GoPrefab);
        }

    }
    #endregion
    #region 卡片  卡组

    public void LibPush(GameObject go, bool lib = false)
    {
        if (go.activeSelf == false) return;
        List<GameObject> list = new List<GameObject>();
        if (lib)//判断是卡片还是卡组
            list = liblist;
        else
            list = decklist;
        if (list.Count < maxCount)
        {
            go.SetActive(false);
            list.Add(go);
        }
        else
            Destroy(go);
    }
    public GameObject LibPop(bool lib)
    {
        List<GameObject> list = new List<GameObject>();
        if (lib)//判断是卡片还是卡组
            list = liblist;
        else
            list = decklist;
        if (list.Count > 0)
        {
            //获取对象
            GameObject go = list[0];
            go.SetActive(true);//将对象激活
            go.transform.SetAsLastSibling();//将该UI设置到最后面去
            list.RemoveAt(0);//将它从容器中移除
            return go;
        }

        return Instantiate(GoPrefab);
    }
    #endregion

    //清空 
    public void Clear()
    {
        // Only forgets the pooled player objects; they stay in the scene, inactive, and the other
        // pools are untouched.
        list_play.Clear();
    }
}
