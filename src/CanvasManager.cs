/*
 * Slides the start-screen, menu and combat panels in and out with iTween, and shows or hides them.
 * Awake parks the panels at their hidden anchors and fetches GameManager, Player and RotateCard
 * from the same object. Star then brings in the start screen. The Usual methods swap one panel
 * with the central menu, and Gk_goto and Gk_outto switch between the dungeon menu and combat.
 * Gk_outcard returns a finished fight's cards and states to their pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本脚本负责管理UI中的选择器。对UI进行速移。
/// </summary>
public class CanvasManager : MonoBehaviour
{
    public GameObject UpdateLog;
    public GameObject StartUp_UI;//开始界面首选UI
    public GameObject StartMiddle_UI;//中间UI
    public GameObject StartMiddle_img;//中间图片
    public GameObject StartDown_UI;//开始界面底部UI
    public GameObject UsualUp_UI;//非战斗界面顶部UI
    public GameObject UsualMiddle_UI;//非战斗界面中间UI
    public GameObject UsualLeft_UI;//非战斗界面左侧中间菜单
    public GameObject UsualRight_UI;//非战斗界面右侧中间菜单
    public GameObject UsualDown_UI;//非战斗界面底部控件
    public GameObject CombatDown_UI;//战斗界面底部菜单
    public GameObject CombatUp_UI;//战斗中顶部UI
    public GameObject CombatMiddle_UI;//战斗界面中间UI图片
    public GameObject CombatMiddle1_UI;//战斗额外图片
    public GameObject Huihejieshu_UI;//回合结束按钮图片
    public GameObject cardDuck_UI;//卡牌牌堆UI
    public GameObject Enemy_UI;//敌方UI
    public GameObject Xinxi_UI;//玩家信息UI
    public GameObject beijing_UI;
    public GameObject Start_middle;
    public GameObject Fuben_liebiao;
    public GameObject Fuben_lan;
    /// <summary>
    /// Panels sent to UpTo_UI or DownTo_UI are the ones later deactivated, while UpTo1_UI and
    /// DownTo1_UI are where Star and Gk_outto bring them into view.
    /// </summary>
    public Transform UpTo_UI;
    public Transform DownTo_UI;
    public Transform UpTo1_UI;
    public Transform DownTo1_UI;
    public Transform UpTo2_UI;
    public Transform LeftTo_UI;//左侧中间菜单出发位置
    public Transform RightTo_UI;//右侧中间菜单出发位置
    public Transform Middle_UI;//中间位置

    public Transform card_pos;//抽牌出发位置
    public Transform card1_pos;//抽牌出发位置
    public Transform card2_pos;//抽牌出发位置
    public Transform cardShow_pos;//弃牌出发位置
    public GameObject Lishikazu;
    public GameObject historyCard;
    public GameObject DeckShow;
    public Transform Deckshowcos;
    public GameObject Bggushi;
    public FubenManage fm;
    public Player py;
    public GameManager gm;
    public RotateCard rc;
    // Use this for initialization
    void Awake()
    {
        //初始化几个左右移动的界面
        StartUp_UI.transform.position = UpTo_UI.position;
        // Only the start and combat bars, the top menu and the central menu get parked here; the
        // side and bottom menus keep their scene positions until first moved.
        StartDown_UI.transform.position = DownTo_UI.position;

        UsualUp_UI.transform.position = UpTo_UI.position;

        CombatDown_UI.transform.position = DownTo_UI.position;
        CombatUp_UI.transform.position = UpTo_UI.position;

        UsualMiddle_UI.transform.position = LeftTo_UI.position;

        // These lookups replace whatever was assigned in the inspector, so GameManager, Player and
        // RotateCard must sit on this same GameObject.
        gm = GetComponent<GameManager>();
        py = GetComponent<Player>();
        rc = GetComponent<RotateCard>();
    }
    void Start()
    {
        Star();
    }

    /// <summary>
    /// 加载时执行的函数。是开始界面首首选的UI
    /// </summary>
    public void Star()
    {

        UIMove(StartUp_UI, UpTo1_UI.position, 2f);
        UIMove(StartDown_UI, DownTo1_UI.position, 2f);


        StartUp_UI.SetActive(true);
        StartDown_UI.SetActive(true);

        UsualMiddle_UI.SetActive(false);


        py.id = 0;

        // StartMiddle_img fades to opaque black over 1 second, and StartMiddle_UI is hidden by the
        // delayed call one second later.
        iTween.ColorTo(StartMiddle_img, new Color(0, 0, 0, 1f), 1f);

        UpdateLog.SetActive(true);
        // Invoke finds the method by its name string, so renaming StartUI_false silently stops
        // this call.
        Invoke("StartUI_false", 1f);
    }


    /// <summary>
    /// 显示中间的开始presee。
    /// </summary>
    public void StartUI_true()
    {
        StartMiddle_UI.SetActive(true);
    }



    /// <summary>
    /// 关闭中间的开始presee。
    /// </summary>
    public void StartUI_false()
    {
        StartMiddle_UI.SetActive(false);
    }

    /// <summary>
    /// 当选择中间的开始按键时的函数。
    /// </summary>
    public void ButtonUp(int i)
    {

        // Choice 0 shows the start panel and Bggushi and fades the image to clear over 2 seconds;
        // any other value slides the central menu in, fades to black and hides the start panel
        // after 1 second.
        if (i == 0)
        {
            StartMiddle_UI.SetActive(true);
            iTween.ColorTo(StartMiddle_img, new Color(0, 0, 0, 0f), 2f);
            Bggushi.SetActive(true);
        }
        else
        {
            UIMove(UsualMiddle_UI, Middle_UI.position);
            UsualMiddle_UI.SetActive(true);
            iTween.ColorTo(StartMiddle_img, new Color(0, 0, 0, 1f), 1f);
            Invoke("StartUI_false", 1f);

        }



        UpdateLog.SetActive(false);

        UIMove(StartUp_UI, UpTo_UI.position, 10f);
        UIMove(StartDown_UI, DownTo_UI.position, 10f);

        StartCoroutine(ObjSetActive(StartUp_UI, StartDown_UI));

    }



    /// <summary>
    /// True moves the left menu to the centre and the central menu to the right anchor, then hides
    /// the central one after 0.5 seconds; false reverses both moves and hides the left menu.
    /// </summary>
    public void UsualLeft(bool a)
    {
        if (a)
        {
            UIMove(UsualLeft_UI, Middle_UI.position);
            UIMove(UsualMiddle_UI, RightTo_UI.position);

            UsualLeft_UI.SetActive(true);

            StartCoroutine(ObjSetActive(UsualMiddle_UI));
        }
        else
        {
            UIMove(UsualLeft_UI, LeftTo_UI.position);
            UIMove(UsualMiddle_UI, Middle_UI.position);

            UsualMiddle_UI.SetActive(true);

            StartCoroutine(ObjSetActive(UsualLeft_UI));
        }


    }

    /// <summary>
    /// Mirror of UsualLeft: the right menu enters the centre while the central menu leaves to the
    /// left anchor.
    /// </summary>
    public void UsualRight(bool a)
    {
        if (a)
        {
            UIMove(UsualRight_UI, Middle_UI.position);
            UIMove(UsualMiddle_UI, LeftTo_UI.position);

            UsualRight_UI.SetActive(true);

            StartCoroutine(ObjSetActive(UsualMiddle_UI));
        }
        else
        {
            UIMove(UsualRight_UI, RightTo_UI.position);
            UIMove(UsualMiddle_UI, Middle_UI.position);

            UsualMiddle_UI.SetActive(true);

            StartCoroutine(ObjSetActive(UsualRight_UI));
        }


    }

    /// <summary>
    /// Same swap with the bottom menu, which pushes the central menu up to UpTo_UI; opening also
    /// calls fm.Show with null.
    /// </summary>
    public void UsualDown(bool a)
    {
        if (a)
        {

            UIMove(UsualDown_UI, Middle_UI.position);
            UIMove(UsualMiddle_UI, UpTo_UI.position);
            UsualDown_UI.SetActive(true);

            StartCoroutine(ObjSetActive(UsualMiddle_UI));

            fm.Show(null);
        }
        else
        {
            UIMove(UsualDown_UI, DownTo_UI.position);
            UIMove(UsualMiddle_UI, Middle_UI.position);

            UsualMiddle_UI.SetActive(true);

            StartCoroutine(ObjSetActive(UsualDown_UI));
        }
    }

    public void UsualUp(bool a)
    {
        if (a)
        {
            UIMove(UsualUp_UI, Middle_UI.position);
            UIMove(UsualMiddle_UI, DownTo_UI.position);

            UsualUp_UI.SetActive(true);

            StartCoroutine(ObjSetActive(UsualMiddle_UI));
        }
        else
        {
            UIMove(UsualUp_UI, UpTo_UI.position);
            UIMove(UsualMiddle_UI, Middle_UI.position);

            UsualMiddle_UI.SetActive(true);

            StartCoroutine(ObjSetActive(UsualUp_UI));
        }
    }

    /// <summary>
    /// 历史弃牌栈
    /// </summary>
    public void HistorycardShow(int index)
    {

        // Index 1 toggles the history panel and 0 the deck panel. A panel closes only when it and
        // the Lishikazu backdrop are both active; otherwise it opens and the other panel closes.
        if (index == 1)//历史栈
        {

            if (historyCard.activeSelf && Lishikazu.activeSelf)
            {
                historyCard.SetActive(false);
                Lishikazu.SetActive(false);


            }
            else
            {
                historyCard.SetActive(true);
                DeckShow.SetActive(false);
            }

        }
        else if (index == 0)
        {

            if (DeckShow.activeSelf && Lishikazu.activeSelf)//牌栈
            {
                DeckShow.SetActive(false);
                Lishikazu.SetActive(false);

                for (int i = 0; i < Deckshowcos.childCount; i++)
                {
                    // Cards shown in the deck panel go back to the library pool when the panel
                    // closes.
                    ListObjManager._instance.LibPush(Deckshowcos.GetChild(i).gameObject);
                }

            }
            else
            {
                DeckShow.SetActive(true);
                historyCard.SetActive(false);
                // cindex is reset to 0 before CombatDeck fills the panel.
                rc.cindex = 0;
                rc.CombatDeck();
            }

        }

        // Index -1 empties the deck panel and hides the backdrop without changing which panel is
        // active. For other indexes the backdrop follows the panels, so with history open, passing
        // 0 opens the deck and keeps the backdrop.
        if (index == -1)
        {
            for (int i = 0; i < Deckshowcos.childCount; i++)
            {
                ListObjManager._instance.LibPush(Deckshowcos.GetChild(i).gameObject);
            }
            Lishikazu.SetActive(false);
        }
        else
        {
            // The shared backdrop stays shown while either panel is open.
            Lishikazu.SetActive(historyCard.activeSelf || DeckShow.activeSelf);
        }
    }


    /// <summary>
    /// Like UsualDown, but the central menu is left in place.
    /// </summary>
    public void FubenShow(bool i)
    {
        if (i)
        {
            UIMove(UsualDown_UI, Middle_UI.position);
            UsualDown_UI.SetActive(true);

        }
        else
        {
            UIMove(UsualDown_UI, DownTo_UI.position);

            StartCoroutine(ObjSetActive(UsualDown_UI));
        }
    }

    /// <summary>
    /// Shows the combat images and end-turn button, slides the top menu away and closes the dungeon
    /// panel before gm.GameAwake starts the fight with the chosen button.
    /// </summary>
    public void Gk_goto(Fuben_Button fb)
    {


        CombatMiddle_UI.SetActive(true);
        CombatMiddle1_UI.SetActive(true);
        Huihejieshu_UI.SetActive(true);

        UIMove(UsualUp_UI, UpTo_UI.position);

        ButtonSoundPlay("进入战斗");
        FubenShow(false);
        gm.GameAwake(fb);
    }

    /// <summary>
    /// Reverses Gk_goto. The combat images hide, the top menu returns to UpTo1_UI, both combat bars
    /// and the settlement panel slide out and are deactivated, and the dungeon panel opens again.
    /// </summary>
    public void Gk_outto()
    {

        CombatMiddle_UI.SetActive(false);
        CombatMiddle1_UI.SetActive(false);
        Huihejieshu_UI.SetActive(false);

        UIMove(UsualUp_UI, UpTo1_UI.position);

        UIMove(CombatDown_UI, DownTo_UI.position);
        UIMove(CombatUp_UI, UpTo_UI.position);


        UIMove(gm.Settlementobj, RightTo_UI.position);

        StartCoroutine(ObjSetActive(CombatDown_UI, CombatUp_UI, gm.Settlementobj));

        FubenShow(true);

    }
    public void Gk_outcard()
    {
       // Children 0 to 2 of rc.root are kept; with 7 children, indices 6 down to 3 are pushed back
       // to the pool.
       for(int i=rc.root.childCount-1;i>2;i--)//弃牌
        {

            rc.Lom.Push(rc.root.GetChild(i).gameObject);
        }
        for(int i=rc.item.Count-1;i>=0;i--)
        {
            rc.item.RemoveAt(i);
        }


        // Every state on both sides is set to 0 through Num. This reads GameManager.Enemycs, so
        // the enemy must still be set when it runs.
        for(int i=py.Stateprefabe_obj.Count-1;i>=0;i--)//状态
        {
            py.Stateprefabe_obj[i].GetComponent<Player_State>().Num(0);
        }
        for (int i = GameManager.Enemycs.Stateprefabe_obj.Count - 1; i >= 0; i--)
        {
            GameManager.Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().Num(0);
        }

        for(int i=rc.enemycard.childCount-1;i>=0;i--)//清除掉未使用的敌方牌
        {
            rc.Lom.Push(rc.enemycard.GetChild(i).gameObject,false);
        }
        for(int i=rc.item_enemy.Count-1;i>=0;i--)
        {
            rc.item_enemy.RemoveAt(i);
        }

        //清空历史弃牌栈
        for(int i=gm.historycard.childCount-1;i>=0;i--)
        {
            ListObjManager._instance.LibPush(gm.historycard.GetChild(i).gameObject,false);
        }
        gm.historycardList.Clear();

        // Enemycs is cleared only after the loops that read it; until it is set again, anything
        // reading it gets null.
        Destroy(gm.Enemy);
        GameManager.Enemycs = null;
        rc.mycardnum();
    }

    /// <summary>
    /// 按键声
    /// </summary>
    public void ButtonSoundPlay(string SoundName)
    {
        SoundManager._instance.Play(SoundName, transform.position,"2D");
    }

    /// <summary>
    /// Only the first value in time is used as the duration; with none, the move takes 1.5 seconds.
    /// </summary>
    public void UIMove(GameObject obj, Vector3 v3, params float[] time)
    {
        if (time.Length == 0)
        {
            iTween.MoveTo(obj, v3, 1.5f);
        }
        else
        {
            iTween.MoveTo(obj, v3, time[0]);
        }

    }
    public void UIMoveI(GameObject obj, Hashtable hs)
    {
        iTween.MoveTo(obj, hs);

    }
    public void cardDuck()
    {
        if (cardDuck_UI.activeInHierarchy)
        {
            cardDuck_UI.SetActive(false);
        }
        else
        {
            cardDuck_UI.SetActive(true);
        }
    }


    /// <summary>
    /// Waits half a second, then deactivates every passed object whether or not its move has ended,
    /// so a 10-second slide is cut off at 0.5 seconds.
    /// </summary>
    IEnumerator ObjSetActive(params GameObject[] obj)
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(false);
        }

    }




}
