/*
 * Handles cards for a Unity card game. It draws the player's hand cards from a combat deck and
 * lays them out in rows, spawns and fans out enemy hand cards, and fills the library, deck and map
 * browsing views in batches. Every card object comes from the Lom pool, is wired to this component
 * and the CanvasManager, and is then initialized with a card id. Combatdeck is the shared pool
 * that each non-copy draw removes one id from. Layout reads player.mycard, which mycardnum sets
 * from item.Count, so mycardnum must run before sort or sorts. The browsing views share cindex and
 * typeshow: cardDeck resets both, Update keeps calling the matching filler as a scroll view nears
 * its bottom, and chick blocks new view requests until a filler finishes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RotateCard : MonoBehaviour
{
    public Transform root; //我的card的父对象
    public Transform enemycard; //敌方card的父对象
    public GameObject co;//图鉴卡牌的父对象
    public GameObject co1;//组牌卡牌的父对象
    public GameObject co2;//地图卡牌的父对象
    public GameObject items;//item的父对象
    /// <summary>
    /// Hand cards in draw order. sort, sorts and finishing index this list by position, and
    /// player.mycard is taken from its count.
    /// </summary>
    public List<GameObject> item; //my卡牌集合
    public List<GameObject> item_enemy;//敌方的卡牌
    //所有功能最开始的打开的牌的张数
    public int length;

    public int lengths;//卡组更新数量
    //敌方的牌的卡牌张数
    public int Enemylength;
    #region //卡组使用
    [Header("牌组")]
    public int Deckchosse;//卡组
    /// <summary>
    /// Selects the list Deckindexlist returns when called without an index, using the same 1-3
    /// mapping. cardDeck sets it to i - 1.
    /// </summary>
    public int Deckindex;
    /// <summary>
    /// Holds one entry per distinct card id. num counts owned copies; librarye_num sets ducknum to
    /// the copies not placed in the current deck.
    /// </summary>
    public List<libraryes> librarys;//图鉴
    public List<int> map;//地图
    public List<int> deck;//卡组
    /// <summary>
    /// Each non-copy draw removes one occurrence of the drawn id, so duplicate ids stand for
    /// duplicate copies.
    /// </summary>
    public List<int> Combatdeck;//战斗中的卡组
    public List<Toggle> ToggleList;//卡组选择的toggele列表
    #endregion
    #region
    //点击折跃展示卡组页面所改变的值
    public int typeshow;//传递type，供卡组排序选择自已想要的牌
    /// <summary>
    /// Paging cursor. In librarye, Deck and CombatDeck it is a list index; in Map it is a key into
    /// ItemInfo._instance.IteminfoDict.
    /// </summary>
    public int cindex;//控制批量生成牌的数量
    public int number;//展示卡组的当前卡牌数
    /// <summary>
    /// Batch size for librarye, Deck and Map, and the amount CombatDeck advances cindex by.
    /// </summary>
    public int step;//生成卡牌时每次生成的数量
    #endregion
    #region //公共类型
    public ScrollRect sr;//卡组原生控件
    public ScrollRect sr1;//组牌原生控件
    public ScrollRect sr2;//地图原生控件
    public Steor steor;// 商店的代码引用
    public Player player;//玩家的代码引用
    private CanvasManager cm;//canvasManager的代码引用
    public GameManager gm;
    /// <summary>
    /// show only ends the player's turn while this is true.
    /// </summary>
    public bool cardstate;//控制卡牌在自已回合时是否可点击
    #endregion
    //商店
    public GameObject Steor_cos;//商店的父对象
                                //提醒框
    public GameObject Selectbox;//提醒框的父对象
    public GameObject Card_Show;//消耗以及数量的的提醒
    public Text Selectbox_txt;//提醒
    public Text DuckNum;//手牌牌数
    public Text DeckNumtxt;//卡组的数量
    //用作提示键，Awake时状态为0，点击Selectbox 按钮为1，点击No为2
    public int Selectbox_state;
    public CardShow cs;//卡牌展示的代码引用
    public card_img[] cardimg;//卡牌的图像字典
    /// <summary>
    /// Used only by librarye_num to find the index of a library entry.
    /// </summary>
    private Forindexs.ForIndex fi;
    /// <summary>
    /// Scratch field overwritten by every SetId and SetId_money call.
    /// </summary>
    private Items iteminfo;
    public ListObjManager Lom;
    public GameObject Card;
    
    /// <summary>
    /// width and hight are recomputed by sort, sorts, finishing and Enemycard_show, so these
    /// starting values only last until the first layout.
    /// </summary>
    public float width = 35f;
    public float hight = 40f;
    public int widthnum = 10;
    public float angl=10f;
    
    /// <summary>
    /// Pairs a card id with its face sprite.
    /// </summary>
    [System.Serializable]//序列化时按照定义列表顺序生成属性
    public struct card_img
    {
        //图像名称，与之id相同，以供图像显示管理
        public int id;
        //图像
        public Sprite CardFaceArtwork;
    }
    
    
    
    #region//卡组
    [System.Serializable]//序列化时按照定义列表顺序生成属性
    public struct libraryes
    {
        public int cardid;//对应的唯一id
        public int num;//图鉴已选数量
        public int ducknum;//对应卡组已选数量
    }
    /// <summary>
    /// The four saved decks; Decklist and Deckindexlist both map selector values 1-3 to
    /// cardDeck2-cardDeck4 and any other value to cardDeck1.
    /// </summary>
    public List<int> cardDeck1 = new List<int>();//剩余卡组
    public List<int> cardDeck2 = new List<int>();
    public List<int> cardDeck3 = new List<int>();
    public List<int> cardDeck4 = new List<int>();//选牌卡组为4

    [System.Serializable]//序列化时按照定义列表顺序生成属性
    public struct List_int
    {
       //id集合
        public List<int> list;//战力的排布计划
    }

    /// <summary>
    /// Per-battle setup record; its fields are not read anywhere in this class.
    /// </summary>
    [System.Serializable]//序列化时按照定义列表顺序生成属性
    public struct PlayDeck
    {
        public int fbid;//战场id
        public int lv;//关卡
        public int speed;//速度（规定出牌顺序、已无效果）
        public float hpold_max;//押币（收益1.5倍，费用也是1.5倍）
        public float mpold_max;//MP
        public int mycard_num;//如果当前抽牌数量小于抽牌上限，则抽到大于等于上限四张牌
        public int mycardstart_num;//开场抽牌数
        public List<int> State_Start;//本方事先携带的状态
        public List<int> deck;//战斗喜用的随机战力牌
        
    }

    /// <summary>
    /// List of battle setups; not read anywhere in this class.
    /// </summary>
    public List<PlayDeck> playXinxi = new List<PlayDeck>();
    #endregion

    
    /// <summary>
    /// GetComponent only searches this GameObject, so Player, CanvasManager and GameManager must
    /// sit on the same object or these references stay null.
    /// </summary>
    private void Awake()
    {
        player = GetComponent<Player>();
        cm = GetComponent<CanvasManager>();
        gm = GetComponent<GameManager>();
        fi = new Forindexs.ForIndex();
    }
    private void Start()
    {
    }
    /// <summary>
    /// Lazy loading: while a browsing view is active and scrolled close to its bottom (normalized
    /// position under 0.1), the matching filler appends one more batch each frame until its cursor
    /// limit is reached.
    /// </summary>
    private void Update()
    {
        #region//加载绑定，当滑动栏占比小于0.1，并且符合条件才可以继续加载
        if (sr2.verticalNormalizedPosition < 0.1 && sr2.gameObject.activeInHierarchy && sr2.gameObject.activeSelf)
        {
            // Map pages by dictionary key, so each typeshow has its own upper key bound for
            // cindex. Types 0 and 9 share the highest bound.
            if(typeshow == 0 &&cindex<905 || typeshow == -1 && cindex < 22 || typeshow == 1 && cindex < 147 || typeshow == 2 && cindex < 212 || typeshow == 3 && cindex < 327 || typeshow == 4 && cindex < 418 || typeshow == 6 && cindex < 609 || typeshow == 9 && cindex < 905)
            {
                Map(typeshow);
            }
        }
        // librarye pages by list index, so loading stops once cindex reaches librarys.Count.
        if (sr.verticalNormalizedPosition < 0.1 && cindex < librarys.Count && sr.gameObject.activeInHierarchy && sr.gameObject.activeSelf)
        {
            librarye(typeshow);
        }
        // Deck pages through the list that Deckindex currently selects.
        if (sr1.verticalNormalizedPosition < 0.1 && cindex < Deckindexlist(-1).Count && sr1.gameObject.activeInHierarchy && sr1.gameObject.activeSelf)
        {
            Deck(typeshow);
        }
        #endregion
    }
    #region//图鉴部分
    //添加图鉴
    public void librarycreat(int cid)
    {
        // Linear search for an existing entry. A new id gets an entry with num 1; a repeat
        // increments num. Either way the id is appended to the Deckchosse deck. Example: buying
        // card 5 twice leaves one entry with num 2 and two 5s in that deck.
        bool a = true;
        for (int i = 0; i < librarys.Count; i++)
        {
            if (cid == librarys[i].cardid)
            {
                a = false;
                break;
            }
        }
        if (a)
        {
            librarys.Add(new libraryes { cardid = cid, num = 1 });
            Decklist().Add(cid);
        } else
        {
            Decklist().Add(cid);
            // FirstOrDefault returns a copy of the struct, so the incremented copy is written back
            // at the index FindIndex returns.
            libraryes i = librarys.Where(c => c.cardid == cid).FirstOrDefault<libraryes>();
            i.num++;
            librarys[librarys.FindIndex(c => c.cardid == cid)] = i;
        }
        
    }
    #endregion
    #region //rotate核心部分
    /// <summary>
    /// Draws one card into the hand. It uses queued ids from gm.xuanzeCardList first and otherwise
    /// picks at random from Combatdeck, then decrements length and re-lays out the hand.
    /// </summary>
    public void init()//抽牌函数，
    {//lenth独立于数组，用来控制抽牌不受数组限制,当数量小于0或者卡堆中数量小于0时长度变为0
        // With no draws left or an empty deck, length is zeroed so show can end the turn.
        if (length <=0||Combatdeck.Count<=0)//检查手牌上限
        {
            length = 0;
            return;
        }
        // cardShow(0) runs the reset pass (shaders off, sorts) before the new card is added.
        cardShow(0);//在抽牌时卡牌停止
        cm.ButtonSoundPlay("抽卡");
        //因为有的是进化牌，不在卡牌池内，所以多一步抽取战力生成牌组逻辑
        GameObject c = cardway(false);
        Mycard cc = c.GetComponent<Mycard>();
        cc.cm = cm;
        cc.rc = this;
        int a = 0;
        // Queued ids are drawn in queue order and are consumed even if they are not in Combatdeck.
        if (gm.xuanzeCardList.Count > 0)
        {
            a = gm.xuanzeCardList[0];
            cc.cardID = a;
            gm.xuanzeCardList.RemoveAt(0);
        }
        else
        {
            //随机抽牌
            a = Random.Range(0, Combatdeck.Count);
            cc.cardID = Combatdeck[a];
            a = Combatdeck[a];
        }
        cc.Initialize(cc.cardID);
        //删除对应的
        if (a != 0)
        {
            Combatdeck.Remove(a);
        }
        // mycardnum must run before sort, because sort loops over player.mycard and indexes item.
        length--;
        mycardnum();
        sort();
    }
    /// <summary>
    /// Draws the first card in Combatdeck whose raw itemtype equals cardtype (not the SetId
    /// mapping). If none matches, it returns without drawing, and a found id of 0 counts as none. A
    /// copy leaves the deck unchanged, gets cardState 0, and is laid out with sorts instead of
    /// sort.
    /// </summary>
    public void initType(int cardtype,bool copy)//抽牌函数，
    { int a = 0;
        for (int i = 0; i < Combatdeck.Count; i++)
        {
            Items info = ItemInfo._instance.GetItemInfoById(Combatdeck[i]);
            if (info.itemtype == cardtype)
            {
                a = info.id;
                break;
            }
        }
        if(a==0)
        {
            return;
        }
        cardShow(0);//在抽牌时卡牌停止
        cm.ButtonSoundPlay("抽卡");
        
        GameObject c = cardway(copy);
        Mycard cc = c.GetComponent<Mycard>();
        cc.cm = cm;
        cc.rc = this;
        cc.copy = copy;
        cc.Initialize(a);
        mycardnum();
        //删除对应的
        if (!copy)
        {
            Combatdeck.Remove(a);
            sort();
        }else
        {
            cc.cardState = 0;
            sorts();
        }
        
    }
    /// <summary>
    /// Returns early when the deck is empty, unless this copies a given id.
    /// </summary>
    public void initID(int id,bool copy,int num,int notype=0)//按照牌的类型抽牌，若id为0则为随机；若num为1则为抽一张牌；🔗notype则不抽对应的牌类型
    {
        // Draws num cards of one id. An id of 0 means a random deck card. A nonzero notype rejects
        // ids whose SetId equals it. Copies leave Combatdeck unchanged; other draws remove one
        // occurrence per card.
        if (Combatdeck.Count <= 0&&(!copy||id==0))//检查手牌上限
        {
            return;
        }
        if(id==0)
        {
            //随机抽牌
            id = Combatdeck[Random.Range(0, Combatdeck.Count)];
        }
        // If every deck card has SetId equal to notype, nothing is drawn. Otherwise the id is
        // rerolled until its type differs, which also replaces an explicitly passed id. Example:
        // notype 3 with deck {A type 3, B type 1} always ends on B.
        if(notype !=0)
        {
            int b = 0;
            for (int k = 0;k<Combatdeck.Count;k++)
            {
                if (SetId(Combatdeck[k]) != notype)
                {
                    b = 1;
                }
            }
            if(b == 1)
            {
                while (SetId(id) == notype)
                {
                    id = Combatdeck[Random.Range(0, Combatdeck.Count)];
                }
            }else
            {
                return;
            }
            
      
        }
        // Every card of the batch has the same id. Removal is per card, so num above the copies in
        // the deck still creates num cards while Remove silently fails.
        for (int i = 0; i < num; i++) {
            GameObject c = cardway(copy);
            Mycard cc = c.GetComponent<Mycard>();
            cc.cm = cm;
            cc.rc = this;
            cc.Play = true;
            cc.copy = copy;
            cc.Initialize(id);
            mycardnum();
            //删除对应的
            if(copy)
            {
                cc.cardState = 0;
                sorts();
             }
            else
            {
                Combatdeck.Remove(id);
            sort();
                }

        }
    }
    /// <summary>
    /// Takes a card from the pool, appends it to item and parents it under root keeping local
    /// values. Only non-copies are placed at card1_pos; copies get their Animator disabled instead.
    /// </summary>
    public GameObject cardway(bool copy)
    {
        //先实例化卡牌预制体，再改变父对象
        GameObject c = Lom.Pop(true);
        item.Add(c);
        c.transform.SetParent(root, false);
        //关闭卡牌上的CardShow脚本
        c.GetComponent<CardShow>().enabled = false;
        if (copy)
        {
            //关闭卡牌动画
            c.GetComponent<Animator>().enabled = false;
        }
        else
        {
            //初始位置
            c.transform.localPosition = cm.card1_pos.transform.localPosition;
        }
        return c;
    }
    /// <summary>
    /// Grid layout in rows of widthnum, built with integer division. Example with 12 cards and
    /// widthnum 10: hight = 100/(1+0+1) = 50; width = 300/(10+3+1) = 21; card i goes to column i %
    /// 10 and row i / 10. With 0 cards width is 300, clamped to 65.
    /// </summary>
    public void sort()//物体排列方式
    {//目前最多十行，每行十张牌，width和hight分别表示列距和行距，angl表示牌的旋转角度，
        hight = 100 / (player.mycard / widthnum + player.mycard / widthnum / 3 + 1);
        hight = Mathf.Clamp(hight, 25, 50);
        width = 300 / (Mathf.Clamp(player.mycard, 0, widthnum) + Mathf.Clamp(player.mycard, 0, widthnum) / 3 + 1);
        width = Mathf.Clamp(width, 0, 65);
        // Column counter; it wraps to 0 after widthnum cards, so it always equals i % widthnum.
        int hangshu = 0;
        for (int i = 0; i < player.mycard; i++)
        {
            if (hangshu > widthnum - 1)
            {
                hangshu = 0;
            }
            // All cards but the last are centered around 0. Example with 3 cards at width 60: x =
            // -60, 0, 60. Cards with an active Animator get a target pos shifted by -1; others
            // move through cm.UIMove.
            if (i != player.mycard - 1)
            {
                if (item[i].GetComponent<Animator>().enabled)
                {
                    item[i].GetComponent<Mycard>().pos = root.transform.TransformPoint(new Vector3(-width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - hangshu) - 1f, hight * (i / widthnum), 0));
                }
                else
                {
                    cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - hangshu), hight * (i / widthnum), 0)));
                }
            }
            else
            {

                // The newest card also repositions cm.card_pos to its column, and its target is
                // expressed relative to card2_pos rather than root.
                cm.card_pos.localPosition = new Vector3(-width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - hangshu), cm.card1_pos.localPosition.y, -1);
                  item[i].GetComponent<Mycard>().pos = cm.card2_pos.transform.TransformPoint(new Vector3(-width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - hangshu), hight * (i / widthnum), 0));
            }
            // Draw order is rewritten only while Player.cardobj is null: each card gets sibling
            // index column + 3, so cards in the same column share an index.
            if (Player.cardobj == null)
            {
                //还原先在上面的东西
                item[i].transform.SetSiblingIndex(i - i / widthnum * widthnum + 3);
            }

            hangshu++;
        }

    }
    /// <summary>
    /// Same grid as sort, but every card except Player.cardobj is tweened through UIMove over 0.5
    /// with the -1 offset, and the last card gets no special handling. Used after copy draws and by
    /// cardShow.
    /// </summary>
    public void sorts()//物体排列方式
    {//目前最多十行，每行十张牌，width和hight分别表示列距和行距，angl表示牌的旋转角度，
        hight = 100 / (player.mycard / widthnum + player.mycard / widthnum / 3 + 1);
        hight = Mathf.Clamp(hight, 25, 50);
        width = 300 / (Mathf.Clamp(player.mycard, 0, widthnum) + Mathf.Clamp(player.mycard, 0, widthnum) / 3 + 1);
        width = Mathf.Clamp(width, 0, 65);
        int hangshu = 0;
        for (int i = 0; i < player.mycard; i++)
        {
            if(hangshu>widthnum-1)
            {
                hangshu = 0;
            }
            if (item[i] != Player.cardobj)
            {
                cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - hangshu) - 1f, hight * (i / widthnum), 0)), 0.5f);
            }
            if (Player.cardobj == null)
            {
                //还原先在上面的东西
                item[i].transform.SetSiblingIndex(i - i / widthnum * widthnum + 3);
            }
            hangshu++;
        }
    }
    /// <summary>
    /// Returns true after starting the other side's round. On the player's turn (GameStart and
    /// cardstate) the trigger is length 0 or an empty Combatdeck. On the enemy's turn it is length
    /// 0 or an empty enemy duck. The last check also ends the enemy round when draws remain but the
    /// player's Combatdeck is empty.
    /// </summary>
    public bool show()//控制卡牌手牌来展示大牌时卡牌是否消失
    {
        if (gm.roundstate && gm.gs == GameManager.GameState.GameStart && cardstate)
        {
            if (length == 0 || Combatdeck.Count == 0)
            {
                
                length = 0;
                gm.roundAwake();
                return true;
            }
        }
        else
        {
            if (!gm.roundstate)
            {
                if (length == 0 || GameManager.Enemycs.duck.Count == 0)
                {
                    
                    length = 0;
                    gm.EnemyroundAwake();
                    return true;
                }
            }
        }
        //等待在我方抽牌结束后的巨大牌数量
        if(gm.gs == GameManager.GameState.GameStart && length > 0 && !gm.roundstate && Combatdeck.Count == 0)
        {
            length = 0;
            gm.EnemyroundAwake();
            return true;
        }

        return false;
    }
    /// <summary>
    /// n 0 and n 1 always pass the first check; other values pass only when length is 0 or
    /// Combatdeck is empty. Effects happen only on the player's turn during RoundUpdate or
    /// RoundEnd.
    /// </summary>
    public void cardShow(int n)//卡牌执行的动画
    {//n为0时禁用动画并变为原来的大小，n为1时挂起并变小
        if (length == 0 || n == 0 || n == 1||Combatdeck.Count==0)
        {

            if (gm.roundstate)
            {
                    if (gm.gs == GameManager.GameState.RoundUpdate || gm.gs == GameManager.GameState.RoundEnd)
                    {
                        for (int i = 0; i < player.mycard; i++)
                        {
                            Mycard mycard = item[i].GetComponent<Mycard>();
                            //判断玩家所拥有的战力数量是否够用
                            if (player.mp - mycard.magic + player.mp_breaks >= 0 && n != 0)
                            {
                                mycard.cardShader(n);
                            }
                            else
                            {
                                mycard.cardShader(0);
                            }
                        }
                    sorts();
                }
            }
        }
    }

    /// <summary>
    /// Puts every hand card in one centered row with no wrapping and a z of -i. Example: 5 cards
    /// give width 275/(5+1+1) = 39 (integer division), capped at 65.
    /// </summary>
    public void finishing()//回合开始或者自己回合结束，卡牌回到中间，以便做下一步动作
    {
        width = 275 / (player.mycard + player.mycard / 3 + 1);
        if (width > 65)
        {
            width = 65;
        }
        for (int i = 0; i < player.mycard; i++)
        {
            cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-width * ((player.mycard - 1) / 2f - i), 0, -i)),0.5f);
        }
    }
    /// <summary>
    /// Keeps player.mycard equal to item.Count; every layout method depends on it.
    /// </summary>
    public void mycardnum()
    {
        player.mycard = item.Count;
    }
    #endregion
    #region//图鉴部分
    //图鉴选择卡组牌按钮
    public bool chick;
    /// <summary>
    /// Chooses the view from whichever parent is active, checking the map first, then the library,
    /// then the deck. chick is set here and cleared by the filler, so repeated clicks are ignored
    /// until a batch is built.
    /// </summary>
    public void Cardgroup_type(int type)
    {
        if (!chick)
        {
            chick = true;
            if (co2.activeInHierarchy)
            {
                cardDeck(9, type);
            }
            else
            { if (co.activeInHierarchy)
                {

                    cardDeck(0, type);
                }
                else if(co1.activeInHierarchy)
        {
            cardDeck(-1, type);
        }
        }
        }
}
    /// <summary>
    /// Opens the browsing view for deck id with no type filter, subject to the same chick guard.
    /// </summary>
    public void Cardgroup(int id)
    {
        if (!chick)
        {
            chick = true;
            cardDeck(id, 0);
        }
    }
    #endregion
    #region //卡组选择部分
    /// <summary>
    /// Resets the cursor and filter, shows only the matching scroll view, returns that view's
    /// current children to the pool, and builds the first batch. Update then adds later batches.
    /// </summary>
    public void cardDeck(int i, int type = 0)//卡组按钮委托调用,i为0是点divination打开卡组图鉴，为9时是地图图鉴，
        //为-1时是牌组图鉴。type控制卡组的筛选
    {
        cindex = 0;
        typeshow = type;
        if (i == 0)
        {
            // Sorts librarys in place by cardid before paging, so cardIndex values follow
            // ascending id order.
            librarys = ListLib(librarys);
            Transform cardve = co.transform;
            sr.gameObject.SetActive(true);
            sr1.gameObject.SetActive(false);
            sr2.gameObject.SetActive(false);
            for (int j = 0; j < cardve.childCount; j++)
            {
                Lom.LibPush(cardve.GetChild(j).gameObject, true);
            }
            librarye(type);
        }
        else if (i == 9)
        {
            Transform cardve = co2.transform;
            sr.gameObject.SetActive(false);
            sr1.gameObject.SetActive(false);
            sr2.gameObject.SetActive(true);
            for (int j = 0; j < cardve.childCount; j++)
            {
                Lom.LibPush(cardve.GetChild(j).gameObject, true);
            }
                Map(type);
            
        }
        else
        {
            // Deck buttons pass 1-4, stored as Deckindex 0-3. Example: i = 2 gives Deckindex 1,
            // which Deckindexlist maps to cardDeck2. -1 keeps the current deck.
            if(i!=-1)
            {
                Deckindex = i - 1;
            }
            Transform cardve = co1.transform;
            sr.gameObject.SetActive(false);
            sr1.gameObject.SetActive(true);
            sr2.gameObject.SetActive(false);
            for (int j = 0; j < cardve.childCount; j++)
            {
                Lom.LibPush(cardve.GetChild(j).gameObject, false);
            }
            Deck(type);
        }
        // Runs after the switch so the count text matches the view just opened.
        DeckNumTxt_update(i);
    }
    /// <summary>
    /// 9 shows the library entry count over a fixed total, 0 clears the text, and any other value
    /// shows the size of the Deckindex deck.
    /// </summary>
    public void DeckNumTxt_update(int index)//如托管tex下的卡组数量
    {

        //如果打开地图图鉴
        if (index == 9)
        {
            DeckNumtxt.text = "卡组数量："+ librarys.Count + "/" + 127;
        } else { 
        //当为0时关闭主图鉴时可以直接调用Deckindexlist（）函数，当Deckindexlist().Count不为0时控制条件不为0
        if (index == 0)
        {
            DeckNumtxt.text = "";
            }else
        {
                DeckNumtxt.text = "卡组数量：" +  Deckindexlist().Count;
            }
        }
    }
    #region//发场时创建敌卡牌这部分
    /// <summary>
    /// Creates Enemylength random enemy cards at 0.4 scale under enemycard, removing each id from
    /// the enemy Combatduck. If the duck empties first it returns straight away, leaving
    /// Enemylength above 0 and skipping Enemycard_show.
    /// </summary>
    public void EnemyCardCreat()//再出牌阶段时产生敌方牌,生成的敌方牌没有脚本。
    {//使用的protectionpile，不会最大显示出来
        while (Enemylength > 0)
        {
            if (GameManager.Enemycs.Combatduck.Count <= 0)
            {
                return;
            }
            GameObject item = Lom.Pop(false);
            item.transform.SetParent(enemycard, false);
            item.transform.localScale = new Vector2(0.4f, 0.4f);
            //关闭卡牌上的CardShow脚本
            item.GetComponent<CardShow>().enabled = false;
            Mycard m = item.GetComponent<Mycard>();
            m.Play = false;
            m.cm = cm;
            m.gm = gm;
            m.rc = this;
            // Integer Random.Range excludes the upper bound, so the index stays within Combatduck.
            int a = UnityEngine.Random.Range(0, GameManager.Enemycs.Combatduck.Count);
            m.cardID = GameManager.Enemycs.Combatduck[a];
            m.Initialize(m.cardID);
            item_enemy.Add(item);
            // Removes the first occurrence of the drawn id, which is the same value just picked.
            GameManager.Enemycs.Combatduck.Remove(m.cardID);
            GameManager.Enemycs.handnum++;
            Enemylength--;
        }
        Enemycard_show();
    }
    /// <summary>
    /// Enemy counterpart of initType: takes the first enemy card of the raw itemtype, treats a
    /// found id of 0 as none, and removes it only for non-copies.
    /// </summary>
    public void EnemyCardCreatType(int cardtype,bool copy)//按照种类添加id
    {
        int a = 0;
        for (int i = 0; i < GameManager.Enemycs.Combatduck.Count; i++)
        {
            Items info = ItemInfo._instance.GetItemInfoById(GameManager.Enemycs.Combatduck[i]);
            if (info.itemtype== cardtype)
            {
                a = info.id;
                break;
            }
        }
        if (a == 0)
        {
            return;
        }
        GameObject item = Lom.Pop(false);
        item.transform.SetParent(enemycard, false);
        item.transform.localScale = new Vector2(0.4f, 0.4f);
        item.GetComponent<CardShow>().enabled = false;
        Mycard m = item.GetComponent<Mycard>();
        m.Play = false;
        m.cm = cm;
        m.gm = gm;
        m.rc = this;
        m.copy = copy;
        m.Initialize(a);
        GameManager.Enemycs.handnum++;
        item_enemy.Add(item);
        if (!copy)
        {
            GameManager.Enemycs.Combatduck.Remove(a);
        }
        Enemycard_show();
    }
    //使得你可以抽指定id或者指定种类的牌
    public void EnemyCardCreats(int id,int num,bool copy,int notype=0)//按照牌的类型抽牌，若id为0则为随机；若num为1则为抽一张牌；🔗notype则不抽对应的牌类型
    {
        // Enemy counterpart of initID. Only non-copy requests stop on an empty deck, and notype
        // rejection works the same way.
        if (GameManager.Enemycs.Combatduck.Count <= 0 && !copy)
        {
            return;
        }
        if (id == 0)
        {
            //随机抽牌
            id = GameManager.Enemycs.Combatduck[Random.Range(0, GameManager.Enemycs.Combatduck.Count)];
        }
        if (notype != 0)
        {
            int a = 0;
            for (int k = 0; k < GameManager.Enemycs.Combatduck.Count; k++)
            {
                if (SetId(GameManager.Enemycs.Combatduck[k]) != notype)
                {
                    a = 1;
                }
            }
            if (a == 1)
            {
                while (SetId(id) == notype)
                {
                    id = GameManager.Enemycs.Combatduck[Random.Range(0, GameManager.Enemycs.Combatduck.Count)];
                }
            }
            else
            {
                return;
            }


        }
        for (int i = 0; i < num; i++)
        {
            GameObject item = Lom.Pop(false);
            item.transform.SetParent(enemycard, false);
            item.transform.localScale = new Vector2(0.4f, 0.4f);
            item.GetComponent<CardShow>().enabled = false;
            Mycard m = item.GetComponent<Mycard>();
            m.Play = false;
            m.cm = cm;
            m.gm = gm;
            m.rc = this;
            m.copy = copy;
            m.Initialize(id);
            GameManager.Enemycs.handnum++;
            item_enemy.Add(item);
            if (!copy)
            {
                GameManager.Enemycs.Combatduck.Remove(id);
            }
            // Layout runs after each card, so the hand is re-fanned num times.
            Enemycard_show();
        }
    }
    /// <summary>
    /// Resyncs handnum from the list, then fans the cards in one row. Example: 4 cards give
    /// 150/(4+1+1) = 25, capped to 18; 10 cards give 150/14 = 10.
    /// </summary>
    public void Enemycard_show()//排列发牌位置
    {
        GameManager.Enemycs.handnum = item_enemy.Count;
        width = 150 / (GameManager.Enemycs.handnum + GameManager.Enemycs.handnum / 3 + 1);
        if (width > 18)
        {
            width = 18;
        }
        for (int i = 0; i < GameManager.Enemycs.handnum; i++)
        {
            cm.UIMove(item_enemy[i], enemycard.transform.TransformPoint(new Vector3(-width * ((GameManager.Enemycs.handnum - 1) / 2f - i), 0, -i)), 0.1f);

        }
        // The sort by descending priority runs after positions are assigned, so the new order only
        // affects later layouts and readers of item_enemy.
        item_enemy = ListRandom(item_enemy);
    }
    #endregion
    /// <summary>
    /// Sorts the given list in place by ascending cardid and returns that same list object.
    /// </summary>
    private List<libraryes>  ListLib(List<libraryes> myList)//排序图鉴
    {
        List<libraryes> list = myList;
        myList.Sort(delegate (libraryes x, libraryes y)
        {
           return  x.cardid.CompareTo(y.cardid);
            
        }
        );
        return list;
    }
    //分类函数
    public int SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return 0;
        }
        if (iteminfo.itemtype == 7)
        {
            return -1;
        }
        else
        {
            return iteminfo.itemtype;
        }
    }
    /// <summary>
    /// Price from the item info, 0 for an unknown id. int.Parse throws on non-numeric text, and Map
    /// catches that.
    /// </summary>
    public int SetId_money(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return 0;
        }
        return int.Parse(iteminfo.itemmoney);
    }
    #endregion
    //卡牌排序
    public List<GameObject> ListRandom(List<GameObject> myList)
    {
        List<GameObject> list = myList;
        myList.Sort(
            delegate (GameObject x, GameObject y)
            {
               return y.GetComponent<Mycard>().priority.CompareTo(x.GetComponent<Mycard>().priority);
            }
                );
        return list;
    }
    #region//提示
    public void SelectBox_false()//关闭提示
    {
        Selectbox.SetActive(false);
    }
    /// <summary>
    /// State 0 buys: if money is short it shows a warning and stops; otherwise it pays, adds the
    /// card to the library and current deck, lowers stock, empties the shop slot with -1,
    /// reorganizes the shop, closes the panel and saves. State 1 deletes through cs.Delet.
    /// </summary>
    public void SelectBox_true()//确认提示：0为购买rc.cs，1为从卡组删除rc.cs
    {
        if (Selectbox_state == 0)
        {
            if (player.money < cs.money)
            {
                Xinxi_ui._instance.gameObject.SetActive(true);
                Xinxi_ui._instance.text.text = "金币不足";
                return;
            }
            player.money -= cs.money;
            librarycreat(cs.cardid);
            ItemInfo._instance.IteminfoDict[cs.cardid].num--;
            steor.goods_id[cs.cardIndex] = -1;
            steor.Zhengli();
            Storecard_false();
            ItemInfo._instance.SaveGame();
        }
        else if (Selectbox_state == 1)
        {
            cs.Delet();
            SelectBox_false();
        }
    }
    public void Storecard_false()//关闭提示
    {
        // Resets the panel's children by position (text at 1, objects at 2 and 3), so the prefab's
        // child order must stay as it is.
        Card_Show.transform.GetChild(1).GetComponent<Text>().text = "";
        Card_Show.transform.GetChild(2).gameObject.SetActive(false);
        Card_Show.transform.GetChild(3).gameObject.SetActive(false);
        Card_Show.SetActive(false);
    }
    #endregion
    #region//卡组
    //控制卡组选择
    public List<int> Decklist()
    {
        // Editable deck for building and buying, selected by Deckchosse.
        switch (Deckchosse)
        {
            case 1:
                return cardDeck2;
            case 2:
                return cardDeck3;
            case 3:
                return cardDeck4;
            default:
                break;
        }
        return cardDeck1;
    }
    //本局对局卡组
    public void Combdeckchosse(int index)
    {
        // List is a reference type, so deck becomes the chosen cardDeck list itself and changes to
        // one show in the other.
        deck = Deckindexlist(index);
    }
    public List<int> Deckindexlist(int index=-1)//卡组集合
    {//当不输入index为-1，输入index时是地图时查看卡组。
        // Without an argument it follows Deckindex; with one it maps that index the same way.
        if (index == -1)
        {
            switch (Deckindex)
            {
                case 1:
                    return cardDeck2;
                case 2:
                    return cardDeck3;
                case 3:
                    return cardDeck4;
                default:
                    break;
            }
            return cardDeck1;
        }
        else
        {
            switch (index)
            {
                case 1:
                    return cardDeck2;
                case 2:
                    return cardDeck3;
                case 3:
                    return cardDeck4;
                default:
                    break;
            }
            return cardDeck1;
        }
    }
    //卡组开构筑页面开关和打开对应的卡组类型的
    public void Toggle_choosebtn(int index)
    {
        // Only a toggle turning on changes Deckchosse; turning one off leaves the previous choice.
        if (ToggleList[index].isOn)
        {
            Deckchosse = index;
        }
    }
    //计算打出卡牌，重新计算卡组图鉴的牌数量
    public void librarye_num()
    {
        // Resets ducknum to num for every entry, then subtracts one for each copy in the current
        // deck. Example: num 3 with two copies in the deck gives ducknum 1.
        List<int> CardDeck = Decklist();
        for (int i = 0;i<librarys.Count;i++)
        {
            libraryes e = librarys[i];
            e.ducknum = e.num;
            librarys[i] = e;
        }
        for (int i = 0; i < CardDeck.Count; i++)
        {
            libraryes k = librarys.Where(c => c.cardid == CardDeck[i]).FirstOrDefault<libraryes>();
            k.ducknum--;
            librarys[fi.Forindex_libraryes(librarys,CardDeck[i])] = k;
        }
    }
    #endregion
    #region//卡组展示
    //展示卡组
    public void librarye(int type)//生成图鉴可以选择类别，从而卡组排序
    {
        // Builds up to step library cards starting at cindex. Each entry rejected by the type
        // filter extends the loop end by one (while entries remain), so a filtered batch still
        // tries to show step matches. cindex then moves past everything scanned.
        int a = Mathf.Clamp(librarys.Count - cindex, 0, step);//控制批量生成牌的数量
        for (int i = cindex; i < cindex + a; i++)
        {
            if (type == 0)//选牢卡堆
            {
                GameObject item = Lom.LibPop(true);
                item.GetComponent<Mycard>().enabled = false;
                item.GetComponent<SCCtrl>().enabled = true;
                item.transform.SetParent(co.transform, false);
                //不可选时变灰
                item.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                CardShow k = item.GetComponent<CardShow>();
                k.cardid = librarys[i].cardid;
                k.cardIndex = i;
                k.rc = this;
                k.choose_state = true;
                k.Show(librarys[i].cardid);
                k.CardNumUpdate();
                k.chooseAct(true);
                k.Card_show = Card_Show;
            }
            else
                    if (SetId(librarys[i].cardid) == type)//否则按照类型相同生成,与卡组类型无关
            {
                GameObject item = Lom.LibPop(true);
                item.GetComponent<Mycard>().enabled = false;
                item.GetComponent<SCCtrl>().enabled = true;
                item.transform.SetParent(co.transform, false);
                //不可选时变灰
                item.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                CardShow k = item.GetComponent<CardShow>();
                k.cardid = librarys[i].cardid;
                k.cardIndex = i;
                k.rc = this;
                k.choose_state = true;
                k.Show(librarys[i].cardid);
                k.CardNumUpdate();
                k.chooseAct(true);
                k.Card_show = Card_Show;
            }
            else
            if (cindex + a < librarys.Count)//如果没找到就急着＋=
            {
                a++;
            }
        }

        cindex += a;

        chick = false;

    }
    //展示卡组包含的卡
    public void Deck(int type)//生成卡组可以选择类别，从而卡组排序
    {
        // Same batching as librarye over the Deckindex deck, with card count badges hidden. For
        // type -1 rejected cards never extend the loop, so a batch may show fewer than step cards.
        int a = 0;
        a = Mathf.Clamp(Deckindexlist().Count - cindex, 0, step);//控制批量生成牌的数量
        for (int i = cindex; i < cindex + a; i++)
        {
            //生成相同类型与id的牌
            if (type == 0)
            {
                GameObject item = Lom.LibPop(false);
                item.GetComponent<Mycard>().enabled = false;
                item.GetComponent<SCCtrl>().enabled = true;
                item.transform.SetParent(co1.transform, false);
                CardShow k = item.GetComponent<CardShow>();
                k.cardid = Deckindexlist()[i];
                k.cardIndex = i;
                k.rc = this;
                k.choose_state = false;
                k.Cardnum_img.SetActive(false);
                k.chooseAct(true);
                k.Show(Deckindexlist()[i]);
                k.Card_show = Card_Show;
            }
            else
           if (SetId(Deckindexlist()[i]) == type)
            {
                GameObject item = Lom.LibPop(false);
                item.GetComponent<Mycard>().enabled = false;
                item.GetComponent<SCCtrl>().enabled = true;
                item.transform.SetParent(co1.transform, false);
                CardShow k = item.GetComponent<CardShow>();
                k.cardid = Deckindexlist()[i];
                k.cardIndex = i;
                k.rc = this;
                k.Cardnum_img.SetActive(false);
                k.choose_state = false;
                k.Show(Deckindexlist()[i]);
                k.chooseAct(true);
                k.Card_show = Card_Show;
            }
            else
                if (type != -1 && cindex + a < Deckindexlist().Count)
            {
                a++;
            }
        }

        chick = false;
        cindex += a;
    }
    //展示地图
    public void Map(int type)//生成图鉴可以选择类别，从而卡组排序
    {
        // Pages by IteminfoDict key, not list index. On a fresh open, each type jumps to its own
        // starting key, and keys stop below the fixed cap of 905.
        int a = 0;
        int k = 0;
        int d = 0;
        if(cindex ==0)
        {
            switch (type)
            {
                case 1:
                    cindex = 101;
                    break;
                case 2:
                    cindex = 201;
                    break;
                case 3:
                    cindex = 301;
                    break;
                case 4:
                    cindex = 401;
                    break;
                case 6:
                    cindex = 601;
                    break;
                case 9:
                    cindex = 901;
                    break;
                default:
                    break;

            }
        }
        // Batch width is step, or the dictionary size if that is smaller. Missing keys throw
        // inside the try and widen the window by one; entries with price 0 or less are skipped
        // without widening it.
        a = Mathf.Clamp(ItemInfo._instance.IteminfoDict.Count, 0, step);//控制批量生成牌的数量
        for (int i = cindex; i < cindex + a && i < 905; i++)
        {
            try
            {
                k = SetId_money(ItemInfo._instance.IteminfoDict[i].id);
            }catch
            {
                a++;
                continue;
            }
            if(k<=0)
            {
                continue;
            }
            if (type == 0)//选牢卡堆
            {
                GameObject item = Lom.LibPop(false);
                item.GetComponent<Mycard>().enabled = false;
                item.GetComponent<SCCtrl>().enabled = true;
                item.transform.SetParent(co2.transform, false);
                //不可选时变灰
                CardShow l = item.GetComponent<CardShow>();
                l.cardid = ItemInfo._instance.IteminfoDict[i].id;
                d = ItemInfo._instance.IteminfoDict[i].id+1;
                // For a struct list, FirstOrDefault returns a default entry with cardid 0 when the
                // id is not owned, so unowned cards are shown at 0.4 alpha.
                if(librarys.Where(c => c.cardid == ItemInfo._instance.IteminfoDict[i].id).FirstOrDefault().cardid == 0)
                {
                    item.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
                }
                l.cardIndex = i;
                l.rc = this;
                l.choose_state = false;
                l.Cardnum_img.SetActive(false);
                l.chooseAct(false);
                l.Show(ItemInfo._instance.IteminfoDict[i].id);
                l.Card_show = Card_Show;
            }
            else
                    if (SetId(ItemInfo._instance.IteminfoDict[i].id) == type)//否则按照类型相同生成,与卡组类型无关
            {
                GameObject item = Lom.LibPop(false);
                item.GetComponent<Mycard>().enabled = false;
                item.GetComponent<SCCtrl>().enabled = true;
                item.transform.SetParent(co2.transform, false);
                //不可选时变灰
                CardShow l = item.GetComponent<CardShow>();
                l.cardid = ItemInfo._instance.IteminfoDict[i].id;
                d = ItemInfo._instance.IteminfoDict[i].id + 1;
                if (librarys.Where(c => c.cardid == ItemInfo._instance.IteminfoDict[i].id).FirstOrDefault().cardid == 0)
                {
                    item.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
                }
                l.cardIndex = i;
                l.rc = this;
                l.choose_state = false;
                l.Cardnum_img.SetActive(false);
                l.chooseAct(false);
                l.Show(ItemInfo._instance.IteminfoDict[i].id);
                l.Card_show = Card_Show;
            }
        }

        // The cursor resumes after the last shown id. If nothing was shown, d stays 0, and the
        // next call starts again from the type's starting key.
        cindex = d;
        chick = false;
    }
    #endregion
    #region//对局内卡组部分
    /// <summary>
    /// Shows every Combatdeck card from cindex to the end under cm.Deckshowcos in one call, since k
    /// covers all remaining cards, then advances cindex by step.
    /// </summary>
    public void CombatDeck()//查看对局卡组
    {
        int k = 0;
        k = Combatdeck.Count - cindex;
        for (int i = cindex; i < cindex + k; i++)
        {
                GameObject item = Lom.LibPop(false);
                item.GetComponent<Mycard>().enabled = false;
                item.GetComponent<SCCtrl>().enabled = true;
                item.transform.SetParent(cm.Deckshowcos, false);
                CardShow l = item.GetComponent<CardShow>();
            l.cardid = Combatdeck[i];
            l.rc = this;
                l.choose_state = false;
                l.Cardnum_img.SetActive(false);
                l.Show(Combatdeck[i]);
                l.Card_show = Card_Show;
        }

        cindex += step;
    }
    #endregion
}
