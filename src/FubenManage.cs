/*
 * Drives the stage-detail panel. Fuben_Button clicks call Show to fill names, rewards and the
 * clear status of each difficulty. Ts_goto or Ts_goto1 check locks and records and slide the
 * confirm panel Tsobj to the middle, and Fb_chosse slides it back up and starts the stage when
 * confirmed. The chosen button is kept in fb, and its dis and exchange fields carry the chosen
 * difficulty and swap mode into Gk_goto. Clear status comes from gu.Gkcompler at index id-1, with
 * one flag per difficulty.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FubenManage : MonoBehaviour
{
    public Text Fuben_name;
    public Text Fuben_difficulty;
    public Text Fuben_base;
    public Text Fuben_features;
    public Text dis_1;
    public Text dis_2;
    public Text dis_3;
    public Text Ts_name;
    public Text Ts_base;

    public GameObject dis1_img;
    public GameObject dis2_img;

    public GameObject Tsobj;
    public List<string> disBase;
    public CanvasManager cm;
    Fuben_Button fb;
    Items iteminfo;
    public Guanka_UI gu;
    Forindexs.ForIndex fi;
    // Start is called before the first frame update
    private void Start()
    {
        // Tsobj starts at the upper position; Ts_goto slides it to the middle.
        Tsobj.transform.position = cm.UpTo_UI.position;
        fi = new Forindexs.ForIndex();
    }
    /// <summary>
    /// A new button un-highlights the old one and becomes selected. Null re-highlights the current
    /// one, or does nothing when none is selected.
    /// </summary>
    public void Show(Fuben_Button _fb)
    {
        if (fb!=null)
        {
            if (_fb!=null)
            {
                fb.Anim_state(false);
                fb = _fb;
            }
            else
            {
                fb.Anim_state(true);
            }
        }
        else
        {
            if (_fb != null)
            {
                fb = _fb;
            }
            else
            {
                return;
            }
        }
      
      
        Fuben_name.text = fb.Gkname;
        Fuben_base.text = fb.Gkbase;
        Fuben_features.text = fb.Gkfeatures;
        Fuben_difficulty.text = "";
        // Builds 奖励: followed by comma-separated red item names with counts from the matching
        // Gk_Reward entry; unknown ids give empty names.
        for (int j = 0; j < gu.Gk_Reward.Count; j++)
        {
            if (gu.Gk_Reward[j].id == fb.id)
            {
                for (int i = 0; i < gu.Gk_Reward[j].Gk_rewards.Count; i++)
                {
                    if (i > 0)
                    {
                        Fuben_difficulty.text += ",";
                    }
                    else
                    {
                        Fuben_difficulty.text += "奖励:";
                    }
                    Fuben_difficulty.text += "<color=red>" + SetId(gu.Gk_Reward[j].Gk_rewards[i].cardid) + "</color>" + "("+ gu.Gk_Reward[j].Gk_rewards[i].num + ")";
                }
                break;
            }
        }
        if (gu.Gkcompler[(fb.id)-1].compler[0])
        {
            dis_1.text = "已通关";
            dis_1.color = new Color(0 / 255f, 255 / 255f, 0 / 255f, 1);

        }
        else
        {
            dis_1.text = "未通关";
            dis_1.color = new Color(90 / 255f, 90 / 255f, 90 / 255f, 1);

        }
        if (gu.Gkcompler[(fb.id)-1].compler[1])
        {
            dis_2.text = "已通关";
            dis_2.color = new Color(0 / 255f, 255 / 255f, 0 / 255f, 1);
        }
        else
        {
            dis_2.text = "未通关";
            dis_2.color = new Color(90 / 255f, 90 / 255f, 90 / 255f, 1);
        }
        // dis1_img fades out once difficulty 0 is cleared and dis2_img once difficulty 1 is
        // cleared; otherwise each fades to opaque.
        if (gu.Gkcompler[(fb.id)-1].compler[0])
        { iTween.ColorTo(dis1_img, new Color(1, 1, 1, 0), 0.5f); }
        else
        {
            iTween.ColorTo(dis1_img, new Color(1, 1, 1, 1), 0.5f);
        }
        if (gu.Gkcompler[(fb.id )- 1].compler[2])
        {
            dis_3.text = "已通关";
            dis_3.color = new Color(0 / 255f, 255f / 255, 0 / 255f, 1);
        }
        else
        {
            dis_3.text = "未通关";
            dis_3.color = new Color(90 / 255f, 90 / 255f, 90 / 255f, 1);
        }
        if (gu.Gkcompler[(fb.id)-1].compler[1])
        {
            iTween.ColorTo(dis2_img, new Color(1, 1, 1, 0), 0.5f);
        }
        else
        {
            iTween.ColorTo(dis2_img, new Color(1, 1, 1, 1), 0.5f);
        }
    }
    public void Show_null()
    {
        fb = null;
        Fuben_difficulty.text = "";
        Fuben_name.text = "";
        Fuben_base.text = "";
        dis_1.text = "";
        dis_2.text = "";
        dis_3.text = "";
    }
    public void Ts_goto(int i)


    {
   
        // An empty deck makes it call rc.Combdeckchosse(0) before anything else.
        if (cm.rc.deck.Count == 0)
        {
            cm.rc.Combdeckchosse(0);
        }
        if (fb == null)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "请先选择一个副本";
            return;
        }


        fb.exchange = false;
        int nums = fb.id;

        // Turns the global id into a position within chapter gu.Fb by subtracting the child counts
        // of earlier chapter containers. Example: earlier chapters of 5 and 6, id 13 → 2 → lock
        // flag index 1.
        for (int k = 0; k < gu.Fb; k++)
        {
            nums -= gu.Gk_cos[k].transform.childCount;
        }
        if (gu.Gklock[gu.Fb].Gklock[nums-1])
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "关卡还未解锁";
            return;
        }
        string s = "普通";

        // Each harder difficulty needs the previous one cleared; i also indexes Gkdis_base and
        // disBase, so it stays within 0..2.
        switch (i)

        {
            case 0:
                
                s = "普通";
                break;
            case 1:
                if (gu.Gkcompler[(fb.id)-1].compler[0] == false)
                {
                    Xinxi_ui._instance.gameObject.SetActive(true);
                    Xinxi_ui._instance.text.text = "需要先通关普通难度";
                    return;
                }
                s = "地狱";
                break;
            case 2:
                if (gu.Gkcompler[(fb.id) - 1].compler[1] == false)
                {
                    Xinxi_ui._instance.gameObject.SetActive(true);
                    Xinxi_ui._instance.text.text = "需要先通关地狱难度";
                    return;
                }
                s = "噩梦";
                break;
        }
        Ts_name.text = fb.Gkname + "(" + s + ")";
        // Empty or null per-difficulty text falls back to the shared disBase entry.
        if (fb.Gkdis_base[i] == "" || fb.Gkdis_base[i] == null)
        {
            Ts_base.text = disBase[i];
        }
        else
        {
            Ts_base.text = fb.Gkdis_base[i];
        }
        fb.dis = i;
    
        cm.UIMove(Tsobj, cm.Middle_UI.position, 1.2f);
    }
    /// <summary>
    /// Swap mode needs the top difficulty cleared, a stored record for this stage and an id other
    /// than 24-26, and it always runs at difficulty 0.
    /// </summary>
    public void Ts_goto1()
    {
        if (fb == null)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "请先选择一个副本";
            return;
        }
        if (gu.Gkcompler[(fb.id)-1].compler[2] == false)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "需要先通关噩梦难度";
            return;
        }
        if (fi.Forindex_playXinxi(cm.rc.playXinxi, fb.id) == -1)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "暂未有通关该副本噩梦难度的记录，请再打一次";
            return;
        }
        if (fb.id == 24 || fb.id == 25 || fb.id == 26)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "该关卡无法进行灵魂对换";
            return;
        }
        fb.exchange = true;
        Ts_name.text = fb.Gkname + "(灵魂对换)" ;
        fb.dis = 0;

        cm.UIMove(Tsobj, cm.Middle_UI.position, 1.2f);

    }
    /// <summary>
    /// a true confirms and false cancels; both slide the panel back up, but only confirmation
    /// checks the deck and, for stage 25, a record for stage 23, then starts the stage.
    /// </summary>
    public void Fb_chosse(bool a)
    {
        if (cm.rc.deck.Count == 0&&a)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "该牌组里没有牌无法战斗，请选择另一套或者去牌库添加";
            return;
        }
        if (fb.id == 25&&a)
        {
            if (fi.Forindex_playXinxi(cm.rc.playXinxi, 23) == -1)
            {
                Xinxi_ui._instance.gameObject.SetActive(true);
                Xinxi_ui._instance.text.text = "暂未有通关魔王噩梦难度的记录，请再打一次";
                return;
            }
        }
        cm.UIMove(Tsobj, cm.UpTo_UI.position);
        if (a)
        {
            fb.Gk_goto();
        }
    }
    /// <summary>
    /// Returns the item's name, or an empty string when the id is unknown.
    /// </summary>
    public string SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return "";
        }
        return iteminfo.itemname;
    }
}
