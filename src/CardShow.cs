/*
 * Displays one card and handles its clicks. With choose set, a click hides the preview; a card
 * without choose_state opens the preview; a choose_state card is added to a deck. Show looks the
 * id up in ItemInfo for the texts and in rc.cardimg for the art. Picks and deletions change the
 * ducknum counts in rc.librarys and the deck lists, and in pick mode a coroutine refreshes the
 * count label. The store and delete paths set rc.cs and rc.Selectbox_state so a confirm box can
 * act on this card.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System;

public class CardShow : MonoBehaviour
{
    public int cardid;
    public int cardIndex;
    public Text cardname;
    public Text cardbase;
    public Text cardtype_txt;
    public Text num_text;
    public Text magic_txt;
    public Image img;
    public GameObject Cardnum_img;
    public GameObject chooseimg;
    public GameObject magic_img;
    public bool choose;
    public bool choose_state;
    public int cardtype;
    public int num;
    public float damage;
    public float money;
    public float magic;
    public int remove;
    public bool store;
    public GameObject Card_show;
    Items iteminfo;
    public RotateCard rc;

    Forindexs.ForIndex fi;
    private void Awake()
    {
        fi = new Forindexs.ForIndex();
    }
    // Use this for initialization
    void Start()
    {
        // Card_show is taken from rc here, so rc must be assigned before Start.
        Card_show = rc.Card_Show;
        Show(cardid);

        if (!store && choose_state) {
            Cardnum_img.SetActive(true);
            CardNumUpdate();
        }
        
        if(choose_state)
        StartCoroutine("NumUpdate");
        
    }
    private void OnEnable()
    {
        // Clears the material of every active Image in this card, and of every Text except one
        // named Base_txt.
        foreach (Transform item in GetComponentsInChildren<Transform>())
        {

            if (item.GetComponent<Image>())
            {
                item.GetComponent<Image>().material = null;
            }
            else if (item.name != "Base_txt")
            {
                item.GetComponent<Text>().material = null;
            }

        }
        // Coroutines stop when the object is deactivated, so the count watcher is started again on
        // each enable in pick mode.
        if (rc && choose_state)
            StartCoroutine("NumUpdate");
    }
    //图片
    public void cardimg()
    {

        // Linear search for the art with this card's id; with no match the art at index 0 is used,
        // so cardimg needs at least one entry.
        for (int i = 0; i < rc.cardimg.Length; i++)
        {
            if (rc.cardimg[i].id == cardid)

            {
                img.sprite = rc.cardimg[i].CardFaceArtwork;
                return;
            }
        }
        img.sprite = rc.cardimg[0].CardFaceArtwork;

    }


    Vector2 downpos;
    Vector2 uppos;
    public void chooseDown()
    {
        downpos = Input.mousePosition;
    }
    /// <summary>
    /// 卡牌选择
    /// </summary>
    public void chooseUp()
    {

        if (!Card_show)
            return;

        uppos = Input.mousePosition;




        if (choose)//牌库界面
        {
            Card_show.SetActive(false);
            return;
        }
        else if(!choose_state)//商店
        {
            // A release more than 10 pixels from the press (squared distance over 100) counts as a
            // drag and is ignored; for example, moving 6 and 9 pixels gives 117.
            if(Mathf.Abs((uppos-downpos).sqrMagnitude)>100)
            {
                return;
            }

            SoundManager._instance.Play("按下卡", transform.position, "2D");//声音提示
            Card_show.SetActive(true);
            Card_show.transform.GetChild(0).gameObject.GetComponent<CardShow>().Show(cardid);
        }
        else
        {
            if (Mathf.Abs((uppos - downpos).sqrMagnitude) > 100)
            {
                return;
            }
            int l = fi.Forindex_libraryes(rc.librarys, cardid);
            
            // Only acts while the library still has copies: the count drops by one and the id goes
            // to the deck chosen by rc.Deckchosse, and values outside 0 to 3 add to no deck.
            if (rc.librarys[l].ducknum > 0)//是否可继续选择
            {
                SoundManager._instance.Play("按下卡", transform.position, "2D");
                var ji = rc.librarys.Where(c => c.cardid == cardid);
                RotateCard.libraryes ii = ji.FirstOrDefault();

                ii.ducknum--;

                switch (rc.Deckchosse)
                {
                    case 0:
                        rc.cardDeck1.Add(cardid);
                        break;
                    case 1:
                        rc.cardDeck2.Add(cardid);
                        break;
                    case 2:
                        rc.cardDeck3.Add(cardid);
                        break;
                    case 3:
                        rc.cardDeck4.Add(cardid);
                        break;

                }
                // ii is written back over every entry with this cardid, so the list holds the new
                // count.
                for (int i = 0; i < rc.librarys.Count; i++)//重新赋值以及变化图片
                {
                    if (rc.librarys[i].cardid == ii.cardid)
                    {
                        rc.librarys[i] = ii;
                        
                    }
                }

            }
           
            return;

        }
       
    }
    /// <summary>
    /// 牌库界面选择
    /// </summary>
    public void chooseAct(bool state)
    {
        if (state)
        {
            chooseimg.SetActive(true);
        }
        else
        {
            chooseimg.SetActive(false);
        }
    }
    /// <summary>
    /// 购买卡包
    /// </summary>
    public void StoreUp()
    {
        if (!store)
            return;

        SoundManager._instance.Play("按键1", new Vector3(0, 0, 0),"2D");
        Card_show.SetActive(true);
        Card_show.transform.GetChild(0).gameObject.GetComponent<CardShow>().Show(cardid);
        Card_show.transform.GetChild(2).gameObject.SetActive(true);
        Card_show.transform.GetChild(3).gameObject.SetActive(true);
        // Child 0 previews the card, child 1 shows the price text, and children 2 and 3 are turned
        // on.
        Card_show.transform.GetChild(1).GetComponent<Text>().text = "购买该卡牌需要花费￥" + money;
        // State 0 and rc.cs pass this card to whatever handles the selection box.
        rc.Selectbox_state = 0;
        rc.cs = this;

    }
    /// <summary>
    /// 丢弃卡牌
    /// </summary>
    public void Deckdelet()
    {
        // Only cards that are neither store nor pick cards can be deleted; state 1 marks the
        // request as a deletion.
        if (store || choose_state)
            return;

        SoundManager._instance.Play("按键1", new Vector3(0,0,0),"2D");
        rc.Selectbox.SetActive(true);
        rc.Selectbox_txt.text = "确认删除该种卡牌么，删除后该卡牌的数量会下次游戏时返回至商店";

        rc.Selectbox_state = 1;
        rc.cs = this;
    }

    /// <summary>
    /// Removes cardid from the deck given by Deckindexlist(-1), adds one back to its library count,
    /// and hands this object back to the pool.
    /// </summary>
    public void Delet()
    {
        if (store || choose_state)
            return;

        rc.Deckindexlist(-1).Remove(cardid);

        var ji = rc.librarys.Where(c => c.cardid == cardid);
        RotateCard.libraryes ii = ji.FirstOrDefault();

        ii.ducknum++;
        for (int i = 0; i < rc.librarys.Count; i++)//重新赋值以及变化图片
        {
            if (rc.librarys[i].cardid == ii.cardid)
            {
                rc.librarys[i] = ii;

            }
        }

        rc.Lom.LibPush(gameObject);

    }


    /// <summary>
    /// Leaves the current texts untouched when the id is unknown or cardname or cardbase is unset;
    /// types outside 0 to 9 keep the previous type label.
    /// </summary>
    public void SetId(int id)
    {



        iteminfo = ItemInfo._instance.GetItemInfoById(id);

        if (iteminfo == null || cardname == null || cardbase == null)
        {



            return;
        }



        cardname.text = iteminfo.itemname;
        cardtype = iteminfo.itemtype;
        switch (cardtype)
        {
            case 0:
                cardtype_txt.text = "基础牌";
                break;
            case 1:
                cardtype_txt.text = "装备牌";
                break;
            case 2:
                cardtype_txt.text = "药水牌";
                break;
            case 3:
                cardtype_txt.text = "魔法牌";
                break;
            case 4:
                cardtype_txt.text = "状态牌";
                break;
            case 5:
                cardtype_txt.text = "反打牌";
                break;
            case 6:
                cardtype_txt.text = "功能牌";
                break;
            case 7:
                cardtype_txt.text = "攻击牌";
                break;
            case 8:
                cardtype_txt.text = "多类牌";
                break;
            case 9:
                cardtype_txt.text = "防御牌";
                break;
        }
        damage = iteminfo.itemdamage;
        cardbase.text = "";
        string[] dd;
        // itembase is split on '|' and each "damage" token is replaced with the damage value, so
        // "Deal |damage| harm" with damage 6 becomes "Deal 6 harm".
        dd = iteminfo.itembase.Split('|');
        for (int i = 0; i < dd.Length; i++)
        {

            if (dd[i] == "damage")
            {
                cardbase.text += damage.ToString();


            }
            else
            {
                cardbase.text += dd[i];
            }


        }

        // int.Parse throws if itemmoney is not an integer string.
        money = int.Parse(iteminfo.itemmoney);
        magic = iteminfo.itemmagic;
        // Magic cards always show the badge, even with 0 magic; the value is truncated, so 2.7
        // shows 2.
        if (magic != 0 || cardtype == 3)
        {
            magic_img.SetActive(true);
            magic_txt.text = ((int)magic).ToString();
        }
        else
        {
            magic_img.SetActive(false);
        }
        remove = iteminfo.remove;
        if (remove == 1)
        {
            cardbase.text += "<color=orange>(消除)</color>";
        }
    }

    /// <summary>
    /// 卡牌数量变换
    /// </summary>
    public void CardNumUpdate()
    {
        Cardnum_img.SetActive(true);
          num = rc.librarys[cardIndex].ducknum;
          // The label reads ducknum over the library's num, for example 2/3.
          num_text.text =num.ToString() + "/" + rc.librarys[cardIndex].num.ToString();
        }
    public void Show(int id)
    {
        cardid = id;
        SetId(id);
        cardimg();
    }

    IEnumerator NumUpdate()
    {
        while (true)
        {
            // CardNumUpdate stores the new ducknum in num, so each wait re-arms for the next
            // change, and the loop runs until the coroutine is stopped.
            yield return new WaitUntil(() => rc.librarys[cardIndex].ducknum != num);
             CardNumUpdate();
        }
    }
}
