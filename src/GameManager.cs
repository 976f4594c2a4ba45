/*
 * Runs one battle as a turn loop. GameAwake resets the player and the lists, brings in the first
 * enemy and starts the player's draw, and roundAwake then opens the player's play phase.
 * Huihejieshu ends that phase, refills and draws for the enemy, and EnemyroundAwake plays
 * affordable enemy cards one at a time. Each played card, from either side, is resolved in
 * roundMediation, which also chains the enemy's next card through EnemyNext. When nothing is
 * affordable, PlayRound returns control to the player. EnemyOver swaps in the next queued enemy or
 * ends the battle, and the over flag then stops every entry point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗流程管理：开局、回合、出牌结算、敌方回合、胜负结算
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so other scripts reach the enemy of the running battle without a reference to this
    /// manager; EnemyEnter replaces it for each new enemy.
    /// </summary>
    public static Enemy Enemycs;//当前敌人
    public GameObject Enemy;//当前敌人物体
    public GameObject Settlementobj;//结算界面
    public Transform historycard;//历史弃牌栈的父对象
    /// <summary>
    /// Card ids of every resolved card in play order, appended by roundMediation and emptied by
    /// GameAwake.
    /// </summary>
    public List<int> historycardList = new List<int>();
    public List<int> xuanzeCardList = new List<int>();//优先抽取的牌
    /// <summary>
    /// Drained at the start of each enemy turn, each id becoming one card through
    /// EnemyCardCreats(id, 1, true).
    /// </summary>
    public List<int> roundcreatcard_enemy = new List<int>();//敌方下回合加入手牌的复制牌
    public GameObject[] xuanzeCard;
    public int xuanzeNum;
    /// <summary>
    /// GameStart while the player draws, RoundUpdate while the player may act, RoundEnd during the
    /// enemy turn, RoundMediation once the battle is decided.
    /// </summary>
    public enum GameState { GameStart, RoundUpdate, RoundEnd, RoundMediation }
    public GameState gs;
    public bool roundstate;//true为玩家回合
    /// <summary>
    /// Set by Sld_speed to twice the slider value.
    /// </summary>
    public float cardplayspeed;
    public Slider sld;//变速条
    public int layer25_num, layer26_num;
    public int[] layer25_play = new int[4];
    public int[] layer26_play = new int[4];
    public Fuben_Button fbs;//当前关卡
    /// <summary>
    /// Counted separately; roundnum_enemy is the value matched against Roundduck entries in
    /// Huihejieshu.
    /// </summary>
    public int roundnum_play, roundnum_enemy;

    CanvasManager cm;
    RotateCard rc;
    Player pl;
    Forindexs.ForIndex fi;
    /// <summary>
    /// Set only by a win or a loss; roundAwake, Huihejieshu, EnemyroundAwake, roundMediation and
    /// EnemyOver all return early once it is true.
    /// </summary>
    bool over;//本场战斗已结束

    /// <summary>
    /// All three components are fetched from this same GameObject, so they must sit together on it,
    /// as MainScene does on the Canvas.
    /// </summary>
    private void Awake()
    {
        cm = GetComponent<CanvasManager>();
        rc = GetComponent<RotateCard>();
        pl = GetComponent<Player>();
        fi = new Forindexs.ForIndex();
    }

    //开局
    public void GameAwake(Fuben_Button fb)
    {
        fbs = fb;
        over = false;
        roundnum_play = 0;
        roundnum_enemy = 0;
        // Lists from the previous battle are cleared so history, priority draws and queued enemy
        // copies do not carry over.
        historycardList.Clear();
        xuanzeCardList.Clear();
        roundcreatcard_enemy.Clear();
        //战斗界面
        cm.CombatUp_UI.SetActive(true);
        cm.CombatDown_UI.SetActive(true);
        cm.UIMove(cm.CombatUp_UI, cm.UpTo1_UI.position);
        cm.UIMove(cm.CombatDown_UI, cm.DownTo1_UI.position);
        //玩家
        pl.armor = pl.breaks = pl.mp_breaks = pl.Wbreaks = 0;
        pl.hp_max = pl.hpold_max;
        pl.mp_max = pl.mpold_max;
        // A copy, so cards added to the battle deck during the fight do not change rc.deck.
        rc.Combatdeck = new List<int>(rc.deck);
        // In exchange mode, hp, mp and deck come from the first enemy prefab of the stage.
        if (fb.exchange)//灵魂对换：玩家使用敌人的血量、魔力和牌组
        {
            Enemy e = fb.EnemyList_Combat[0].GetComponent<Enemy>();
            pl.hp_max = e.hp_max;
            pl.mp_max = e.mp_max;
            rc.Combatdeck = new List<int>(e.duck);
        }
        // Filled after the exchange branch, so the player always starts at full hp and mp of
        // whichever maximum applies.
        pl.hp = pl.hp_max;
        pl.mp = pl.mp_max;
        // EnemyEnter runs first, so pl.Enemycs is already set when the player's states are created
        // and shown.
        EnemyEnter();
        pl.Statecreat();
        pl.Stateshow();
        PlayRound(pl.mycardstart_num);
    }

    //敌人入场并抽起始手牌
    void EnemyEnter()
    {
        // Always the front of EnemyList_Combat; EnemyOver removes the front after each defeat, so
        // the list behaves as a queue.
        Enemy = Instantiate(fbs.EnemyList_Combat[0]);
        Enemy.transform.SetParent(cm.Enemy_UI.transform, false);
        Enemycs = Enemy.GetComponent<Enemy>();
        Enemycs.rc = rc;
        Enemycs.pl = pl;
        Enemycs.gm = this;
        pl.Enemycs = Enemycs;
        // Copied, so cards returned to the bottom during battle leave the prefab's duck unchanged.
        Enemycs.Combatduck = new List<int>(Enemycs.duck);
        if (fbs.exchange)//灵魂对换：敌人使用玩家噩梦通关时的记录
        {
            // Needs a record for this stage id, since Forindex_playXinxi gives -1 otherwise and
            // the indexer would throw; Victory writes one on a difficulty-2 win.
            RotateCard.PlayDeck pd = rc.playXinxi[fi.Forindex_playXinxi(rc.playXinxi, fbs.id)];
            Enemycs.hp_max = pd.hpold_max;
            // mp starts full at the recorded maximum.
            Enemycs.mp_max = Enemycs.mp = pd.mpold_max;
            Enemycs.Combatduck = new List<int>(pd.deck);
            Enemycs.State_Start = new List<int>(pd.State_Start);
        }
        rc.Enemylength = Enemycs.cardstart_num;
        rc.EnemyCardCreat();
    }

    //玩家回合开始抽牌，抽完后roundAwake
    void PlayRound(int num)
    {
        roundstate = true;
        gs = GameState.GameStart;
        rc.length = num;
        // With nothing to draw, the draw step is skipped and the play phase opens at once;
        // otherwise rc.init draws rc.length cards.
        if (rc.length <= 0 || rc.Combatdeck.Count <= 0)
        {
            rc.length = 0;
            roundAwake();
            return;
        }
        rc.init();
    }

    //玩家出牌阶段
    public void roundAwake()
    {
        if (over)
            return;
        gs = GameState.RoundUpdate;
        roundnum_play++;
        // Refills by the difference, e.g. mp 1 of 3 gives Mp_update(2); mp at or above the maximum
        // is left alone.
        if (pl.mp < pl.mp_max)
            pl.Mp_update(pl.mp_max - pl.mp);
        rc.cardShow(1);
    }

    //回合结束按钮
    public void Huihejieshu()
    {
        // Only the player's RoundUpdate passes, so repeated clicks or clicks during the draw or
        // the enemy turn do nothing.
        if (over || !roundstate || gs != GameState.RoundUpdate)
            return;
        gs = GameState.RoundEnd;
        rc.cardShow(0);
        roundstate = false;
        //敌方回合
        roundnum_enemy++;
        if (Enemycs.mp < Enemycs.mp_max)
            Enemycs.Mp_update(Enemycs.mp_max - Enemycs.mp);
        // Queued copies enter the enemy hand before the regular draw.
        for (int i = 0; i < roundcreatcard_enemy.Count; i++)
        {
            rc.EnemyCardCreats(roundcreatcard_enemy[i], 1, true);
        }
        roundcreatcard_enemy.Clear();
        // Adds scheduled cards when both the round and the difficulty match; in MainScene the wolf
        // gains card 2 on its second turn at difficulty 0.
        for (int i = 0; i < Enemycs.Roundduck.Count; i++)
        {
            if (Enemycs.Roundduck[i].Round == roundnum_enemy && Enemycs.Roundduck[i].difficulty == fbs.dis)
                Enemycs.Combatduck.AddRange(Enemycs.Roundduck[i].Duckcard);
        }
        // After the start hand, the enemy draws cardnum cards each turn.
        rc.Enemylength = Enemycs.cardnum;
        rc.EnemyCardCreat();
        EnemyroundAwake();
    }

    //变速条
    public void Sld_speed()
    {
        // A slider running from 0 to 1 maps to 0 to 2; MainScene's starting value 0.25 gives the
        // 0.5 it also sets directly.
        cardplayspeed = sld.value * 2;
    }

    //敌方按优先级出一张付得起的牌，没有则回到玩家回合
    public void EnemyroundAwake()
    {
        if (over || roundstate)
            return;
        // Scans the hand in item_enemy order and plays the first affordable card. mp_breaks raises
        // the budget, e.g. mp 2, cost 3, mp_breaks 1 gives 0, which is playable.
        for (int i = 0; i < rc.item_enemy.Count; i++)
        {
            Mycard m = rc.item_enemy[i].GetComponent<Mycard>();
            if (Enemycs.mp - m.magic + Enemycs.mp_breaks >= 0)
            {
                m.enemy_card();
                // Returns after one card; the loop resumes through EnemyNext once roundMediation
                // has handled an enemy card during the enemy turn.
                return;
            }
        }
        // An empty hand, or no affordable card, hands the turn back with a draw of mycard_num.
        PlayRound(pl.mycard_num);
    }

    //出牌结算
    public void roundMediation(Mycard card)
    {
        if (over)
            return;
        // Play marks whose card this is, so the cost and every effect below go to the owner or to
        // the opponent accordingly.
        bool play = card.Play;
        if (play)
            pl.Mp_update(-card.magic);
        else
            Enemycs.Mp_update(-card.magic);
        // Types 0, 5, 7 and 8 deal physical damage and 3 magic damage to the opponent, 2 heals the
        // owner, 1, 4 and 9 apply a state with damage as its amount, and 6 draws that many cards.
        // Any other type only pays its cost and goes to history.
        switch (card.cardtype)
        {
            case 0:
            case 5:
            case 7:
            case 8://物理攻击
                if (play)
                {
                    Enemycs.Hp_update(-card.damage, true, true);
                    Attackeffict.instance.EffectCreat(0, Enemy.transform.position);
                }
                else
                {
                    pl.Hp_update(-card.damage, false, true);
                    Attackeffict.instance.EffectCreat(0, pl.txtcos.position);
                }
                break;
            case 3://魔法攻击
                if (play)
                    Enemycs.Hp_update(-card.damage, true, false);
                else
                    pl.Hp_update(-card.damage, false, false);
                break;
            case 2://回血
                if (play)
                    pl.Hp_update(card.damage, true);
                else
                    Enemycs.Hp_update(card.damage, false);
                break;
            case 1:
            case 4:
            case 9://状态
                if (play)
                    pl.Stateperfab_creat(card.cardID, (int)card.damage);
                else
                    Enemycs.Stateperfab_creat(card.cardID, (int)card.damage);
                break;
            case 6://抽牌
                if (play)
                    rc.initID(0, false, (int)card.damage);
                else
                    rc.EnemyCardCreats(0, (int)card.damage, false);
                break;
        }
        //历史弃牌栈
        historycardList.Add(card.cardID);
        // Each resolved card gets a pooled copy in the history panel, with Mycard off so it cannot
        // be played and SCCtrl on.
        GameObject item = ListObjManager._instance.LibPop(false);
        item.GetComponent<Mycard>().enabled = false;
        item.GetComponent<SCCtrl>().enabled = true;
        item.transform.SetParent(historycard, false);
        CardShow cs = item.GetComponent<CardShow>();
        cs.cardid = card.cardID;
        cs.rc = rc;
        cs.choose_state = false;
        cs.Cardnum_img.SetActive(false);
        cs.Show(card.cardID);
        cs.Card_show = rc.Card_Show;
        //没有消除的牌回到牌堆底
        if (card.remove != 1 && !card.copy)
        {
            if (play)
                rc.Combatdeck.Add(card.cardID);
            else
                Enemycs.Combatduck.Add(card.cardID);
        }
        // Checked again because over may have been set while the effects above ran.
        if (over)
            return;
        if (play)
        {
            gs = GameState.RoundUpdate;
            rc.cardShow(1);
        }
        else if (!roundstate)
        {
            //等卡牌销毁后手牌重新排列再出下一张
            StartCoroutine(EnemyNext());
        }
    }
    IEnumerator EnemyNext()
    {
        yield return null;
        EnemyroundAwake();
    }

    //胜负判定
    public void EnemyOver()
    {
        if (over)
            return;
        // Enemy death is tested first, so when both sides are at 0 hp the enemy counts as
        // defeated.
        if (Enemycs.hp <= 0)
        {
            fbs.EnemyList_Combat.RemoveAt(0);
            if (fbs.EnemyList_Combat.Count > 0)//下一个敌人
            {
                // Walked from the last child back, so each Push that moves a child away leaves the
                // lower indices still to visit unchanged.
                for (int i = rc.enemycard.childCount - 1; i >= 0; i--)
                {
                    rc.Lom.Push(rc.enemycard.GetChild(i).gameObject, false);
                }
                rc.item_enemy.Clear();
                // Iterated in reverse, which stays correct even if Num(0) removes the entry from
                // the list.
                for (int i = Enemycs.Stateprefabe_obj.Count - 1; i >= 0; i--)
                {
                    Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().Num(0);
                }
                Destroy(Enemy);
                EnemyEnter();
                // The player's existing states are repointed at the new enemy instance.
                for (int i = 0; i < pl.Stateprefabe_obj.Count; i++)
                {
                    pl.Stateprefabe_obj[i].GetComponent<Player_State>().em = Enemycs;
                }
                // If the enemy died on its own turn, the player's turn starts with a normal draw.
                if (!roundstate)
                    PlayRound(pl.mycard_num);
                return;
            }
            Victory();
        }
        else if (pl.hp <= 0)
        {
            over = true;
            gs = GameState.RoundMediation;
            Settlement_show().Show(0, 0, fbs, "失败");
        }
    }

    void Victory()
    {
        over = true;
        gs = GameState.RoundMediation;
        // The level before the rewards, so the settlement shows the new level only if it rose, and
        // 0 otherwise.
        int lv = pl.Lv;
        pl.money += fbs.money;
        pl.ex += fbs.ex;
        pl.Stateshow();
        Guanka_UI gu = Settlementobj.GetComponent<Settlement>().gu;
        // Stage ids start at 1, hence id - 1; dis indexes the three difficulty flags.
        gu.Gkcompler[fbs.id - 1].compler[fbs.dis] = true;
        //解锁本副本下一关，最后一关则解锁下一副本的第一关
        int nums = fbs.id;
        // Subtracting the stage counts of earlier chapters turns the 1-based id into the 0-based
        // index of the next stage in the current chapter. With MainScene's data, winning stage 1
        // in chapter 0 gives 1 and unlocks stage 2. Winning stage 2 gives 2, which is not below
        // the chapter's 2 entries, so chapter 1 and its first stage unlock.
        for (int k = 0; k < gu.Fb; k++)
        {
            nums -= gu.Gk_cos[k].transform.childCount;
        }
        if (nums < gu.Gklock[gu.Fb].Gklock.Count)
        {
            gu.Gklock[gu.Fb].Gklock[nums] = false;
        }
        else if (gu.Fb + 1 < gu.Fblock.Count)
        {
            gu.Fblock[gu.Fb + 1] = false;
            gu.Gklock[gu.Fb + 1].Gklock[0] = false;
        }
        // A difficulty-2 win stores a snapshot of the player and deck, replacing any earlier
        // record for the stage. EnemyEnter reads this snapshot in exchange mode.
        if (fbs.dis == 2)//噩梦通关记录
        {
            RotateCard.PlayDeck pd = new RotateCard.PlayDeck
            {
                fbid = fbs.id,
                lv = pl.Lv,
                speed = pl.speed,
                hpold_max = pl.hpold_max,
                mpold_max = pl.mpold_max,
                mycard_num = pl.mycard_num,
                mycardstart_num = pl.mycardstart_num,
                State_Start = new List<int>(pl.State_Start),
                deck = new List<int>(rc.deck)
            };
            int index = fi.Forindex_playXinxi(rc.playXinxi, fbs.id);
            if (index == -1)
                rc.playXinxi.Add(pd);
            else
                rc.playXinxi[index] = pd;
        }
        Settlement_show().Show(fbs.ex, fbs.money, fbs, "胜利", pl.Lv > lv ? pl.Lv : 0);
    }

    /// <summary>
    /// Shared by both outcomes: shows the settlement panel, moves it to Middle_UI and returns its
    /// component.
    /// </summary>
    Settlement Settlement_show()
    {
        Settlementobj.SetActive(true);
        cm.UIMove(Settlementobj, cm.Middle_UI.position);
        return Settlementobj.GetComponent<Settlement>();
    }
}
