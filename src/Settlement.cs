/*
 * Fills the end-of-battle result panel. It shows experience, money, the result text and any
 * level-up. On a win, it rolls each reward of the stage whose id matches fb.id, decrements that
 * reward's remaining count and adds the won card to the library in RotateCard. Reward lines after
 * the first are cloned from Reward_txt into cos, and clones from an earlier Show are destroyed
 * first. SetId turns a card id into its display name. The random roll uses the ForIndex created in
 * Awake, so Show depends on Awake having run.
 */
using Forindexs;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Settlement : MonoBehaviour
{

    public Animator anim;

    public Text Victory_txt;
    public Text Ex_txt;
    public Text Money_txt;
    public Text Lv_txt;

    public Text Reward_txt;//计算要复制的对象
    public Transform cos;

    public RotateCard rc;

    public Guanka_UI gu;

    Items iteminfo;

    Forindexs.ForIndex fi;
    private void Awake()
    {
        fi=new ForIndex();
    }

    //展示
    public void Show(float ex,float money,Fuben_Button fb,string victory="胜利",int lv=0)
    {
        if(victory=="胜利"){
          SoundManager._instance.Play(victory, new Vector3(0, 0, 0), "2D");
        }
        Ex_txt.text = ex.ToString();
        Money_txt.text = money.ToString();
        Victory_txt.text =victory;
        //摧毁物体
        for (int i = 1; i < Reward_txt.transform.parent.childCount;i++)
        {
            Destroy(Reward_txt.transform.parent.GetChild(i).gameObject);
        }
        Reward_txt.text = "";
        Lv_txt.text = "";

        if (victory == "胜利")
        {
            for (int i = 0; i < gu.Gk_Reward.Count; i++)
            {
                //对比ID
                if (gu.Gk_Reward[i].id == fb.id)
                {
                    for (int j = 0; j < gu.Gk_Reward[i].Gk_rewards.Count; j++)
                    {
                        // A reward is rolled only while its num is above 0. The chance passed in
                        // is scaled by dis+1; for example, probability 0.2 with dis 1 is passed as
                        // 0.4.
                        if (gu.Gk_Reward[i].Gk_rewards[j].num > 0 && fi.Chance(gu.Gk_Reward[i].Gk_rewards[j].probability*(fb.dis+1)))
                        {
                            // Takes the first reward entry with the same cardid, decrements its
                            // count and stores the result back at index j.
                            var gk = gu.Gk_Reward[i].Gk_rewards.Where(c => c.cardid == gu.Gk_Reward[i].Gk_rewards[j].cardid).FirstOrDefault();
                            gk.num--;
                            gu.Gk_Reward[i].Gk_rewards[j] = gk;
                            bool bol = true;
                            var gk1 = rc.librarys.Where(c => c.cardid == 1).FirstOrDefault();
                            // Reward 0 reuses the template text, and any later winning reward gets
                            // a clone under cos. If reward 0 loses its roll, the template stays
                            // empty and wins still appear as clones.
                            if (j == 0)
                            {
                                Reward_txt.text = "获得一张<color=red>" + SetId(gu.Gk_Reward[i].Gk_rewards[j].cardid) + "</color>卡牌！";
                            }
                            else
                            {
                                var t= Instantiate(Reward_txt);
                                t.transform.SetParent(cos, false);
                                t.text = "获得一张<color=red>" + SetId(gu.Gk_Reward[i].Gk_rewards[j].cardid) + "</color>卡牌！";
                            }
                            // Looks for the won card in the library. If it is found, gk1 becomes
                            // that entry and bol is cleared so no new entry is added.
                            for (int k = 0; k <rc.librarys.Count; k++)
                            {
                                if(rc.librarys[k].cardid== gu.Gk_Reward[i].Gk_rewards[j].cardid)
                                {
                                   gk1 = rc.librarys.Where(c => c.cardid == gu.Gk_Reward[i].Gk_rewards[j].cardid).FirstOrDefault();
                                   bol = false;
                                    break;
                                }
                            }
                            if (bol)
                            {
                                // A card not yet owned enters the library with num and ducknum
                                // both set to 1.
                                rc.librarys.Add(new RotateCard.libraryes { cardid = gu.Gk_Reward[i].Gk_rewards[j].cardid, num = 1 ,ducknum=1});
                            }
                            else
                            {
                                // Bumps both counts, then writes the updated entry over the first
                                // library slot with the same cardid.
                                gk1.num++;
                                gk1.ducknum++;
                                for(int m = 0; m < rc.librarys.Count; m++)
                                {
                                    if(rc.librarys[m].cardid== gk1.cardid)
                                    {
                                        rc.librarys[m] = gk1;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Only the first reward group whose id matches fb.id is processed.
                    break;
                }
            }
        }
        // The default lv of 0 leaves the level text empty.
        if (lv > 0)
        {
            Lv_txt.text = "等级提升至<color=yellow>Lv" + lv + "</color>";
        }

    }
    //设置卡牌
    public string SetId(int id)
    {
       
        // Returns the item's itemname, or an empty string when no item has this id.
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return "";
        }
        return iteminfo.itemname;
    }
}
