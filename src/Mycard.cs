/*
 * A hand card UI element: it fills its name, type, text, cost and art from item data looked up by
 * ID, then runs its own life cycle from dealing to play or discard to fading out. Each card works
 * on its own copies of two materials, a highlight one (lm[0]) on the face and a fade one (lm[1])
 * on the children. cardState drives both look and input: 0 and 3 show no highlight, 1 and 4
 * highlight, 2 starts the fade-out and 22 marks it running. Player cards are dealt once through
 * cm.UIMoveI and then dragged with buttondown and buttonup. Finished cards go back to rc.Lom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Mycard : MonoBehaviour
{
    //卡牌ID
    public int cardID;
    //卡牌状态
    public int cardState;
    private Animator anim;
    public int star;
    public CanvasManager cm;
    public RotateCard rc;
    public Text cardname, cardbase, cardtype_txt, magic_txt;
    public Image img;
    public GameObject magic_img;
    //卡牌类型
    public int cardtype;
    //卡牌伤害
    public float damage;
    //卡牌价值
    public float money;
    //卡牌魔力
    public float magic;
    //卡牌魔力的上一次数值
    public float magic_old;
    //判断敌人和玩家
    public bool Play;
    /// <summary>
    /// Copied from item data in SetId; a remove value of 1 also adds an orange marker to the card
    /// text.
    /// </summary>
    public int target, priority, remove;
    //判断卡牌是否复制
    public bool copy;
    public GameManager gm;
    /// <summary>
    /// lm is filled in Awake with Instantiate'd copies of ml, so setting shader values on one card
    /// leaves other cards untouched; index 0 is the highlight material and index 1 the fade
    /// material.
    /// </summary>
    public List<Material> ml, lm;
    /// <summary>
    /// The material now on the root Image; cardShader only tints when this is lm[0].
    /// </summary>
    private Material this_ml;
    /// <summary>
    /// Argument table for cm.UIMoveI; time, name and callback are added once in Start, "position"
    /// per deal, and OnEnable removes "position" because Hashtable.Add throws on a duplicate key.
    /// </summary>
    public Hashtable cardmove = new Hashtable();
    private Items iteminfo;
    /// <summary>
    /// Sibling index under rc.root at press time, used to put the card back when a drop is
    /// cancelled.
    /// </summary>
    private int posindex;
    private Vector3 v3;
    public Vector3 pos;
    /// <summary>
    /// Cloning here, before Start, means lm[0] and lm[1] exist by the time Start indexes them; this
    /// assumes lm starts empty so the indexes match ml.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < ml.Count; i++)
        {
            lm.Add(Instantiate(ml[i]));
        }
        anim = GetComponent<Animator>();
    }
    void Start()
    {
        gm = rc.gm;
        Initialize(cardID);
        // GetComponentsInChildren includes the root itself, so the root Image also gets lm[1] here
        // until it is replaced below; a child with no Image is expected to have a Text, except
        // Base_txt, which keeps its own material.
        Transform[] allChildren = GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.GetComponent<Image>())
                child.GetComponent<Image>().material = lm[1];
            else if (child.name != "Base_txt")
                child.GetComponent<Text>().material = lm[1];
        }
        this_ml = GetComponent<Image>().material = lm[0];
        if (Play)
        {
            anim.enabled = false;
            rc.cardstate = false;
            // The deal move takes the play speed clamped to 0.1–0.4 s, so a speed of 1 gives 0.4
            // s.
            cardmove.Add("time", Mathf.Clamp(gm.cardplayspeed, 0.1f, 0.4f));
            cardmove.Add("name", "card2");
            cardmove.Add("oncomplete", "OnComplete");
            cardmove.Add("onCompleteTarget", this.gameObject);
            // A copy starts fully faded (Fade 0) so that Creat can raise it back to visible.
            if (copy && star == 0)
            {
                Transform[] AllChildren = GetComponentsInChildren<Transform>();
                foreach (Transform child in AllChildren)
                {
                    if (child.GetComponent<Image>())
                        child.GetComponent<Image>().material = lm[1];
                    else
                        child.GetComponent<Text>().material = lm[1];
                }
                this_ml = GetComponent<Image>().material;
                this_ml.SetFloat("_Fade", 0);
            }
        }
        else
        {
            anim.SetBool("Enemy", true);
        }
    }
    /// <summary>
    /// Resets a pooled card for reuse; gm is only set in Start, so on the first enable, which comes
    /// before Start, this returns unless gm was already assigned.
    /// </summary>
    void OnEnable()
    {
        GetComponent<SCCtrl>().enabled = false;
        if (gm == null) return;
        transform.localScale = new Vector2(1, 1);
        copy = false;
        star = 0;
        Transform[] allChildren = GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.name == "Base_txt")
                child.GetComponent<Text>().material = null;
        }
        // Destroy leaves Fade near 0 on the shared fade material, so it is set back to fully
        // visible here.
        lm[1].SetFloat("_Fade", 1);
        this_ml = GetComponent<Image>().material = lm[0];
        cardShader(0);
        if (Play)
        {
            rc.cardstate = false;
            cardmove.Remove("position");
            if (copy && star == 0)
            {
                Transform[] AllChildren = GetComponentsInChildren<Transform>();
                foreach (Transform child in AllChildren)
                {
                    if (child.GetComponent<Image>())
                        child.GetComponent<Image>().material = lm[1];
                    else
                        child.GetComponent<Text>().material = lm[1];
                }
                this_ml = GetComponent<Image>().material;
                this_ml.SetFloat("_Fade", 0);
            }
        }
        else anim.SetBool("Enemy", true);
    }
    //卡牌初始化；
    public void Initialize(int i)
    {
        cardID = i;
        SetId(cardID);
        cardimg();
    }
    //查找卡牌图片并赋值
    public void cardimg()
    {
        // Linear search for the artwork whose id matches; if there is none, the first entry is
        // used, so rc.cardimg must not be empty.
        for (int i = 0; i < rc.cardimg.Length; i++)
        {
            if (rc.cardimg[i].id == cardID)
            {
                img.sprite = rc.cardimg[i].CardFaceArtwork;
                return;
            }
        }
        img.sprite = rc.cardimg[0].CardFaceArtwork;
    }
    void Update()
    {
        // Destroy sets cardState to 22 before its first yield, so it is started only once.
        if (cardState == 2)
            StartCoroutine("Destroy");
        if (copy && star == 0)
            Creat();
        if (!Play) return;
        // star 0 means the card has not been dealt yet. It is flipped face-down and moved once,
        // and star 1 marks the move as started. A copy fades in where it is instead, and Creat
        // sets star 1 when the fade ends.
        if (star == 0 && !copy)
        {
            transform.localEulerAngles = new Vector3(-180, 180, 180);
            star = 1;
            cardmove.Add("position", pos);
            cm.UIMoveI(gameObject, cardmove);
        }

    }

    /// <summary>
    /// The 1 s Invoke delays start a chain: up 20 units, then right 280 units, each move lasting
    /// 0.8 s with a 1 s wait between steps, and then back to the pool.
    /// </summary>
    public void CopyToku()
    {
        //给复制卡牌动画延时
        Invoke("cardDest", 1);
    }
    //牌消失动画
    public void cardDest()
    {
        cm.UIMove(gameObject, transform.position + Vector3.up * 20, 0.8f);
        Invoke("cardDest1", 1);
    }
    public void cardDest1()
    {
        cm.UIMove(gameObject, transform.position + Vector3.right * 280, 0.8f);
        Invoke("cardDest2", 1);
    }
    public void cardDest2()
    {
        rc.Lom.Push(this.gameObject, Play);
    }

    /// <summary>
    /// Called when the deal move ends; the card is marked ready on rc, and rc.init runs when
    /// rc.show returns false.
    /// </summary>
    void OnComplete()
    {
        rc.cardstate = true;
        if (!rc.show())
        {
            rc.init();
        }
    }

    /// <summary>
    /// Stores the new state and tints the face, except while the card is being destroyed or when no
    /// enemy is set. Only states 1 and 4 switch the tint on. For card 5, the tint changes when
    /// enemy hp is at or below 20% of max (hp_max 50 means hp 10 or less).
    /// </summary>
    public void cardShader(int a)
    {
        if (cardState == 2 || !GameManager.Enemycs) return;
        cardState = a;
        if (this_ml != lm[0]) return;
        if (cardState == 1 || cardState == 4)
        {
            if (cardID == 5 && GameManager.Enemycs.hp <= GameManager.Enemycs.hp_max * 0.2f)
                this_ml.SetColor("_Color", new Color(1f, 0.39215687f, 0f, 1f));
            else
                this_ml.SetColor("_Color", new Color(0f, 0.7490196f, 0.7490196f));
            this_ml.SetFloat("_Color_switch", 1);
            return;
        }
        if (cardState == 0 || cardState == 3) { this_ml.SetFloat("_Color_switch", 0); return; }

    }


    //卡牌赋值
    public void SetId(int id)
    {
        // A missing item leaves every field as it was.
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null) return;
        cardname.text = iteminfo.itemname;
        cardtype = iteminfo.itemtype;
        // A type outside 0–9 leaves the previous label in place.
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
        if (Play == false)
        {
            // For enemy cards with ID 1 or 326, damage is the enemy level instead of the item
            // value.
            if (cardID == 1 || cardID == 326)
            {
                damage = GameManager.Enemycs.lv;
            }
            else
            {
                damage = iteminfo.itemdamage;
            }
        }
        else
        {
            damage = iteminfo.itemdamage;
        }
        // The "damage" token is replaced by the current damage: the parts "Deal ", "damage", "
        // harm" with damage 5 give "Deal 5 harm".
        string[] itembase = iteminfo.itembase.Split('|');
        if (copy)
        {
            cardbase.text = "<color=#BA55D3>(复制)</color>";
        }
        else
        {
            cardbase.text = "";
        }
        for (int i = 0; i < itembase.Length; i++)
        {
            if (itembase[i] == "damage")
                cardbase.text += damage;
            else
                cardbase.text += itembase[i];
        }
        // int.Parse throws if itemmoney is not a whole number.
        money = int.Parse(iteminfo.itemmoney);
        magic = iteminfo.itemmagic;
        magic_old = iteminfo.itemmagic;
        //卡牌魔力显示判断
        magic_show();
        //目标获取
        target = iteminfo.target;
        //优先值的获取
        priority = iteminfo.priority;
        //获取卡牌的消除情况
        remove = iteminfo.remove;
        if (remove == 1)
            cardbase.text += "<color=orange>(消除)</color>";

    }
    //卡牌魔力显示判断
    public void magic_show()
    {
        // Shown when the base magic is nonzero or the card is type 3. The value is red above the
        // base value, blue below it and black when equal, and is cut to an int.
        if (magic_old != 0 || cardtype == 3)
        {
            magic_img.SetActive(true);
            if (magic > magic_old) magic_txt.text = "<color=red>" + (int)magic + "</color>";
            else if (magic < magic_old) magic_txt.text = "<color=blue>" + (int)magic + "</color>";
            else magic_txt.text = "<color=black>" + (int)magic + "</color>";
        }
        else magic_img.SetActive(false);

    }
    //鼠标操作
    public void buttondown()
    {
        // States 4 and 3 toggle selection in gm.xuanzeCard instead of dragging. Deselecting frees
        // the slot and lowers the count. Selecting takes the first free slot, and when every slot
        // is full it replaces slot 0's card without changing the count.
        if (cardState == 4)
        {
            for (int i = 0; i < gm.xuanzeCard.Length; i++)
            {
                if (gm.xuanzeCard[i] == this.gameObject)
                {
                    gm.xuanzeCard[i] = null;
                    gm.xuanzeNum--;
                    cardShader(3);
                    return;
                }
            }
            return;
        }
        if (cardState == 3)
        {
            for (int i = 0; i < gm.xuanzeCard.Length; i++)
            {
                if (gm.xuanzeCard[i] == null)
                {
                    gm.xuanzeCard[i] = this.gameObject;
                    gm.xuanzeNum++;
                    cardShader(4);
                    return;
                }
                else if (gm.xuanzeNum == gm.xuanzeCard.Length)
                {
                    Mycard m = gm.xuanzeCard[i].GetComponent<Mycard>();
                    m.cardShader(3);
                    gm.xuanzeCard[i] = this.gameObject;
                    cardShader(4);
                    return;
                }
            }
            return;
        }
        if (cardState == 0 || cardState == 3 || cardState == 4) return;
        // Dragging needs a player card on an enabled component outside RoundMediation.
        if (Play == false || !enabled || gm.gs == GameManager.GameState.RoundMediation) return;
        SoundManager._instance.Play("按下卡", transform.position, "2D");
        v3 = transform.localPosition;
        //动画停止
        iTween.Stop(gameObject);
        transform.localScale = new Vector2(1.4f, 1.4f);
        Player.card_id = cardID;
        for (int i = 0; i < rc.root.childCount; i++)
        {
            if (rc.root.transform.GetChild(i).gameObject == this.gameObject)
            {
                posindex = i;
            }
        }
        //节点移到最末尾
        transform.SetSiblingIndex(rc.root.childCount);
        Player.cardobj = this.gameObject;
    }
    public void buttonup()
    {
        //判断使用卡牌
        if (!enabled || gameObject != Player.cardobj || gm.gs == GameManager.GameState.RoundMediation) return;
        // Only the card that was pressed reacts; cards in states that cannot be played are dropped
        // and rc.sorts rearranges the hand.
        if (cardState == 0 || cardState == 3 || cardState == 4 || Play == false) { Player.cardobj = null; rc.sorts(); return; }
        SoundManager._instance.StopplayOne();
        // Releasing below local y 10 cancels the play and restores scale, position and sibling
        // order; releasing higher plays the card, and state 2 makes the next Update start Destroy.
        if (Player.cardobj != null && Player.cardobj.transform.localPosition.y < 10)
        {
            transform.localScale = new Vector2(1, 1);
            transform.localPosition = v3;
            Player.card_id = 0;
            if (Player.cardobj)
                transform.SetSiblingIndex(posindex);
        }
        else if (Player.cardobj)
        {
            rc.item.Remove(Player.cardobj);
            Player.cardobj.GetComponent<Mycard>().cardState = 2;
            rc.mycardnum();
            rc.finishing();
        }
        Player.cardobj = null;
    }

    //卡牌生成动画
    public void Creat()
    {
        this_ml = GetComponent<Image>().material = lm[1];
        this_ml.SetFloat("_Fade", this_ml.GetFloat("_Fade") + Time.deltaTime / 2);
        if (this_ml.GetFloat("_Fade") >= 1)
        {
            Transform[] AllChildren = GetComponentsInChildren<Transform>();
            foreach (Transform child in AllChildren)
            {
                if (child.name == "Base_txt")
                    child.GetComponent<Text>().material = null;
            }
            GetComponent<Image>().material = lm[0];
            this_ml = GetComponent<Image>().material;
            this_ml.SetFloat("_Color_switch", 1);
            cardShader(cardState);
            star = 1;
        }
        else cardState = 0;
    }

    /// <summary>
    /// A player card enters RoundMediation at once, and an enemy card reports after it has faded.
    /// Every 0.05 s Fade drops by deltaTime × 5 / speed, with speed clamped to 0.4–0.8: at speed
    /// 0.5 that is 10 × deltaTime per step. At 0.1 or below, Fade is reset to 1 for reuse and the
    /// card is pushed to the pool.
    /// </summary>
    IEnumerator Destroy()
    {
        SoundManager._instance.Play("卡牌消失", new Vector3(0, 0, 0), "2D");
        if (Play)
        {
            gm.gs = GameManager.GameState.RoundMediation;
            gm.roundMediation(this);
        }
        //结束
        cardbase.material = this_ml = GetComponent<Image>().material = lm[1];
        cardState = 22;
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            if (Play)
                this_ml.SetFloat("_Fade", this_ml.GetFloat("_Fade") - Time.deltaTime * (5 / Mathf.Clamp(gm.cardplayspeed, 0.4f, 0.8f)));
            else
                this_ml.SetFloat("_Fade", this_ml.GetFloat("_Fade") - Time.deltaTime * (5 / Mathf.Clamp(gm.cardplayspeed, 0.4f, 0.8f)));
            if (this_ml.GetFloat("_Fade") <= 0.1)
            {
                if (!Play)
                {
                    // An enemy card leaves the enemy hand count and list only after its fade
                    // finishes.
                    GameManager.Enemycs.handnum -= 1;
                    rc.item_enemy.Remove(gameObject);
                    gm.roundMediation(this);
                    rc.Enemycard_show();
                }
                this_ml.SetFloat("_Fade", 1);
                rc.Lom.Push(gameObject, Play);
            }
        }
    }
    /// <summary>
    /// Flips and shows an enemy card, then after the play speed clamped to 0.4–1.5 s, ink sets
    /// state 2 so that Update starts Destroy.
    /// </summary>
    public void enemy_card()
    {
        anim.SetTrigger("Xuanzhuan");
        cm.UIMove(gameObject, cm.cardShow_pos.position);
        Invoke("ink", Mathf.Clamp(gm.cardplayspeed, 0.4f, 1.5f));
    }
    public void ink()
    {
        cardState = 2;
    }
}
