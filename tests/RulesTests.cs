/*
 * Drives the game's combat, progression, shop, stage-menu, settlement and save code directly
 * through the GameTest fixture, then asserts on the fields and UI texts that the code changes.
 * Most facts first build a fresh game with NewGame, and many also enter a combat with StartStage.
 * The static helpers read the same shared singletons the game code writes to: the message popup,
 * the item table and the stage data. Delayed effects such as floating text, fades, enemy turns and
 * popup timeouts are awaited with Wait or Host.Frame before checking. Most facts end by asserting
 * that no errors were logged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths under the jobs: damage and healing, states, levels, the shop,
/// upgrades, stage locks, rewards, saving and the end of a combat.
/// </summary>
public class RulesTests : GameTest
{
    /// <summary>
    /// Text of the shared message popup; the refusal tests read it right after the refused call.
    /// </summary>
    static string Msg => Xinxi_ui._instance.text.text;
    /// <summary>
    /// Whether the popup object is active; it is expected true after a refusal and false again once
    /// a few seconds have been waited out, as at 466 and 522.
    /// </summary>
    static bool MsgShown => Xinxi_ui._instance.gameObject.activeSelf;
    /// <summary>
    /// Stage data held by ItemInfo. Below, Gkcompler[stage].compler[difficulty] holds completion
    /// flags, Gklock[chapter].Gklock[stage] holds lock flags and Fblock[chapter] holds chapter
    /// locks.
    /// </summary>
    static Guanka_UI Gu => ItemInfo._instance.gu;
    /// <summary>
    /// The shared item table keyed by card id; tests change stock (num), the price string
    /// (itemmoney), the shop weight (target) and damage on it directly.
    /// </summary>
    static Dictionary<int, Items> Dict => ItemInfo._instance.IteminfoDict;
    /// <summary>
    /// Save file location; tests check whether it exists to learn whether an action wrote a save.
    /// </summary>
    string SavePath => Path.Combine(dataPath, "Resources", "Bybin.txt");

    /// <summary>
    /// Returns the Player_State of the first icon with the given id. First throws when no icon
    /// matches, so call it only while that state is applied; with two non-stacking icons of one id
    /// it returns the earlier one.
    /// </summary>
    static Player_State Icon(List<GameObject> icons, int id) =>
        icons.Select(o => o.GetComponent<Player_State>()).First(p => p.id == id);

    /// <summary>
    /// Number of state entries with this id: 1 for a stacking state however often it was applied,
    /// one per application for a non-stacking one.
    /// </summary>
    static int Count(List<State_num> states, int id) => states.Count(s => s.id == id);

    /// <summary>
    /// Texts of the active Text children under a transform, used on txtcos to read floating numbers
    /// and messages. Inactive children are skipped, so a before/after count compares only what is
    /// shown.
    /// </summary>
    static string[] Floating(Transform t) =>
        Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i))
            .Where(c => c.gameObject.activeSelf && c.GetComponent<Text>() != null)
            .Select(c => c.GetComponent<Text>().text).ToArray();

    /// <summary>
    /// Stage button by its id, found among the host's behaviours; stage 2 is the one carrying stage
    /// state 4003 below.
    /// </summary>
    static Fuben_Button Stage(int id) => Host.Behaviours.OfType<Fuben_Button>().First(f => f.id == id);

    /// <summary>
    /// Collection entry for a card id; throws if the card is not owned.
    /// </summary>
    static RotateCard.libraryes Owned(List<RotateCard.libraryes> l, int id) => l.First(c => c.cardid == id);

    [Fact]
    public void Player_hits_go_through_armour_breaks_and_shields_and_heals_obey_the_bans()
    {
        NewGame();
        StartStage();
        // StartStage leaves the player at 30 hp, which every later number in this fact starts
        // from.
        Assert.Equal(30, pl.hp);

        // armour 3, physical hit 5: armour is spent, the overflow of 2 reaches hp
        pl.Stateperfab_creat(901, 3);
        pl.Hp_update(-5, false, true);
        Assert.Equal(28, pl.hp);
        Assert.Equal(0, pl.armor);
        Assert.Equal(0, Count(pl.State, 901));
        Assert.Equal("28/30", pl.hp_txt.text);

        // a magic hit skips the armour; a physical hit of the armour's size only empties it
        pl.Stateperfab_creat(901, 4);
        // Magic: 28 - 3 = 25, and the 4 armour stays.
        pl.Hp_update(-3, false, false);
        Assert.Equal(25, pl.hp);
        Assert.Equal(4, pl.armor);
        // Physical 4 against armour 4: the whole hit is absorbed, hp stays 25, and the armour
        // state is removed because it reached 0.
        pl.Hp_update(-4, false, true);
        Assert.Equal(25, pl.hp);
        Assert.Equal(0, pl.armor);
        Assert.Equal(0, Count(pl.State, 901));

        // breaks shrink hits, and a hit smaller than the breaks is clamped to 0, not a heal
        pl.Stateperfab_creat(2008, 2);
        // 2008 applied with 2 gives breaks 2, so 5 becomes 3 and hp goes 25 -> 22.
        pl.Hp_update(-5, false, true);
        Assert.Equal(22, pl.hp);
        // 1 - 2 = -1 would heal; the result is clamped to 0 and hp stays 22.
        pl.Hp_update(-1, false, true);
        Assert.Equal(22, pl.hp);

        // 312 zeroes every hit
        pl.Stateperfab_creat(312, 1);
        pl.Hp_update(-10, false, true);
        Assert.Equal(22, pl.hp);
        // Num(0) removes the state and its icon, so later hits in this fact run without 312.
        Icon(pl.Stateprefabe_obj, 312).Num(0);

        // 2014 without armour turns the hit (after breaks: 3) into armour, hp untouched
        pl.Stateperfab_creat(2014, 1);
        // Breaks still come first: 5 - 2 = 3, and that 3 becomes a new 901 entry instead of
        // damage.
        pl.Hp_update(-5, false, true);
        Assert.Equal(22, pl.hp);
        Assert.Equal(3, pl.armor);
        Assert.Equal(3, pl.State.First(s => s.id == 901).num);
        // The 3 armour remains after 2014 is removed; the heals below do not touch armour.
        Icon(pl.Stateprefabe_obj, 2014).Num(0);

        // 126 cancels healing without a word
        pl.Stateperfab_creat(126, 1);
        // Floating texts are counted before the heal so the test can show that a blocked heal adds
        // none.
        int shown = Floating(pl.txtcos).Length;
        pl.Hp_update(5, true);
        Assert.Equal(22, pl.hp);
        Assert.Equal(shown, Floating(pl.txtcos).Length);
        Icon(pl.Stateprefabe_obj, 126).Num(0);

        // without bans healing works and clamps at hp_max
        pl.Hp_update(5, true);
        Assert.Equal(27, pl.hp);
        Assert.Contains("+5", Floating(pl.txtcos));
        // 27 + 10 = 37 is clamped to hp_max 30.
        pl.Hp_update(10, true);
        Assert.Equal(30, pl.hp);
        Assert.Equal("30/30", pl.hp_txt.text);

        // on 村庄深处 (stage state 4003) healing is refused with 禁疗 (breaks 2 still apply)
        pl.Hp_update(-4, false, false);
        Assert.Equal(28, pl.hp);
        // Assigning the stage to gm.fbs is what brings its Gk_State list into the heal rule.
        gm.fbs = Stage(2);
        Assert.Contains(4003, gm.fbs.Gk_State);
        // Unlike 126, this ban shows a floating message, and the hp text keeps its earlier value.
        pl.Hp_update(5, true);
        Assert.Equal(28, pl.hp);
        Assert.Contains("禁疗", Floating(pl.txtcos));
        Assert.Equal("28/30", pl.hp_txt.text);
        NoErrors();
    }

    [Fact]
    public void Enemy_hits_go_through_armour_and_312_and_126_bans_its_healing()
    {
        NewGame();
        StartStage();
        // Enemycs is the static current enemy; this stage's first enemy has 8 hp.
        Enemy e = GameManager.Enemycs;
        Assert.Equal(8, e.hp);

        e.Stateperfab_creat(901, 3);
        e.Hp_update(-5, true, true);
        Assert.Equal(6, e.hp);
        Assert.Equal(0, e.armor);
        Assert.Equal(0, Count(e.State, 901));
        Assert.Equal("6/8", e.hp_txt.text);

        e.Stateperfab_creat(901, 2);
        // Magic: 6 - 3 = 3, and the 2 armour is untouched.
        e.Hp_update(-3, true, false);
        Assert.Equal(3, e.hp);
        Assert.Equal(2, e.armor);

        e.Stateperfab_creat(312, 1);
        // 312 cancels the physical hit before armour is reached, so both hp 3 and armour 2 stay.
        e.Hp_update(-4, true, true);
        Assert.Equal(3, e.hp);
        Assert.Equal(2, e.armor);
        Icon(e.Stateprefabe_obj, 312).Num(0);

        e.Stateperfab_creat(126, 1);
        // The blocked heal also leaves the hp text unchanged.
        e.Hp_update(4, false);
        Assert.Equal(3, e.hp);
        Assert.Equal("3/8", e.hp_txt.text);
        Icon(e.Stateprefabe_obj, 126).Num(0);

        // 3 + 10 is clamped to hp_max 8.
        e.Hp_update(10, false);
        Assert.Equal(8, e.hp);
        Assert.Equal("8/8", e.hp_txt.text);
        // Healing to full must not open the settlement panel; only an enemy's death is expected to
        // do that.
        Assert.False(gm.Settlementobj.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Mana_counters_of_117_and_the_enemy_side_2004_and_2022()
    {
        NewGame();
        StartStage();
        Enemy e = GameManager.Enemycs;
        // Trace: with mp 2, losing 5 counts only 2 on the 117 counter, the mana actually removed.
        pl.Stateperfab_creat(117, 1);
        pl.mp = 2;
        pl.Mp_update(-5);
        Assert.Equal(2, Icon(pl.Stateprefabe_obj, 117).mpminuscount_play);  // only the mana there was

        e.hp_max = e.hp = 50;
        e.Stateperfab_creat(117, 1);
        Player_State counter = Icon(e.Stateprefabe_obj, 117);
        // From mp_max - 1, gaining 2 counts 1, because mana stops at mp_max.
        e.mp = e.mp_max - 1;
        e.Mp_update(2);
        Assert.Equal(1, counter.mpcount_enemy);  // only the mana gained
        e.mp = 2;
        e.Mp_update(-1);
        Assert.Equal(1, counter.mpminuscount_enemy);
        // the third mana lost hits the enemy for 6, once more for each 2004 it holds
        e.Stateperfab_creat(2004, 1);
        e.mp = 2;
        // Losing 2 more brings the lost total past the third mana. Trace: 6 damage, plus 6 more
        // for the one 2004, so 50 - 12 = 38. The wait lets the delayed damage land.
        e.Mp_update(-2);
        Wait(0.5f);
        Assert.Equal(38, e.hp);

        // the enemy's 2022 adds its random state to the enemy each round
        e.enemyname = "魔王";
        // The third argument is passed as 1 as the test calls it. Then the enemy round counter is
        // advanced directly and a short wait lets the state act.
        e.Stateperfab_creat(2022, 1, 1);
        int mine = pl.State.Count, its = e.State.Count;
        gm.roundnum_enemy++;
        Wait(0.1f);
        // The random state must land only on the enemy: the player's count is unchanged and the
        // enemy gains exactly one entry.
        Assert.Equal(mine, pl.State.Count);
        Assert.Equal(its + 1, e.State.Count);
        NoErrors();
    }

    [Fact]
    public void Draws_by_type_and_id_lay_out_the_new_card_and_copies_fade_in()
    {
        NewGame();
        StartStage();
        // Cards are added to the combat deck so that the type-3 draw and the id-201 draw find
        // something to take.
        rc.Combatdeck.AddRange(new[] { 301, 201 });
        rc.initType(3, false);
        // After a draw the player's card count mirrors the hand size.
        Assert.Equal(rc.item.Count, pl.mycard);
        // The hand anchor x is width * (n - 1) / 2. Trace: with 4 cards and width 100 it is 150;
        // it is recomputed after every draw.
        Assert.Equal(rc.width * (rc.item.Count - 1) / 2f, cm.card_pos.localPosition.x);
        rc.initID(201, false, 1);
        Assert.Equal(rc.width * (rc.item.Count - 1) / 2f, cm.card_pos.localPosition.x);

        // A draw flagged as a copy starts with a fade; after 3 seconds its Image is expected to
        // use lm[0].
        rc.initID(1, true, 1);
        Mycard copy = rc.item.Last().GetComponent<Mycard>();
        Wait(3);
        Assert.Same(copy.lm[0], copy.GetComponent<Image>().material);
        // With the combat deck emptied, a draw request adds nothing and does not throw.
        rc.Combatdeck.Clear();
        int hand = rc.item.Count;
        rc.initID(0, true, 1);
        Assert.Equal(hand, rc.item.Count);
        NoErrors();
    }

    [Fact]
    public void Stacking_states_share_one_icon_others_get_a_new_one_and_Num0_removes_them()
    {
        NewGame();
        StartStage();
        int icons = pl.Stateprefabe_obj.Count;

        // Trace: 2 + 3 goes into a single entry of 5 with one icon showing "5".
        pl.Stateperfab_creat(414, 2);
        pl.Stateperfab_creat(414, 3);
        Assert.Equal(1, Count(pl.State, 414));
        Assert.Equal(5, pl.State.First(s => s.id == 414).num);
        Player_State strength = Icon(pl.Stateprefabe_obj, 414);
        Assert.Equal(5, strength.num);
        Assert.Equal("5", strength.text.text);

        // Repeated 2008 and 901 also stack: breaks 1 + 1 = 2 and armour 2 + 3 = 5, with three
        // icons added in all.
        pl.Stateperfab_creat(2008, 1);
        pl.Stateperfab_creat(2008, 1);
        Assert.Equal(1, Count(pl.State, 2008));
        Assert.Equal(2, pl.breaks);
        pl.Stateperfab_creat(901, 2);
        pl.Stateperfab_creat(901, 3);
        Assert.Equal(1, Count(pl.State, 901));
        Assert.Equal(5, pl.armor);
        Assert.Equal(icons + 3, pl.Stateprefabe_obj.Count);

        // 312 does not stack: a second icon, and a single stack shows no number
        pl.Stateperfab_creat(312, 1);
        pl.Stateperfab_creat(312, 1);
        Assert.Equal(2, Count(pl.State, 312));
        Assert.Equal(icons + 5, pl.Stateprefabe_obj.Count);
        Assert.Equal("", Icon(pl.Stateprefabe_obj, 312).text.text);
        Assert.Equal(pl.State.Count, pl.Stateprefabe_obj.Count);

        // Num(0) removes both the list entry and the icon, and deactivates the icon object.
        strength.Num(0);
        Assert.Equal(0, Count(pl.State, 414));
        Assert.DoesNotContain(strength.gameObject, pl.Stateprefabe_obj);
        Assert.False(strength.gameObject.activeSelf);
        // Zeroing one 312 icon removes only one of the two entries, and the entry and icon counts
        // stay equal.
        Icon(pl.Stateprefabe_obj, 312).Num(0);
        Assert.Equal(1, Count(pl.State, 312));
        Assert.Equal(pl.State.Count, pl.Stateprefabe_obj.Count);

        // the enemy's side follows the same rules
        Enemy e = GameManager.Enemycs;
        e.Stateperfab_creat(2008, 1);
        e.Stateperfab_creat(2008, 1);
        Assert.Equal(1, Count(e.State, 2008));
        Assert.Equal(2, e.breaks);
        Player_State eb = Icon(e.Stateprefabe_obj, 2008);
        Assert.Equal("2", eb.text.text);
        eb.Num(0);
        Assert.Equal(0, Count(e.State, 2008));
        // The enemy held no icons before this step, so zeroing its only state leaves the icon list
        // empty.
        Assert.Empty(e.Stateprefabe_obj);
        NoErrors();
    }

    [Fact]
    public void Stateshow_levels_up_in_a_loop_and_clamps_hp_and_mp()
    {
        // No NewGame here: the wait and ButtonUp(0) reach the start choice, and Start_state(2)
        // picks the start that gives 30 + 5 = 35 hp and 2 + 1 = 3 mp.
        Wait(2);
        cm.ButtonUp(0);
        pl.Start_state(2);  // pu[1]: hp +5, mp +1 per level
        Wait(1);
        Assert.Equal(35, pl.hpold_max);
        Assert.Equal(3, pl.mpold_max);

        // 75 ex from Lv 1 (ex_max 10): 10 + 20 + 40 = 70 spent, Lv 4, 5 left
        pl.ex = 75;
        // Each level adds 5 max hp and 1 max mp: 35 + 3 * 5 = 50 and 3 + 3 = 6, and ex_max doubles
        // each level, 10 -> 80.
        pl.Stateshow();
        Assert.Equal(4, pl.Lv);
        Assert.Equal(5, pl.ex);
        Assert.Equal(80, pl.ex_max);
        Assert.Equal(50, pl.hpold_max);
        Assert.Equal(6, pl.mpold_max);
        Assert.Equal(3, pl.speed);        // Lv 3 (odd) and Lv 4
        Assert.Equal(3, pl.mycard_num);   // Lv 4 only

        // on to Lv 10: odd 5, 7, 9 add speed; 8 and 10 add a card and speed; 6 adds nothing
        pl.ex += 80 + 160 + 320 + 640 + 1280 + 2560 - 5;
        pl.Stateshow();
        Assert.Equal(10, pl.Lv);
        Assert.Equal(0, pl.ex);
        Assert.Equal(5120, pl.ex_max);
        Assert.Equal(80, pl.hpold_max);
        Assert.Equal(12, pl.mpold_max);
        Assert.Equal(8, pl.speed);
        Assert.Equal(5, pl.mycard_num);

        // Current hp and mp are clamped against hp_max and mp_max, which are still 35 and 3 here
        // although the old maxima grew, and negative mp is raised to 0.
        pl.hp = 99.7f;
        pl.mp = -3;
        pl.Stateshow();
        Assert.Equal(35, pl.hp);
        Assert.Equal(0, pl.mp);
        Assert.Equal("35/35", pl.hp_txt.text);
        Assert.Equal("0/3", pl.mp_txt.text);
        // The hp text truncates 12.7 to 12 instead of rounding it.
        pl.hp = 12.7f;
        pl.Stateshow();
        Assert.Equal("12/35", pl.hp_txt.text);
        NoErrors();
    }

    [Fact]
    public void Shop_weights_rolls_and_refusals()
    {
        NewGame();
        cm.UsualRight(true);
        Wait(1);
        Steor steor = cm.UsualRight_UI.GetComponent<Steor>();
        // Opening the shop leaves the weighted list empty until probabilityList_Creat builds it.
        Assert.Empty(steor.probabilityList);

        // 301 sold out, 2 priced above Lv 1's cap (100), 414 without weight (target 0)
        Dict[301].num = 0;
        Dict[2].itemmoney = "150";
        Dict[414].target = 0;
        steor.probabilityList_Creat();
        // Each kept item gets a range [scope_min, scope_max) that continues the running total.
        // Trace: weights 3, 15, 6 and 8 give 0-3, 3-18, 18-24 and 24-32.
        Assert.Equal(new[] { 101, 201, 601, 901 }, steor.probabilityList.Select(p => p.id));
        Assert.Equal(new[] { 0, 3, 18, 24 }, steor.probabilityList.Select(p => p.scope_min));
        Assert.Equal(new[] { 3, 18, 24, 32 }, steor.probabilityList.Select(p => p.scope_max));
        pl.Lv = 0;  // a save's default level has Lv 1's cap
        steor.probabilityList.Clear();
        steor.probabilityList_Creat();
        Assert.Equal(new[] { 101, 201, 601, 901 }, steor.probabilityList.Select(p => p.id));

        // Trace: at Lv 3 item 2 (price 150) fits the cap and comes first with range 0-6, moving
        // the total to 32 + 6 = 38.
        pl.Lv = 3;  // cap 150
        steor.probabilityList.Clear();
        steor.probabilityList_Creat();
        Assert.Equal(2, steor.probabilityList[0].id);
        Assert.Equal(6, steor.probabilityList[0].scope_max);
        Assert.Equal(38, steor.probabilityList.Last().scope_max);
        // Level and price are restored so the SetId and purchase checks below use Lv 1 rules.
        pl.Lv = 1;
        Dict[2].itemmoney = "100";

        // SetId gives -1 for id 5 and 0 for the refused ids; only an accepted id goes on to the
        // weighted roll.
        Assert.Equal(-1, steor.SetId(5));
        Assert.Equal(0, steor.SetId(1));    // free
        Assert.Equal(0, steor.SetId(301));  // out of stock
        Assert.Equal(0, steor.SetId(414));  // no weight
        // a valid id only opens the roll; the offer comes from the weights
        steor.probabilityList.Clear();
        // A one-entry list covering 0-8 makes the roll's result certain: 901.
        steor.probabilityList.Add(new BATTLE.ProbabilityType { id = 901, scope_min = 0, scope_max = 8 });
        Assert.Equal(901, steor.SetId(201));
        steor.probabilityList.Clear();

        // a paid re-roll below 20 gold is refused
        pl.money = 19;
        steor.StoreUpdate(false);
        Assert.True(MsgShown);
        Assert.Equal("金币不足！", Msg);
        Assert.Equal(19, pl.money);
        Assert.Equal(0, steor.cos.childCount);
        Host.Frame();
        Assert.Equal("19", steor.MoneyTxt.text);

        // A paid re-roll costs 20: 100 -> 80, and six cards are shelved.
        pl.money = 100;
        steor.StoreUpdate(false);
        Assert.Equal(80, pl.money);
        Assert.Equal(6, steor.cos.childCount);
        // Every shelved id must come from the weighted list.
        Assert.All(steor.goods_id, id => Assert.Contains(id, steor.probabilityList.Select(p => p.id)));
        Assert.All(rc.Lom.steorlist, Assert.Null);  // the shelf cards are out of their slots
        Host.Frame();

        // buying with too little money: refused, nothing changes
        CardShow card = steor.cos.GetChild(0).GetComponent<CardShow>();
        card.StoreUp();
        Assert.True(rc.Card_Show.activeSelf);
        Assert.Equal("购买该卡牌需要花费￥" + card.money, rc.Card_Show.transform.GetChild(1).GetComponent<Text>().text);
        int id = card.cardid, stock = Dict[id].num, owned = rc.librarys.Count;
        int[] goods = steor.goods_id.ToArray();
        List<int> deck = rc.cardDeck1.ToList();
        // One coin short of the price: the purchase must leave money, stock, collection, shelf and
        // deck unchanged.
        pl.money = card.money - 1;
        rc.SelectBox_true();
        Assert.Equal("金币不足", Msg);
        Assert.Equal(card.money - 1, pl.money);
        Assert.Equal(stock, Dict[id].num);
        Assert.Equal(owned, rc.librarys.Count);
        Assert.Equal(goods, steor.goods_id);
        Assert.Equal(deck, rc.cardDeck1);
        Assert.Equal(6, steor.cos.childCount);
        NoErrors();
    }

    [Fact]
    public void ForIndex_lookups_and_chance_bounds()
    {
        var fi = new Forindexs.ForIndex();
        var states = new List<State_num> { new State_num { id = 5 }, new State_num { id = 9 } };
        // Forindex returns the index of the first matching id, or -1, including on an empty list.
        Assert.Equal(1, fi.Forindex(states, 9));
        Assert.Equal(-1, fi.Forindex(states, 7));
        Assert.Equal(-1, fi.Forindex(new List<State_num>(), 9));
        Assert.Equal(2, fi.Forindex_libraryes(rc.librarys, 301));
        Assert.Equal(-1, fi.Forindex_libraryes(rc.librarys, 2));
        var records = new List<RotateCard.PlayDeck> { new RotateCard.PlayDeck { fbid = 3 }, new RotateCard.PlayDeck { fbid = 1 } };
        Assert.Equal(1, fi.Forindex_playXinxi(records, 1));
        Assert.Equal(-1, fi.Forindex_playXinxi(records, 2));
        // 300 tries make it very likely that a boundary slip in Chance would show: 0 must never
        // succeed and 100 must always succeed.
        for (int i = 0; i < 300; i++)
        {
            Assert.False(fi.Chance(0));
            Assert.True(fi.Chance(100));
        }
    }

    [Fact]
    public void Attack_upgrade_and_deck_slot_purchases_refuse_and_charge()
    {
        NewGame();
        // The new game starts with 500 money; the refusals below must leave it there.
        ItemInfo ii = ItemInfo._instance;

        // card 1 deals 3: below level 4 it cannot be raised
        pl.Lv = 3;
        ii.Dicupdate(1);
        Assert.True(MsgShown);
        Assert.Equal("你的等级不足", Msg);
        Assert.Equal(500, pl.money);
        Assert.Equal(3, Dict[1].itemdamage);

        pl.Lv = 4;
        // Trace: the first raise costs 150 (500 -> 350) and lifts damage 3 -> 4 on card 1 and also
        // on card 326.
        ii.Dicupdate(1);
        Assert.Equal(350, pl.money);
        Assert.Equal(4, Dict[1].itemdamage);
        Assert.Equal(4, Dict[326].itemdamage);
        // Raising damage 4 needs level 5, so the same request at level 4 is refused.
        ii.Dicupdate(1);
        Assert.Equal("你的等级不足", Msg);
        Assert.Equal(350, pl.money);

        pl.Lv = 5;
        // At level 5 the next raise costs more than 199, so it is refused with nothing changed.
        pl.money = 199;
        ii.Dicupdate(1);
        Assert.Equal("金币不足", Msg);
        Assert.Equal(199, pl.money);
        Assert.Equal(4, Dict[1].itemdamage);
        Assert.Equal(4, Dict[326].itemdamage);

        cm.UsualUp(true);
        Wait(1);
        Playmessage pm = Get<Playmessage>();
        Assert.False(File.Exists(SavePath));
        pl.money = 99;
        pm.DeckNum(1);
        Assert.Equal("金币不足。", Msg);
        Assert.Equal(99, pl.money);
        Assert.Equal(0, pl.DeckNumup);
        Assert.False(File.Exists(SavePath));

        // Trace: the first extra slot costs 100 (250 -> 150), and the second would cost 200, more
        // than 150, so it is refused.
        pl.money = 250;
        pm.DeckNum(1);
        Assert.Equal(150, pl.money);
        Assert.Equal(1, pl.DeckNumup);
        Assert.True(File.Exists(SavePath));
        pm.DeckNum(1);  // 200 now
        Assert.Equal(150, pl.money);
        Assert.Equal(1, pl.DeckNumup);
        // Buying a slot with -1 has its own counter and price: 100 (150 -> 50), with a second
        // refused at 50.
        pm.DeckNum(-1);
        Assert.Equal(50, pl.money);
        Assert.Equal(1, pl.DeckNumdown);
        pm.DeckNum(-1);
        Assert.Equal(50, pl.money);
        Assert.Equal(1, pl.DeckNumdown);
        Assert.Equal("金币不足。", Msg);
        Wait(3);
        Assert.False(MsgShown);
        NoErrors();
    }

    [Fact]
    public void Stage_locks_and_difficulty_gates_show_their_messages()
    {
        NewGame();
        cm.UsualDown(true);
        Wait(1);
        FubenManage fm = Get<FubenManage>();

        // Ts_goto and Ts_goto1 both refuse while no stage is selected.
        fm.Ts_goto(0);
        Assert.True(MsgShown);
        Assert.Equal("请先选择一个副本", Msg);
        fm.Ts_goto1();
        Assert.Equal("请先选择一个副本", Msg);

        // Button index 1 is still locked in a new game.
        Get<Fuben_Button>(1).Btndown();
        fm.Ts_goto(0);
        Assert.Equal("关卡还未解锁", Msg);

        Get<Fuben_Button>(0).Btndown();
        // Difficulty 1 needs the normal difficulty (flag 0) cleared; difficulty 0 shows the
        // stage's normal name and text.
        fm.Ts_goto(1);
        Assert.Equal("需要先通关普通难度", Msg);
        fm.Ts_goto(0);
        Assert.Equal("村口(普通)", fm.Ts_name.text);
        Assert.Equal("普通难度", fm.Ts_base.text);
        // With flag 0 set, difficulty 1 opens and the stage's dis becomes 1. Difficulty 2 is
        // refused and dis stays 1.
        Gu.Gkcompler[0].compler[0] = true;
        fm.Ts_goto(1);
        Assert.Equal("村口(地狱)", fm.Ts_name.text);
        Assert.Equal("村口的魔物变得狂暴", fm.Ts_base.text);
        Assert.Equal(1, Stage(1).dis);
        fm.Ts_goto(2);
        Assert.Equal("需要先通关地狱难度", Msg);
        Assert.Equal(1, Stage(1).dis);

        // Ts_goto1 needs difficulty 2 cleared. Even with all flags set, a missing recorded build
        // still refuses it and leaves exchange false.
        fm.Ts_goto1();
        Assert.Equal("需要先通关噩梦难度", Msg);
        Gu.Gkcompler[0].compler[1] = Gu.Gkcompler[0].compler[2] = true;
        fm.Ts_goto1();
        Assert.Equal("暂未有通关该副本噩梦难度的记录，请再打一次", Msg);
        Assert.Equal("村口(地狱)", fm.Ts_name.text);
        Assert.False(Stage(1).exchange);

        // every deck empty: no combat
        rc.cardDeck1.Clear();
        fm.Ts_goto(0);
        fm.Fb_chosse(true);
        Assert.Equal("该牌组里没有牌无法战斗，请选择另一套或者去牌库添加", Msg);
        Wait(1);
        Assert.Null(gm.fbs);
        Assert.False(cm.CombatUp_UI.activeSelf);
        Assert.Null(gm.Enemy);
        Assert.Equal(0, cm.Enemy_UI.transform.childCount);
        Wait(2);
        Assert.False(MsgShown);
        NoErrors();
    }

    [Fact]
    public void Settlement_victory_adds_rewards_to_the_collection_and_defeat_adds_none()
    {
        NewGame();
        List<Guanka_UI.Gk_rewards> rewards = Gu.Gk_Reward.First(r => r.id == 1).Gk_rewards;
        // Probability 100 makes both drops certain.
        rewards[0] = new Guanka_UI.Gk_rewards { cardid = 2, num = 3, probability = 100 };
        rewards[1] = new Guanka_UI.Gk_rewards { cardid = 201, num = 2, probability = 100 };
        Assert.DoesNotContain(rc.librarys, l => l.cardid == 2);
        gm.Settlementobj.SetActive(true);
        Settlement st = gm.Settlementobj.GetComponent<Settlement>();

        // The fifth argument is the level shown in the level-up line. Trace: card 2 is new, so it
        // is added with num 1 and ducknum 1; 201 grows 1 -> 2; each reward's stock drops by 1 (3
        // -> 2, 2 -> 1).
        st.Show(5, 100, Stage(1), "胜利", 3);
        Assert.Equal("胜利", st.Victory_txt.text);
        Assert.Equal("5", st.Ex_txt.text);
        Assert.Equal("100", st.Money_txt.text);
        Assert.Equal("等级提升至<color=yellow>Lv3</color>", st.Lv_txt.text);
        Assert.Equal("获得一张<color=red>重击</color>卡牌！", st.Reward_txt.text);
        Assert.Equal(2, st.cos.childCount);
        Assert.Equal("获得一张<color=red>药水</color>卡牌！", st.cos.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(1, Owned(rc.librarys, 2).num);
        Assert.Equal(1, Owned(rc.librarys, 2).ducknum);
        Assert.Equal(2, Owned(rc.librarys, 201).num);
        Assert.Equal(1, Owned(rc.librarys, 201).ducknum);
        Assert.Equal(2, rewards[0].num);
        Assert.Equal(1, rewards[1].num);

        // a reward without stock does not drop
        rewards[0] = new Guanka_UI.Gk_rewards { cardid = 2, num = 0, probability = 100 };
        // A reward with stock 0 is skipped while 201 still drops (2 -> 3, stock 1 -> 0). With no
        // level argument the level line is empty.
        st.Show(5, 100, Stage(1), "胜利");
        Assert.Equal(1, Owned(rc.librarys, 2).num);
        Assert.Equal(3, Owned(rc.librarys, 201).num);
        Assert.Equal(0, rewards[1].num);
        Assert.Equal("", st.Lv_txt.text);

        rewards[0] = new Guanka_UI.Gk_rewards { cardid = 2, num = 3, probability = 100 };
        rewards[1] = new Guanka_UI.Gk_rewards { cardid = 201, num = 2, probability = 100 };
        int owned = rc.librarys.Count;
        // A defeat grants nothing: the collection and reward stock stay as they were, and only one
        // child remains under cos.
        st.Show(0, 0, Stage(1), "失败");
        Host.Frame();
        Assert.Equal("失败", st.Victory_txt.text);
        Assert.Equal("", st.Reward_txt.text);
        Assert.Equal(1, st.cos.childCount);
        Assert.Equal(owned, rc.librarys.Count);
        Assert.Equal(1, Owned(rc.librarys, 2).num);
        Assert.Equal(3, Owned(rc.librarys, 201).num);
        Assert.Equal(3, rewards[0].num);
        Assert.Equal(2, rewards[1].num);
        NoErrors();
    }

    [Fact]
    public void Save_and_load_round_trip_and_the_missing_save_message()
    {
        NewGame();
        ItemInfo ii = ItemInfo._instance;
        Assert.False(cm.UsualMiddle_UI.activeSelf);
        // Shop stock is recorded first because loading is expected to subtract owned cards from
        // it.
        int stock201 = Dict[201].num, stock901 = Dict[901].num;

        // Without a save file, loading only shows the message: the menu, money and stock are
        // unchanged.
        ii.LoadGame(false);
        Assert.True(MsgShown);
        Assert.Equal("未发现存档！", Msg);
        Assert.False(cm.UsualMiddle_UI.activeSelf);
        Assert.Equal(500, pl.money);
        Assert.Equal(stock901, Dict[901].num);

        List<int> deck1 = rc.cardDeck1.ToList();
        Gu.Gkcompler[0].compler[0] = true;
        Gu.Gklock[0].Gklock[1] = false;
        pl.money = 321;
        int cards = pl.mycardstart_num;
        ii.SaveGame();
        Assert.True(File.Exists(SavePath));

        // Every saved field is changed here so the load below has to restore each one.
        pl.money = 1;
        pl.Lv = 7;
        pl.ex = 3;
        pl.mycardstart_num += 2;
        rc.cardDeck1.Clear();
        rc.cardDeck2.Add(1);
        rc.librarys.RemoveAt(1);
        Gu.Gkcompler[0].compler[0] = false;
        Gu.Gklock[0].Gklock[1] = true;

        ii.LoadGame(false);
        Assert.Equal(321, pl.money);
        Assert.Equal(1, pl.Lv);
        Assert.Equal(0, pl.ex);
        Assert.Equal(cards, pl.mycardstart_num);
        Assert.Equal(deck1, rc.cardDeck1);
        Assert.Empty(rc.cardDeck2);
        Assert.Equal(new[] { 1, 201, 301, 601, 901 }, rc.librarys.Select(l => l.cardid));
        Assert.True(Gu.Gkcompler[0].compler[0]);
        Assert.False(Gu.Gklock[0].Gklock[1]);
        // A successful load opens the middle menu.
        Assert.True(cm.UsualMiddle_UI.activeSelf);
        // owned counts come off the shop stock, once however often the game is loaded
        Assert.Equal(stock201 - 1, Dict[201].num);
        Assert.Equal(stock901, Dict[901].num);
        // A second load must not subtract the owned count from stock again, and it shows no load
        // error.
        ii.LoadGame(false);
        Assert.Equal(stock201 - 1, Dict[201].num);
        Assert.DoesNotContain("读档", Msg);

        // A file that cannot be parsed is reported through the message popup, which the last
        // assertion expects to start with the error prefix.
        File.WriteAllText(SavePath, "not a save");
        ii.LoadGame(false);
        Assert.StartsWith("读档时出错:", Msg);
        NoErrors();
    }

    [Fact]
    public void Nightmare_victory_pays_unlocks_and_records_the_build_and_a_second_replaces_it()
    {
        NewGame();
        Gu.Gkcompler[0].compler[0] = Gu.Gkcompler[0].compler[1] = true;
        // Flags 0 and 1 are set so that difficulty 2 may start; stage index 1 of chapter 0 is
        // locked before the win.
        StartStage(0, 2);
        Assert.Equal(2, gm.fbs.dis);
        Assert.True(Gu.Gklock[0].Gklock[1]);

        // 8 magic damage kills the 8-hp enemy. The win pays 100 money and 5 ex (500 -> 600), sets
        // the difficulty 2 flag, unlocks the next stage and records the build.
        GameManager.Enemycs.Hp_update(-8, true, false);
        Settlement st = gm.Settlementobj.GetComponent<Settlement>();
        Assert.True(gm.Settlementobj.activeSelf);
        Assert.Equal("胜利", st.Victory_txt.text);
        Assert.Equal("100", st.Money_txt.text);
        Assert.Equal("5", st.Ex_txt.text);
        Assert.Equal(600, pl.money);
        Assert.Equal(5, pl.ex);
        Assert.True(Gu.Gkcompler[0].compler[2]);
        Assert.False(Gu.Gklock[0].Gklock[1]);
        Assert.Equal(GameManager.GameState.RoundMediation, gm.gs);
        // A nightmare win stores one record with the stage id, level, max hp, deck and start
        // states.
        RotateCard.PlayDeck first = Assert.Single(rc.playXinxi);
        Assert.Equal(1, first.fbid);
        Assert.Equal(1, first.lv);
        Assert.Equal(30, first.hpold_max);
        Assert.Equal(rc.deck, first.deck);
        Assert.Equal(new[] { 2001, 2002 }, first.State_Start);

        // The player leaves the stage, reopens the stage menu and starts difficulty 2 again.
        cm.Gk_outto();
        cm.Gk_outcard();
        Wait(1);
        Get<Fuben_Button>(0).Btndown();
        Get<FubenManage>().Ts_goto(2);
        Get<FubenManage>().Fb_chosse(true);
        Wait(4);
        Assert.False(gm.Settlementobj.activeSelf);
        GameManager.Enemycs.Hp_update(-8, true, false);
        // Trace: 5 + 5 = 10 ex reaches ex_max 10, so the player is level 2 with 30 + 5 = 35 max
        // hp, and the record is replaced, not added.
        Assert.Equal(700, pl.money);
        Assert.Equal(2, pl.Lv);
        Assert.Equal("等级提升至<color=yellow>Lv2</color>", st.Lv_txt.text);
        RotateCard.PlayDeck second = Assert.Single(rc.playXinxi);
        Assert.Equal(2, second.lv);
        Assert.Equal(35, second.hpold_max);
        NoErrors();
    }

    [Fact]
    public void Two_enemy_stage_brings_in_the_next_enemy_then_its_victory_unlocks_the_next_chapter()
    {
        NewGame();
        Gu.Gklock[0].Gklock[1] = false;
        StartStage(1);
        // Stage 1 opens with the 12-hp enemy.
        Assert.Equal("野狼", GameManager.Enemycs.enemyname);
        Enemy wolf = GameManager.Enemycs;

        // Killing the first enemy brings in the next enemy: the combat list shrinks to one, the
        // stage's full list keeps two, and no money or settlement comes yet.
        wolf.Hp_update(-12, true, false);
        Assert.NotSame(wolf, GameManager.Enemycs);
        Assert.Equal("史莱姆", GameManager.Enemycs.enemyname);
        Assert.Single(gm.fbs.EnemyList_Combat);
        Assert.Equal(2, gm.fbs.EnemyList.Count);
        Assert.False(gm.Settlementobj.activeSelf);
        Assert.Equal(GameManager.GameState.RoundUpdate, gm.gs);
        Assert.Equal(3, rc.item_enemy.Count);
        Assert.Equal(500, pl.money);
        Wait(1);
        Assert.Equal("8/8", GameManager.Enemycs.hp_txt.text);
        // Unity's overloaded == reports the destroyed first enemy as null once the wait has
        // passed.
        Assert.True(wolf == null);

        GameManager.Enemycs.Hp_update(-8, true, false);
        Settlement st = gm.Settlementobj.GetComponent<Settlement>();
        Assert.Equal("胜利", st.Victory_txt.text);
        // Trace: 500 + 150 = 650 and level 2. Only this stage's normal flag is set, and stage
        // index 0 stays uncleared.
        Assert.Equal(650, pl.money);
        Assert.Equal(2, pl.Lv);
        Assert.Equal("等级提升至<color=yellow>Lv2</color>", st.Lv_txt.text);
        Assert.True(Gu.Gkcompler[1].compler[0]);
        Assert.False(Gu.Gkcompler[0].compler[0]);
        // last stage of chapter 1: chapter 2 and its first stage open
        Assert.False(Gu.Fblock[1]);
        Assert.False(Gu.Gklock[1].Gklock[0]);
        // A normal-difficulty win records no build.
        Assert.Empty(rc.playXinxi);
        NoErrors();
    }

    [Fact]
    public void Defeat_by_the_enemys_card_shows_failure_grants_nothing_and_stops_the_combat()
    {
        NewGame();
        StartStage();
        pl.hp = 1;
        // Stateshow refreshes the displayed hp after the direct assignment.
        pl.Stateshow();

        // Ending the player's round lets the enemy act; the 5-second wait covers its turn and the
        // settlement.
        gm.Huihejieshu();  // the enemy's first card is lethal
        Wait(5);
        Settlement st = gm.Settlementobj.GetComponent<Settlement>();
        Assert.True(gm.Settlementobj.activeSelf);
        Assert.Equal("失败", st.Victory_txt.text);
        Assert.Equal("0", st.Money_txt.text);
        Assert.Equal("0", st.Ex_txt.text);
        Assert.Equal("", st.Reward_txt.text);
        Assert.Equal(500, pl.money);
        Assert.Equal(0, pl.ex);
        Assert.False(Gu.Gkcompler[0].compler[0]);
        Assert.True(Gu.Gklock[0].Gklock[1]);
        // The hp text shows 0, so the lethal damage was applied and displayed.
        Assert.Equal("0/30", pl.hp_txt.text);
        Assert.Equal(GameManager.GameState.RoundMediation, gm.gs);
        // the enemy stops after the lethal card and the player's round never comes
        Assert.Single(gm.historycardList);
        Assert.False(gm.roundstate);
        Assert.Equal(1, gm.roundnum_play);
        int enemyHand = rc.item_enemy.Count, hand = rc.item.Count;

        // Ending the round again after the defeat must change nothing: no new enemy card, no
        // draws, no round count change.
        gm.Huihejieshu();
        Wait(3);
        Assert.Equal(GameManager.GameState.RoundMediation, gm.gs);
        Assert.Equal(1, gm.roundnum_enemy);
        Assert.Single(gm.historycardList);
        Assert.Equal(enemyHand, rc.item_enemy.Count);
        Assert.Equal(hand, rc.item.Count);
        Assert.Equal(0, pl.hp);
        NoErrors();
    }
}
