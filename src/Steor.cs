/*
 * Runs a shop. It builds a weighted table of sellable items, fills dd slots with pooled card
 * objects from rc.Lom, rolls an item id for each empty slot and shows its price. Cards go back to
 * the pool when the shop is cleared. goods_id keeps slot ids between refreshes: 0 means not yet
 * rolled, and -1 shows card 1 at price "0". A paid refresh (b false) costs 20 money and rerolls
 * every slot. An unpaid one only refills an empty shop and keeps the stored ids. The price cap
 * comes from pl, indexed by player level clamped to 1..10.
 */
using BATTLE;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Steor : MonoBehaviour
{
    public GameObject item;
    public Transform cos;
    public RotateCard rc;
    public List<int> aa;
    public Player player;

    public Text MoneyTxt;

    public Text[] goodsmoney_txt=new Text[6];

    public int[] goods_id = new int[6];

    Items iteminfo;

    public List<ProbabilityType> probabilityList = new List<ProbabilityType>();

    public int dd;
    float Btntime = 0;
    //商店售价初始
    public int[] pl = { 100, 100, 150, 300, 300, 300, 500, 1000, 1000, 1000 };

    void Update()
    {
        MoneyTxt.text=player.money.ToString();   
    }
    //创建概率
    public void probabilityList_Creat()
    {
        // Each qualifying item gets a range of width target*num. For example, weights 3 and 5 give
        // (0,3] and (3,8], which SetId samples with a roll in 1..8.
        int num = 0;
        for(int i = 1; i <= 1000; i++)
        {
            // Ids missing from IteminfoDict or with unparsable prices throw, and the empty catch
            // skips them.
            try
            {
                // Price cap: Lv 0 or 1 maps to pl[0] = 100, and Lv 4 maps to pl[3] = 300.
                if (ItemInfo._instance.IteminfoDict[i].target != 0&&ItemInfo._instance.IteminfoDict[i].num>0 && int.Parse( SetMoney(ItemInfo._instance.IteminfoDict[i].id))<=pl[Mathf.Clamp(player.Lv,1, 10)-1])
                {
                    probabilityList.Add(new ProbabilityType { id = i, scope_min = num, scope_max = num + ItemInfo._instance.IteminfoDict[i].target * ItemInfo._instance.IteminfoDict[i].num });
                    num += ItemInfo._instance.IteminfoDict[i].target * ItemInfo._instance.IteminfoDict[i].num;
                }
            }
            catch { }
        }
        if (probabilityList.Count == 0)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "商品已出售完";
        }
    }
    //刷新商店
    public void StoreUpdate(bool b)
    {
        // An unpaid refresh leaves an already filled shop untouched.
        if (b&&cos.transform.childCount!=0)
        {
            return;
        }
        if (rc.player.money < 20&&!b)
        {
            ItemInfo._instance.Xinxi_ui .SetActive(true);
            ItemInfo._instance.Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "金币不足！";
            return;
        }
        if (!b)
        {
			rc.player.money -= 20;
		}
        // Returns the current cards to the pool. A paid refresh also zeroes goods_id so that every
        // slot rerolls.
        DestroyCard(b);

        cos.GetComponent<GridLayoutGroup>().enabled = true;

		// The weighted table is built once, on first need, and reused after that.
		if (probabilityList == null || probabilityList.Count == 0)
        {
            probabilityList_Creat();
        }
        if (probabilityList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < dd; i++)
        {
            // Each slot takes a pooled card for index i, disables its Mycard component and marks
            // it as a shop card.
            GameObject go = rc.Lom.steorPop(i);
            go.GetComponent<Mycard>().enabled = false;
            go.transform.SetParent(cos, false);
            CardShow cs = go.GetComponent<CardShow>();
            cs.store = true;
            cs.rc = rc;
            if (goods_id[i] == 0)
            {
                // Integer Random.Range excludes its upper bound, so candidates are 1..999. SetId
                // turns a valid candidate into a weighted draw from the table.
                int id = UnityEngine.Random.Range(1, 1000);
                id = SetId(id);
                // Rerolls while the result is 0 (not a shop item or no range hit), -1 (no such
                // item) or priced above the level cap.
                while (id == 0 || id == -1 || (id > 0 && int.Parse(SetMoney(id)) > pl[Mathf.Clamp(player.Lv, 1, 10) - 1]))
                {
                    id = UnityEngine.Random.Range(1, 1000);
                    id = SetId(id);
                }
                cs.cardid = id;
                goods_id[i] = id;
            }
            else if (goods_id[i] == -1)
            {
                // A -1 slot shows card 1, and its price text becomes "0" through SetMoney(-1).
                cs.cardid = 1;
            }
            else
            {
                cs.cardid = goods_id[i];
            }
            cs.Show(cs.cardid);
            cs.cardIndex = i;
            goodsmoney_txt[i].text = SetMoney(goods_id[i]);
            
        }
        ItemInfo._instance.SaveGame();
        // If slot 0 still has no id after a paid refresh, the 20 money is returned and a refresh
        // is scheduled one second later.
        if (goods_id[0] == 0 && !b)
        {
            player.money += 20;
            Invoke("StoreUpdate", 1f);
        }
        if (b)
        {
            // Half a second after an unpaid refill, Zhengli tidies the slots.
            Invoke("Zhengli", 0.5f);
        }
        SoundManager._instance.Play("按键1", transform.position, "2D");
	}
    public void Zhengli()
    {
        // Returns the cards of -1 slots to the pool and disables the grid layout, so the remaining
        // cards stay where the grid placed them.
        for (int i = 0; i < cos.transform.childCount; i++)
        {
            if (goods_id[i] == -1)
            {
                rc.Lom.steorPush(cos.transform.GetChild(i).gameObject, cos.transform.GetChild(i).GetComponent<CardShow>().cardIndex);
            }
			cos.GetComponent<GridLayoutGroup>().enabled = false;
		}
    }
    //摧毁卡牌
    public void DestroyCard(bool clear)
    {
        for (int i =0; i < cos.transform.childCount; i++)
        {
            // Each card goes back to the pool under the cardIndex stored on it.
            rc.Lom.steorPush(cos.transform.GetChild(i).gameObject,cos.transform.GetChild(i).GetComponent<CardShow>().cardIndex);
        }
        // With clear set, goods_id is kept so the same goods reappear on the next fill.
        if (!clear)
        {
            for (int i = 0; i < goods_id.Length; i++)
            {
                goods_id[i] = 0;
            }
        }
    }
    //设置ID
    public int SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return -1;
        }

        // Items with price 0, no stock or zero weight yield 0. For any other item, the passed id
        // is only checked; the result is a weighted draw from the table.
        if (int.Parse(iteminfo.itemmoney) == 0 || iteminfo.num<=0|| iteminfo.target==0)
        {
            return 0;
        }
            // The roll rn lies in 1..total and matches the range with min < rn <= max. For
            // example, rn 4 against (0,3],(3,8] returns the second item. This needs a non-empty
            // table, which StoreUpdate ensures before calling.
            int rn = UnityEngine.Random.Range(1, probabilityList[probabilityList.Count - 1].scope_max + 1);
        for (int i = 0; i < probabilityList.Count; i++)
        {
            if (rn > probabilityList[i].scope_min && rn <= probabilityList[i].scope_max)
            {
                return probabilityList[i].id;
            }
        }
        return 0;
    }
    //设置金额
    public string SetMoney(int id)
    {
        // -1 is priced "0"; any other id returns the item's itemmoney string as stored.
        if (id==-1)
        {
            return "0";
        }
        iteminfo = ItemInfo._instance.GetItemInfoById(id);        
        return iteminfo.itemmoney;
    }

}
