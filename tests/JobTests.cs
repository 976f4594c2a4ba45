/*
 * Each test gets a freshly built scene over its own copy of the data folder, presses the game's
 * own handlers in the order a player would, and advances simulated time with Wait or Host.Frame so
 * that tweens and timers finish before it asserts. The helpers must run in order: NewGame starts
 * from the start screen, StartStage needs a new game, and PlayCard and HandCard need cards in
 * hand. Each test ends with NoErrors, so any error logged during the run fails it even when every
 * other assertion passes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, driven as its buttons drive it.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Reads the shown card names under a list container in child order, skipping inactive
    /// children, so slots that are hidden between pages or filters are not counted.
    /// </summary>
    static string[] Names(Transform content) =>
        Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i))
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<CardShow>().cardname.text).ToArray();

    [Fact]
    public void Start_screen_new_game_and_continue()
    {
        // The start screen is checked after two seconds, then the new-game button's two steps are
        // followed: the story background appears, and after seven more seconds it is gone.
        Wait(2);
        Assert.True(cm.StartUp_UI.activeSelf);
        Assert.False(cm.StartMiddle_UI.activeSelf);
        cm.ButtonUp(0);
        Wait(1);
        Assert.True(cm.Bggushi.activeInHierarchy);
        Assert.False(cm.StartUp_UI.activeSelf);
        Wait(7);
        Assert.False(cm.Bggushi.activeSelf);
        // Saving, hiding the middle panel by hand, and then loading with false should reopen that
        // panel and slide it back to the origin.
        ItemInfo._instance.SaveGame();
        cm.UsualMiddle_UI.SetActive(false);
        ItemInfo._instance.LoadGame(false);
        Wait(2);
        Assert.True(cm.UsualMiddle_UI.activeSelf);
        Assert.Equal(Vector3.zero, cm.UsualMiddle_UI.transform.position);
        NoErrors();
    }

    [Fact]
    public void Choosing_a_character_sets_its_stats_once()
    {
        // The second choice must not overwrite the first, so character 3's values are expected: id
        // 3, 40 maximum hp before and after, and starting states 2007 and 2009.
        pl.Start_state(3);
        pl.Start_state(5);
        Assert.Equal(3, pl.id);
        Assert.Equal(40, pl.hp_max);
        Assert.Equal(40, pl.hpold_max);
        Assert.Equal(new[] { 2007, 2009 }, pl.State_Start);
        NoErrors();
    }

    [Fact]
    public void Menu_panels_slide_in_and_out()
    {
        NewGame();
        // One frame after button 1 lets the main menu settle before the panels are switched.
        cm.ButtonUp(1);
        Host.Frame();
        cm.UsualLeft(true);
        Wait(2);
        Assert.True(cm.UsualLeft_UI.activeSelf);
        Assert.False(cm.UsualMiddle_UI.activeSelf);
        Assert.Equal(Vector3.zero, cm.UsualLeft_UI.transform.position);
        cm.UsualLeft(false);
        Wait(2);
        Assert.False(cm.UsualLeft_UI.activeSelf);
        Assert.True(cm.UsualMiddle_UI.activeSelf);
        cm.UsualRight(true);
        Wait(2);
        Assert.True(cm.UsualRight_UI.activeSelf);
        // Closing the right panel and opening the upper one with no wait in between must still
        // leave only the upper panel active once time runs.
        cm.UsualRight(false);
        cm.UsualUp(true);
        Wait(2);
        Assert.True(cm.UsualUp_UI.activeSelf);
        Assert.False(cm.UsualRight_UI.activeSelf);
        cm.UsualUp(false);
        Wait(2);
        cm.UsualDown(true);
        Wait(2);
        Assert.True(cm.UsualDown_UI.activeSelf);
        Assert.False(cm.UsualUp_UI.activeSelf);
        cm.FubenShow(false);
        Wait(2);
        Assert.False(cm.UsualDown_UI.activeSelf);
        // Reopening the stage panel is checked at once, without a wait, so it must be activated
        // immediately rather than at the end of a tween.
        cm.FubenShow(true);
        Assert.True(cm.UsualDown_UI.activeSelf);
        cm.UsualLeft(true);
        // cardDuck toggles its panel, so two calls in a row return to the hidden state.
        cm.cardDuck();
        Assert.True(cm.cardDuck_UI.activeSelf);
        cm.cardDuck();
        Assert.False(cm.cardDuck_UI.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Collection_view_filters_and_pages_on_scroll()
    {
        NewGame();
        cm.UsualLeft(true);
        // The first collection page holds four cards; the attack card shows 2 of its 8 copies.
        rc.cardDeck(0, 0);
        Host.Frame();
        Assert.Equal(new[] { "攻击", "药水", "火球", "灵感" }, Names(rc.co.transform));
        Assert.Equal("2/8", rc.co.transform.GetChild(0).GetComponent<CardShow>().num_text.text);
        // A drag of 400 upward through the list's scroll handler should load the next page,
        // raising the count from four to five shown cards.
        Get<SCCtrl>().OnDrag(new PointerEventData(null) { delta = new Vector2(0, 400) });
        Host.Frame();
        Assert.Equal(5, Names(rc.co.transform).Length);
        // Type filter 3 leaves only the fireball, and Cardgroup(0) returns to the unfiltered
        // four-card page with its scroll view visible.
        rc.Cardgroup_type(3);
        Host.Frame();
        Assert.Equal(new[] { "火球" }, Names(rc.co.transform));
        rc.Cardgroup(0);
        Assert.True(rc.sr.gameObject.activeSelf);
        Assert.Equal(4, Names(rc.co.transform).Length);
        NoErrors();
    }

    [Fact]
    public void Deck_building_adds_and_removes_cards()
    {
        NewGame();
        cm.UsualLeft(true);
        // Switching the toggle selects deck 1, and the attack card starts with 8 free copies.
        rc.ToggleList[1].isOn = true;
        Assert.Equal(1, rc.Deckchosse);
        Assert.Equal(8, rc.librarys[0].ducknum);
        rc.cardDeck(0, 0);
        Host.Frame();
        CardShow attack = rc.co.transform.GetChild(0).GetComponent<CardShow>();
        // A press and release on a card adds its id 1 to deck 2 and lowers its shown count from 8
        // to 7.
        attack.chooseDown();
        attack.chooseUp();
        Host.Frame();
        Assert.Equal(new[] { 1 }, rc.cardDeck2);
        Assert.Equal("7/8", attack.num_text.text);
        rc.cardDeck(2, 0);
        Host.Frame();
        Assert.Equal("卡组数量：1", rc.DeckNumtxt.text);
        Assert.Equal(new[] { "攻击" }, Names(rc.co1.transform));
        // Deleting a card asks first; only after the confirm does the card leave deck 2 and its
        // free count go back to 8.
        rc.co1.transform.GetChild(0).GetComponent<CardShow>().Deckdelet();
        Assert.True(rc.Selectbox.activeSelf);
        rc.SelectBox_true();
        Assert.False(rc.Selectbox.activeSelf);
        Assert.Empty(rc.cardDeck2);
        Assert.Equal(8, rc.librarys[0].ducknum);
        Assert.Empty(Names(rc.co1.transform));
        // a filtered page that ran past step: the next page starts after it
        rc.cardDeck3.AddRange(new[] { 1, 1, 301, 1, 1, 301, 1, 1 });
        // Of the eight ids only the two 301 entries fit filter 3, and scrolling to the bottom must
        // fetch the second one onto the page too.
        rc.cardDeck(3, 3);
        rc.sr1.verticalNormalizedPosition = 0;
        Host.Frame();
        Assert.Equal(new[] { "火球", "火球" }, Names(rc.co1.transform));
        NoErrors();
    }

    [Fact]
    public void Catalogue_lists_priced_cards_and_dims_unowned_ones()
    {
        NewGame();
        cm.UsualLeft(true);
        // View 9 is the priced catalogue, whose header counts 5 of 127.
        rc.cardDeck(9, 0);
        Host.Frame();
        Assert.Equal("卡组数量：5/127", rc.DeckNumtxt.text);
        var cards = Enumerable.Range(0, rc.co2.transform.childCount).Select(i => rc.co2.transform.GetChild(i).GetComponent<CardShow>()).ToArray();
        Assert.Equal(new[] { 2, 101, 201, 301, 414, 601 }, cards.Select(c => c.cardid));
        // The first card is dimmed to alpha 0.4 and the third is at full alpha, which is how owned
        // and unowned cards are told apart.
        Assert.Equal(0.4f, cards[0].GetComponent<Image>().color.a);
        Assert.Equal(1f, cards[2].GetComponent<Image>().color.a);
        NoErrors();
    }

    [Fact]
    public void Shop_sells_a_card_from_its_shelf()
    {
        NewGame();
        cm.UsualRight(true);
        Steor steor = Get<Steor>();
        // Restocking fills six shelf slots; each slot's price text is expected to match its card's
        // money.
        steor.StoreUpdate(true);
        Wait(1);
        Assert.Equal(6, steor.cos.childCount);
        CardShow card = steor.cos.GetChild(0).GetComponent<CardShow>();
        int id = card.cardid, stock = ItemInfo._instance.IteminfoDict[id].num;
        float price = card.money;
        Assert.Equal(card.money.ToString(), steor.goodsmoney_txt[0].text);
        card.chooseDown();
        card.chooseUp();
        Assert.True(rc.Card_Show.activeSelf);
        Assert.Equal(card.cardname.text, rc.Card_Show.transform.GetChild(0).GetComponent<CardShow>().cardname.text);
        rc.Storecard_false();
        Assert.False(rc.Card_Show.activeSelf);
        // Buying goes through a prompt; SelectBox_true confirms it, charges the price against the
        // 500 starting money, takes one from stock, adds the card to deck 1 and the library, and
        // empties the shelf slot to id -1.
        card.StoreUp();
        Assert.Equal("购买该卡牌需要花费￥" + card.money, rc.Card_Show.transform.GetChild(1).GetComponent<Text>().text);
        rc.SelectBox_true();
        Assert.Equal(500 - price, pl.money);
        Assert.Equal(stock - 1, ItemInfo._instance.IteminfoDict[id].num);
        Assert.Contains(id, rc.cardDeck1);
        Assert.Contains(rc.librarys, l => l.cardid == id);
        Assert.Equal(-1, steor.goods_id[0]);
        Assert.False(card.gameObject.activeSelf);
        // The constructor skips Bybin.txt when it copies the data, so the file existing here shows
        // the purchase wrote it.
        Assert.True(File.Exists(Path.Combine(dataPath, "Resources", "Bybin.txt")));
        // A paid restock costs 20 more, since 500 − price becomes 480 − price, and leaves no slot
        // holding id 0.
        steor.StoreUpdate(false);
        Assert.Equal(480 - price, pl.money);
        Assert.DoesNotContain(0, steor.goods_id);
        NoErrors();
    }

    [Fact]
    public void Upgrades_raise_the_attack_and_the_deck_slots()
    {
        NewGame();
        // At level 5 one upgrade lifts the damage of items 1 and 326 to 4, and money falls from
        // 500 to 350.
        pl.Lv = 5;
        ItemInfo._instance.Dicupdate(1);
        Assert.Equal(4, ItemInfo._instance.IteminfoDict[1].itemdamage);
        Assert.Equal(4, ItemInfo._instance.IteminfoDict[326].itemdamage);
        Assert.Equal(350, pl.money);
        cm.UsualUp(true);
        Playmessage pm = Get<Playmessage>();
        // Raising and lowering a deck slot and then applying with SetId moves both counters to 1
        // and costs 200, from 350 down to 150.
        pm.DeckNum(1);
        pm.DeckNum(-1);
        pm.SetId();
        Assert.Equal(1, pl.DeckNumup);
        Assert.Equal(1, pl.DeckNumdown);
        Assert.Equal(150, pl.money);
        Assert.Equal("4", pm.damage_txt.text);
        Assert.Equal("200", pm.DeckNumUp_txt.text);
        Assert.Equal("Lv.5", pm.lv_txt.text);
        NoErrors();
    }

    [Fact]
    public void Settings_set_the_volume_and_the_card_speed()
    {
        NewGame();
        ItemInfo ii = ItemInfo._instance;
        // SoundNum(0) copies the slider's 0.3 to the volume.
        ii.sld.value = 0.3f;
        ii.SoundNum(0);
        Assert.Equal(0.3f, ii.ase.volume);
        ii.sld.value = 0.9f;
        ii.ase.volume = 1;
        // SoundNum(1) with the slider moved to 0.9 and the volume forced to 1 must put both back
        // to the stored 0.3.
        ii.SoundNum(1);
        Assert.Equal(0.3f, ii.ase.volume);
        Assert.Equal(0.3f, ii.sld.value);
        // For the card-speed slider, 0.4 gives a play speed of 0.8.
        gm.sld.value = 0.4f;
        Assert.Equal(0.8f, gm.cardplayspeed);
        NoErrors();
    }

    [Fact]
    public void Save_and_load_keep_the_progress()
    {
        NewGame();
        // Loading before any save shows the no-save message instead.
        ItemInfo._instance.LoadGame(false);
        Assert.Equal("未发现存档！", Xinxi_ui._instance.text.text);
        pl.money = 321;
        pl.Lv = 3;
        rc.cardDeck2.Add(301);
        ItemInfo._instance.SaveGame();
        pl.money = 0;
        pl.Lv = 1;
        rc.cardDeck2.Clear();
        // LoadGame(true) brings back money and deck 2 but leaves the level at 1; only
        // LoadGame(false) restores level 3 and reopens the middle panel.
        ItemInfo._instance.LoadGame(true);
        Assert.Equal(321, pl.money);
        Assert.Equal(1, pl.Lv);
        Assert.Equal(new[] { 301 }, rc.cardDeck2);
        ItemInfo._instance.LoadGame(false);
        Assert.Equal(3, pl.Lv);
        Assert.True(cm.UsualMiddle_UI.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Stage_select_with_its_locks()
    {
        NewGame();
        cm.UsualDown(true);
        Wait(1);
        Guanka_UI gu = Get<Guanka_UI>();
        FubenManage fm = Get<FubenManage>();
        // With page 1 locked the page stays at 0, and stepping back from 0 does not go below 0.
        gu.Gkup(1);
        Assert.Equal(0, gu.Fb);
        gu.Gkup(-1);
        Assert.Equal(0, gu.Fb);
        Get<Fuben_Button>(1).Btndown();
        Assert.Equal("村庄深处", fm.Fuben_name.text);
        // Stage 2 is locked, so entering it only shows a message.
        fm.Ts_goto(0);
        Assert.Equal("关卡还未解锁", Xinxi_ui._instance.text.text);
        Get<Fuben_Button>(0).Btndown();
        Assert.Equal("奖励:<color=red>重击</color>(3),<color=red>药水</color>(2)", fm.Fuben_difficulty.text);
        Assert.Equal("未通关", fm.dis_1.text);
        // Hard difficulty (1) is refused until normal is cleared, as the stage still reads not
        // cleared.
        fm.Ts_goto(1);
        Assert.Equal("需要先通关普通难度", Xinxi_ui._instance.text.text);
        fm.Ts_goto(0);
        Wait(2);
        Assert.Equal("村口(普通)", fm.Ts_name.text);
        Assert.Equal(Vector3.zero, fm.Tsobj.transform.position);
        // Entering slides the stage panel to the origin, and Fb_chosse(false) slides it back to
        // UpTo_UI's position.
        fm.Fb_chosse(false);
        Wait(2);
        Assert.Equal(cm.UpTo_UI.position, fm.Tsobj.transform.position);
        // Unlocking page 1 by hand lets Gkup move there, which swaps which page container is
        // active.
        gu.Fblock[1] = false;
        gu.Gkup(1);
        Assert.Equal(1, gu.Fb);
        Assert.False(gu.Gk_cos[0].activeSelf);
        Assert.True(gu.Gk_cos[1].activeSelf);
        gu.Gkup(-1);
        Get<Fuben_Button>(0).Btndown();
        fm.Ts_goto(0);
        fm.Fb_chosse(true);
        Wait(1);
        Assert.True(cm.CombatDown_UI.activeSelf);
        Assert.Equal(1, gm.fbs.id);
        NoErrors();
    }

    [Fact]
    public void Battle_round_with_cards_states_and_the_enemy_turn()
    {
        NewGame();
        StartStage();
        Assert.Equal(GameManager.GameState.RoundUpdate, gm.gs);
        Assert.Equal(5, rc.item.Count);
        Assert.Equal(new[] { 2001, 2002 }, pl.State.Select(s => s.id));
        // Card 901 is put into the hand so that it can be played after the attack.
        rc.initID(901, false, 1);
        Wait(1);
        // With the mouse at y 0, the attack takes the enemy from 8 to 5 hp and raises a "-3"
        // floating text on its hp label.
        PlayCard(HandCard(1));
        Assert.Equal(5, GameManager.Enemycs.hp);
        Assert.Equal("5/8", GameManager.Enemycs.hp_txt.text);
        Assert.Contains(GameManager.Enemycs.hp_txt.GetComponentsInChildren<TextObj>(), t => t.text.text == "-3");
        // The shield card gives 5 armour and adds a state with id 901 whose tooltip opens on press
        // and closes on release.
        PlayCard(HandCard(901));
        Assert.Equal(5, pl.armor);
        Player_State armour = pl.Stateprefabe_obj.Select(o => o.GetComponent<Player_State>()).Single(s => s.id == 901);
        armour.ButtonDown();
        Assert.True(State_UI._instance.gameObject.activeSelf);
        Assert.Equal("<b>护盾:</b>获得<color=#ff0000ff>5</color>点护甲", State_UI._instance.text.text);
        armour.ButtonUp();
        Assert.False(State_UI._instance.gameObject.activeSelf);
        // Two cards played leave 1 of 3 mana and a history holding 1 then 901.
        Assert.Equal("1/3", pl.mp_txt.text);
        Assert.Equal(new[] { 1, 901 }, gm.historycardList);
        // HistorycardShow(1) opens the history; 0 switches to the combat deck and 0 again closes
        // it.
        cm.HistorycardShow(1);
        Assert.True(cm.historyCard.activeSelf && cm.Lishikazu.activeSelf);
        Assert.Equal(new[] { "攻击", "护盾" }, Names(gm.historycard));
        cm.HistorycardShow(0);
        Assert.True(cm.DeckShow.activeSelf);
        Assert.False(cm.historyCard.activeSelf);
        Assert.Equal(rc.Combatdeck.Count, Names(cm.Deckshowcos).Length);
        cm.HistorycardShow(0);
        Assert.False(cm.DeckShow.activeSelf || cm.Lishikazu.activeSelf);
        cm.HistorycardShow(0);
        // -1 closes the panel and clears the deck view's entries.
        cm.HistorycardShow(-1);
        Assert.False(cm.Lishikazu.activeSelf);
        Assert.Empty(Names(cm.Deckshowcos));
        // Ending the turn clears roundstate at once; six seconds cover the enemy turn and the
        // start of the next player turn.
        gm.Huihejieshu();
        Assert.False(gm.roundstate);
        Wait(6);
        Assert.Equal(1, gm.roundnum_enemy);
        Assert.Equal(2, gm.roundnum_play);
        Assert.True(gm.roundstate);
        Assert.Equal(GameManager.GameState.RoundUpdate, gm.gs);
        // The player had 30 hp plus 5 armour, 35 in all, so a total below 35 shows the enemy did
        // damage.
        Assert.True(pl.hp + pl.armor < 35);
        Assert.Equal((int)pl.hp + "/30", pl.hp_txt.text);
        Assert.Equal(3, pl.mp);
        Assert.True(GameManager.Enemycs.mp < 3);
        NoErrors();
    }

    [Fact]
    public void Battle_won_gives_rewards_and_opens_the_next_stage()
    {
        NewGame();
        StartStage();
        // At 3 hp one attack, which deals 3, wins the battle.
        GameManager.Enemycs.hp = 3;
        PlayCard(HandCard(1));
        Wait(1);
        Assert.True(gm.Settlementobj.activeSelf);
        Settlement st = gm.Settlementobj.GetComponent<Settlement>();
        Assert.Equal("胜利", st.Victory_txt.text);
        Assert.Equal("100", st.Money_txt.text);
        // The win pays 100 on top of the 500 starting money, giving 600, and 5 experience.
        Assert.Equal(600, pl.money);
        Assert.Equal(5, pl.ex);
        // Leaving through both result buttons clears the hand, the enemy, the history and the
        // combat screen.
        cm.Gk_outto();
        cm.Gk_outcard();
        Wait(1);
        Assert.False(cm.CombatDown_UI.activeSelf);
        Assert.False(gm.Settlementobj.activeSelf);
        Assert.Empty(rc.item);
        Assert.Null(GameManager.Enemycs);
        Assert.Empty(gm.historycardList);
        FubenManage fm = Get<FubenManage>();
        Get<Fuben_Button>(0).Btndown();
        Assert.Equal("已通关", fm.dis_1.text);
        Get<Fuben_Button>(1).Btndown();
        fm.Ts_goto(0);
        Assert.Equal("村庄深处(普通)", fm.Ts_name.text);
        NoErrors();
    }

    [Fact]
    public void Soul_exchange_swaps_decks_and_vitals()
    {
        NewGame();
        Guanka_UI gu = ItemInfo._instance.gu;
        // Clearing all three difficulties of stage 1 makes the soul exchange mode available.
        gu.Gkcompler[0].compler = new[] { true, true, true };
        // This record plays the role of the opponent: 50 maximum hp, 5 mana and a deck of three
        // 301 cards.
        rc.playXinxi.Add(new RotateCard.PlayDeck { fbid = 1, hpold_max = 50, mpold_max = 5, deck = new System.Collections.Generic.List<int> { 301, 301, 301 }, State_Start = new System.Collections.Generic.List<int>() });
        cm.UsualDown(true);
        Wait(1);
        Get<Fuben_Button>(0).Btndown();
        FubenManage fm = Get<FubenManage>();
        // Ts_goto1 picks the soul exchange mode rather than a difficulty.
        fm.Ts_goto1();
        Assert.Equal("村口(灵魂对换)", fm.Ts_name.text);
        rc.Combdeckchosse(0);
        fm.Fb_chosse(true);
        Wait(4);
        // The player takes the stage enemy's 8 hp while hpold_max keeps 30, the hand draws only
        // ids 1 and 301, and the enemy gets the record's 50 hp and all-301 hand.
        Assert.Equal(8, pl.hp_max);
        Assert.Equal(30, pl.hpold_max);
        Assert.All(rc.item, c => Assert.Contains(c.GetComponent<Mycard>().cardID, new[] { 1, 301 }));
        Assert.Equal(50, GameManager.Enemycs.hp_max);
        Assert.Equal(50, GameManager.Enemycs.hp);
        Assert.All(rc.item_enemy, c => Assert.Equal(301, c.GetComponent<Mycard>().cardID));
        NoErrors();
    }

    [Fact]
    public void Story_plays_its_lines_and_plot_0_starts_its_stage()
    {
        NewGame();
        PoleManage pole = PoleManage._instance;
        // Plot 1 opens the dialogue on its first line; each Get shows the next line, and the call
        // after the last line closes the dialogue.
        pole.cidian(1);
        Assert.True(pole.poleobj.activeSelf);
        Assert.Equal("村长", pole.Protagonistname.text);
        Assert.Equal("欢迎回来，勇者。", pole.Content.text);
        pole.Get();
        Assert.Equal("这里还有许多魔物。", pole.Content.text);
        pole.Get();
        Assert.False(pole.poleobj.activeSelf);
        cm.UsualDown(true);
        Wait(1);
        rc.Combdeckchosse(0);
        // Plot 0 starts its stage once its lines end, so the battle's stage is the same object the
        // story holds.
        pole.cidian(0);
        pole.Get();
        pole.Get();
        Wait(4);
        Assert.False(pole.poleobj.activeSelf);
        Assert.Same(pole.fb, gm.fbs);
        Assert.True(cm.CombatDown_UI.activeSelf);
        Assert.Equal(5, rc.item.Count);
        NoErrors();

        // both tables ending in a newline, and a story line without a colon
        File.AppendAllText(Path.Combine(dataPath, "Resources", "ItemInfo.txt"), "\n");
        // The "|" splits the new plot into two lines; the second has no colon, so it is expected
        // to land wholly in the name with empty content.
        File.AppendAllText(Path.Combine(dataPath, "Resources", "Plot.txt"), "\n2,村长:你好|沉默\n");
        Host.Reset();
        MainScene.Build();
        Host.Frame();
        // The rebuilt scene rereads the changed tables from the test's data copy, and the trailing
        // newline must not add a ninth item's neighbour.
        Assert.Equal(9, ItemInfo._instance.IteminfoDict.Count);
        PoleManage._instance.cidian(2);
        PoleManage._instance.Get();
        Assert.Equal("沉默", PoleManage._instance.Protagonistname.text);
        Assert.Equal("", PoleManage._instance.Content.text);
        NoErrors();
    }

    [Fact]
    public void Tips_page_on_every_five_seconds()
    {
        Wait(2);
        cm.ButtonUp(1);
        Wait(0.5f);
        Middle_Xinxi mx = Get<Middle_Xinxi>();
        // Three tip pages make each step half the scroll width: 0, then 0.5, then 1.
        Assert.Equal(3, mx.cos.childCount);
        Assert.Equal(0, mx.mr.sr.horizontalNormalizedPosition);
        Wait(5);
        Assert.Equal(0.5f, mx.mr.sr.horizontalNormalizedPosition);
        // The right button advances one page at once; after the last page the timer wraps back to
        // 0.
        mx.mr.BtnRightGo();
        Assert.Equal(1, mx.mr.sr.horizontalNormalizedPosition);
        Wait(5);
        Assert.Equal(0, mx.mr.sr.horizontalNormalizedPosition);
        NoErrors();
    }

    [Fact]
    public void Enemy_picture_plays_its_gif()
    {
        NewGame();
        StartStage();
        // The enemy image is a decoded Texture2D frame, not the texture named slime, and is 1
        // pixel wide.
        Texture shown = GameManager.Enemycs.img.texture;
        Assert.IsType<Texture2D>(shown);
        Assert.NotEqual("slime", shown.name);
        Assert.Equal(1, shown.width);
        NoErrors();
    }

    [Fact]
    public void Message_popup_shows_and_hides_itself()
    {
        NewGame();
        cm.UsualDown(true);
        Wait(1);
        // Entering before choosing a stage shows the popup, which hides itself within three
        // seconds.
        Get<FubenManage>().Ts_goto(0);
        Assert.True(Xinxi_ui._instance.gameObject.activeSelf);
        Assert.Equal("请先选择一个副本", Xinxi_ui._instance.text.text);
        Wait(3);
        Assert.False(Xinxi_ui._instance.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Small_behaviours()
    {
        Transform title = cm.StartUp_UI.transform.GetChild(0);
        Wait(1);
        // The title swings within ±20 degrees and keeps moving from one second to the next.
        float y = title.localEulerAngles.y;
        Assert.InRange(y, -20, 20);
        Wait(1);
        Assert.NotEqual(y, title.localEulerAngles.y);
        GameObject turned = new GameObject("Turned");
        turned.transform.localEulerAngles = new Vector3(0, 90, 0);
        GameObject swing = new GameObject("Swing");
        swing.transform.SetParent(turned.transform, false);
        // RotatePingPong under a parent turned 90 degrees must still swing within ±20 local
        // degrees.
        swing.AddComponent<RotatePingPong>();
        Wait(1);
        Assert.InRange(swing.transform.localEulerAngles.y, -20, 20);
        // The middle start image only takes clicks where its alpha is at least 0.05, and
        // UI_Anim.Active hides the update log.
        Assert.Equal(0.05f, cm.StartMiddle_img.GetComponent<Image>().alphaHitTestMinimumThreshold);
        cm.UpdateLog.GetComponent<UI_Anim>().Active();
        Assert.False(cm.UpdateLog.activeSelf);
        NewGame();
        cm.UsualLeft(true);
        cm.cardDuck();
        cardDeck_xinxi cx = Get<cardDeck_xinxi>();
        cx.TmpShow();
        Assert.True(cx.temp.gameObject.activeSelf);
        rc.cardDeck(9, 0);
        Host.Frame();
        // The catalogue opens at the top (1), and a large drag on one of its cards scrolls it to
        // the bottom (0).
        Assert.Equal(1, rc.sr2.verticalNormalizedPosition);
        rc.co2.transform.GetChild(0).GetComponent<SCCtrl>().OnDrag(new PointerEventData(null) { delta = new Vector2(0, 1000) });
        Assert.Equal(0, rc.sr2.verticalNormalizedPosition);
        StartStage();
        // An effect deactivates itself after its lifetime and is kept in the pool list.
        Attackeffict.instance.EffectCreat(0, Vector3.zero);
        GameObject effect = Get<SelfDestruct>().gameObject;
        Wait(1.5f);
        Assert.False(effect.activeSelf);
        Assert.Contains(effect, ListObjManager._instance.effectlist);
        // another effect is not the pooled one; the pooled one comes back where it is asked for
        Assert.NotSame(effect, ListObjManager._instance.effectPop(new GameObject("Death"), new Vector2(5, 6)));
        // Creating effect 0 again reuses the pooled object, reactivated at the requested position.
        Attackeffict.instance.EffectCreat(0, new Vector3(7, 8, 0));
        Assert.True(effect.activeSelf);
        Assert.Equal(new Vector3(7, 8, 0), effect.transform.position);
        NoErrors();
    }
}
