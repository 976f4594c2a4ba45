/*
 * Builds the whole game in code and returns the Canvas. All managers go onto the Canvas, and each
 * UI part is created through Obj, Txt and Img and assigned straight into fields of those managers,
 * so the managers hold direct references to the objects they drive. Card, state, number, effect,
 * tip and enemy objects are made under a separate inactive Prefabs holder and handed to the pool,
 * the effect spawner and the stages. Enemies and stages are produced by EnemyPrefab and Stage, and
 * every enemy is given the same combat-screen state row and hp/mp texts. Player stats, character
 * tables, card art, library and the first deck are set last, just before the Canvas is activated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 主场景：用代码搭建场景（代替引擎的场景文件）。Canvas在未激活时搭好、最后激活，
/// 所有Awake都在连线之后执行；预制体放在未激活的Prefabs下，实例化出来的都是激活的。
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Each name becomes one clip in SoundManager.clips, added in this array's order.
    /// </summary>
    static readonly string[] Sounds = { "抽卡", "进入战斗", "按键1", "jkz", "回血1", "按下卡", "卡牌消失", "胜利" };

    public static GameObject Build()
    {
        // A 1x1 sprite, assigned below as the art for card id 1.
        Sprite blank = Sprite.Create(new Texture2D(1, 1) { name = "blank" }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        Material face = new Material(Shader.Find("Card/Face"));
        Material fade = new Material(Shader.Find("Card/Fade"));
        // Both card materials start with _Fade at 1 and go into every card's Mycard.ml list.
        face.SetFloat("_Fade", 1);
        fade.SetFloat("_Fade", 1);

        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        Transform c = canvas.transform;
        CanvasManager cm = canvas.AddComponent<CanvasManager>();
        GameManager gm = canvas.AddComponent<GameManager>();
        Player pl = canvas.AddComponent<Player>();
        // GameManager.Awake fetches CanvasManager, RotateCard and Player with GetComponent, so all
        // four must be on this one object.
        RotateCard rc = canvas.AddComponent<RotateCard>();

        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        Transform h = holder.transform;

        //位置
        cm.UpTo_UI = Obj("UpTo_UI", c, 0, 1000).transform;
        cm.DownTo_UI = Obj("DownTo_UI", c, 0, -1000).transform;
        cm.UpTo1_UI = Obj("UpTo1_UI", c, 0, 300).transform;
        cm.DownTo1_UI = Obj("DownTo1_UI", c, 0, -300).transform;
        cm.UpTo2_UI = Obj("UpTo2_UI", c, 0, 600).transform;
        cm.LeftTo_UI = Obj("LeftTo_UI", c, -2000, 0).transform;
        cm.RightTo_UI = Obj("RightTo_UI", c, 2000, 0).transform;
        cm.Middle_UI = Obj("Middle_UI", c).transform;

        //声音
        GameObject sound = Obj("SoundManager", c);
        AudioSource ase = sound.AddComponent<AudioSource>();
        SoundManager sm = sound.AddComponent<SoundManager>();
        sm.ase = ase;
        // 4410 samples at 44100 Hz on one channel make each clip 0.1 s long.
        foreach (string s in Sounds) sm.clips.Add(AudioClip.Create(s, 4410, 1, 44100, false));

        //预制体：卡牌
        GameObject card = Obj("Card", h);
        card.AddComponent<Image>();
        card.AddComponent<Animator>();
        // Mycard and CardShow are given the same image and text objects below, so both components
        // write into one card face.
        Mycard mc = card.AddComponent<Mycard>();
        CardShow cs = card.AddComponent<CardShow>();
        card.AddComponent<SCCtrl>();
        // Cards taken from this prefab start as player cards; roundMediation reads Play to decide
        // whose mana and deck a card uses.
        mc.Play = true;
        mc.ml.Add(face);
        mc.ml.Add(fade);
        mc.img = cs.img = Img("Art", card.transform);
        mc.cardname = cs.cardname = Txt("Name", card.transform, "", 0, 40);
        mc.cardbase = cs.cardbase = Txt("Base_txt", card.transform, "", 0, -20);
        mc.cardtype_txt = cs.cardtype_txt = Txt("Type", card.transform, "", 0, 20);
        mc.magic_img = cs.magic_img = Img("Magic_img", card.transform, -40, 40).gameObject;
        mc.magic_txt = cs.magic_txt = Txt("Magic", mc.magic_img.transform);
        // Only CardShow has the count badge and the choose marker; GameManager hides the badge on
        // history cards.
        cs.Cardnum_img = Img("Cardnum_img", card.transform, 0, -45).gameObject;
        cs.num_text = Txt("Num", cs.Cardnum_img.transform);
        cs.chooseimg = Img("Choose_img", card.transform).gameObject;
        //预制体：状态、飘字、攻击特效
        GameObject state = Obj("State", h);
        Player_State ps = state.AddComponent<Player_State>();
        state.AddComponent<Animator>();
        ps.image = state.AddComponent<Image>();
        ps.text = Txt("Num", state.transform);
        GameObject num = Obj("Num_txt", h);
        // TextObj and its Text share one object, which the pool and ItemInfo use as the floating
        // number.
        num.AddComponent<TextObj>().text = num.AddComponent<Text>();
        GameObject effect = Obj("Effect", h);
        effect.AddComponent<Image>();
        // Each spawned attack effect removes itself after one second.
        effect.AddComponent<SelfDestruct>().selfdestruct_in = 1f;
        GameObject tip = Obj("Tip", h);
        tip.AddComponent<Text>();

        //对象池、道具表
        ListObjManager lom = Obj("ListObjManager", c).AddComponent<ListObjManager>();
        lom.GoPrefab = card;
        lom.Numtxt = num;
        lom.StatePrefab = state;
        ItemInfo ii = Obj("ItemInfo", c).AddComponent<ItemInfo>();
        // Loaded from the Resources folder under Application.dataPath, which Program points at the
        // data folder holding Resources/ItemInfo.txt.
        ii.itemInfoText = Resources.Load<TextAsset>("ItemInfo");
        ii.itemInfo_enemyText = Resources.Load<TextAsset>("Plot");
        ii.ase = ase;
        ii.Num_txt = num;
        ii.rc = rc;
        ii.cm = cm;
        ii.gm = gm;
        ii.pl = pl;

        //开始界面
        cm.UpdateLog = Obj("UpdateLog", c);
        Txt("Text", cm.UpdateLog.transform, "更新日志：新增灵魂对换");
        cm.UpdateLog.AddComponent<UI_Anim>();
        cm.StartUp_UI = Obj("StartUp_UI", c);
        Txt("Title", cm.StartUp_UI.transform, "卡牌对战").gameObject.AddComponent<RotatePingPong>();
        cm.StartDown_UI = Obj("StartDown_UI", c);
        Txt("New", cm.StartDown_UI.transform, "新的游戏");
        Txt("Continue", cm.StartDown_UI.transform, "继续游戏");
        cm.StartMiddle_UI = Obj("StartMiddle_UI", c);
        cm.StartMiddle_img = Img("StartMiddle_img", cm.StartMiddle_UI.transform).gameObject;
        cm.StartMiddle_img.AddComponent<DoAlphaTest>();
        cm.Bggushi = Obj("背景故事", cm.StartMiddle_UI.transform);
        // The background story uses the same Xinxi_ui component as the message box built at the
        // end, with its own image and text.
        Xinxi_ui story = cm.Bggushi.AddComponent<Xinxi_ui>();
        story.img = cm.Bggushi.AddComponent<Image>();
        story.text = Txt("Text", cm.Bggushi.transform, "很久以前，魔物占据了大陆，一位勇者踏上了旅途……");
        story.cm = cm;

        //主菜单与提示
        cm.UsualMiddle_UI = Obj("UsualMiddle_UI", c);
        Txt("Menu", cm.UsualMiddle_UI.transform, "主菜单");
        GameObject tips = Obj("Tips", cm.UsualMiddle_UI.transform);
        // The tips list is a ScrollRect whose Content child is shared with Middle_Xinxi and
        // MyScrollRectHelper.
        ScrollRect tipsView = tips.AddComponent<ScrollRect>();
        tipsView.content = (RectTransform)Obj("Content", tips.transform).transform;
        Middle_Xinxi mx = tips.AddComponent<Middle_Xinxi>();
        mx.Tipstext = tip;
        mx.cos = tipsView.content;
        mx.mr = tips.AddComponent<MyScrollRectHelper>();
        mx.mr.sr = tipsView;
        mx.Tips.AddRange(new[] { "提示：拖动卡牌到上方即可出牌", "提示：护甲会先于生命承受物理伤害", "提示：通关噩梦难度后可以灵魂对换" });

        //顶部：玩家信息、升级与设置
        cm.UsualUp_UI = Obj("UsualUp_UI", c, 0, 0, false);
        Transform up = cm.UsualUp_UI.transform;
        pl.ex_txt = Txt("Ex", up);
        pl.Lv_txt = Txt("Lv", up);
        pl.playExhealthBar = Img("ExBar", up);
        Playmessage pm = Obj("Playmessage", up).AddComponent<Playmessage>();
        pm.player = pl;
        pm.damage_txt = Txt("Damage", pm.transform);
        pm.money_txt = Txt("Money", pm.transform);
        pm.moneyplay_txt = Txt("PlayMoney", pm.transform);
        pm.ex_txt = Txt("Ex", pm.transform);
        pm.lv_txt = Txt("Lv", pm.transform);
        pm.DeckNumUp_txt = Txt("DeckNumUp", pm.transform);
        pm.DeckNumDown_txt = Txt("DeckNumDown", pm.transform);
        ii.sld = Obj("Volume", up).AddComponent<Slider>();
        ii.sld.value = 1;
        gm.sld = Obj("Speed", up).AddComponent<Slider>();
        // The speed slider and cardplayspeed agree at the start, since Sld_speed gives 0.25 * 2 =
        // 0.5; the listener recomputes the speed on every change.
        gm.sld.value = 0.25f;
        gm.cardplayspeed = 0.5f;
        gm.sld.onValueChanged.AddListener(v => gm.Sld_speed());

        //左侧：牌库、组牌、地图图鉴
        cm.UsualLeft_UI = Obj("UsualLeft_UI", c, 0, 0, false);
        Transform left = cm.UsualLeft_UI.transform;
        cm.cardDuck_UI = Obj("cardDuck_UI", left, 0, 0, false);
        cardDeck_xinxi cx = cm.cardDuck_UI.AddComponent<cardDeck_xinxi>();
        cx.temp = Obj("Input", cm.cardDuck_UI.transform, 0, 0, false).AddComponent<TMP_InputField>();
        cx.temp1 = Obj("Input1", cm.cardDuck_UI.transform, 0, 0, false).AddComponent<TMP_InputField>();
        cx.temp2 = Obj("Input2", cm.cardDuck_UI.transform, 0, 0, false).AddComponent<TMP_InputField>();
        cx.temp3 = Obj("Input3", cm.cardDuck_UI.transform, 0, 0, false).AddComponent<TMP_InputField>();
        rc.sr = ScrollView(left, out rc.co);
        rc.sr1 = ScrollView(left, out rc.co1);
        rc.sr2 = ScrollView(left, out rc.co2);
        rc.DeckNumtxt = Txt("DeckNum", left);
        ToggleGroup group = Obj("Decks", left).AddComponent<ToggleGroup>();
        // Four deck toggles in one ToggleGroup with the first one on. isOn is set before the
        // listener is added, so no deck switch runs during the build.
        for (int i = 0; i < 4; i++)
        {
            // A copy per iteration, because a for loop shares one variable and every lambda would
            // otherwise see its final value 4.
            int index = i;
            Toggle t = Obj("Deck" + (i + 1), group.transform).AddComponent<Toggle>();
            Txt("Label", t.transform, "卡组" + (i + 1));
            t.group = group;
            t.isOn = i == 0;
            t.onValueChanged.AddListener(on => { rc.Toggle_choosebtn(index); rc.librarye_num(); });
            rc.ToggleList.Add(t);
        }

        //右侧：商店
        cm.UsualRight_UI = Obj("UsualRight_UI", c, 0, 0, false);
        Steor steor = cm.UsualRight_UI.AddComponent<Steor>();
        steor.rc = rc;
        steor.player = pl;
        steor.dd = 6;
        steor.MoneyTxt = Txt("Money", cm.UsualRight_UI.transform);
        steor.cos = Obj("Shelf", cm.UsualRight_UI.transform).transform;
        steor.cos.gameObject.AddComponent<GridLayoutGroup>();
        // One price label per shelf slot, six in all, written into goodsmoney_txt.
        for (int i = 0; i < 6; i++) steor.goodsmoney_txt[i] = Txt("Price" + i, cm.UsualRight_UI.transform);
        ii.steor = steor;

        //提示框、卡牌展示
        rc.Selectbox = Obj("Selectbox", c, 0, 0, false);
        rc.Selectbox_txt = Txt("Text", rc.Selectbox.transform);
        Txt("Yes", rc.Selectbox.transform, "确定");
        Txt("No", rc.Selectbox.transform, "取消");
        rc.Card_Show = Obj("Card_Show", c, 0, 0, false);
        // The preview is a copy of the card prefab with Mycard turned off, so it only displays
        // cards through CardShow.
        GameObject preview = Object.Instantiate(card);
        preview.name = "Preview";
        preview.GetComponent<Mycard>().enabled = false;
        preview.GetComponent<CardShow>().rc = rc;
        preview.transform.SetParent(rc.Card_Show.transform, false);
        Txt("Price", rc.Card_Show.transform);
        Txt("Buy", rc.Card_Show.transform, "购买").gameObject.SetActive(false);
        Txt("Close", rc.Card_Show.transform, "关闭").gameObject.SetActive(false);

        //底部：副本与关卡
        cm.UsualDown_UI = Obj("UsualDown_UI", c, 0, 0, false);
        Transform down = cm.UsualDown_UI.transform;
        Guanka_UI gu = Obj("Guanka_UI", down).AddComponent<Guanka_UI>();
        FubenManage fm = Obj("FubenManage", down).AddComponent<FubenManage>();
        // CanvasManager and Guanka_UI share one FubenManage; ItemInfo and FubenManage share one
        // Guanka_UI.
        cm.fm = gu.fm = fm;
        fm.cm = cm;
        fm.gu = ii.gu = gu;
        fm.Fuben_name = Txt("Name", fm.transform);
        fm.Fuben_difficulty = Txt("Reward", fm.transform);
        fm.Fuben_base = Txt("Base", fm.transform);
        fm.Fuben_features = Txt("Features", fm.transform);
        fm.dis_1 = Txt("Dis1", fm.transform);
        fm.dis_2 = Txt("Dis2", fm.transform);
        fm.dis_3 = Txt("Dis3", fm.transform);
        fm.dis1_img = Img("Dis1_img", fm.transform).gameObject;
        fm.dis2_img = Img("Dis2_img", fm.transform).gameObject;
        fm.Tsobj = Obj("Tsobj", fm.transform);
        fm.Ts_name = Txt("Name", fm.Tsobj.transform);
        fm.Ts_base = Txt("Base", fm.Tsobj.transform);
        // One description per difficulty index 0 to 2, the same range as Gk_compler.compler and
        // Fuben_Button.dis.
        fm.disBase.AddRange(new[] { "普通难度", "地狱难度：敌人更强", "噩梦难度：敌人极强" });
        gu.fb = Txt("Chapter", gu.transform);
        gu.fb_1 = Txt("Chapter_prev", gu.transform);
        gu.fb_2 = Txt("Chapter_next", gu.transform);
        gu.fb2_img = Img("Chapter_lock", gu.transform).gameObject;
        gu.FbList.AddRange(new[] { "第一章 村庄", "第二章 森林" });
        // The second chapter starts locked; Victory clears this flag once the last stage of the
        // first chapter is won.
        gu.Fblock.AddRange(new[] { false, true });

        //敌人预制体（状态栏与血条在战斗界面中，所有敌人共用）
        cm.CombatUp_UI = Obj("CombatUp_UI", c, 0, 0, false);
        Transform cup = cm.CombatUp_UI.transform;
        cm.Enemy_UI = Obj("Enemy_UI", cup);
        rc.enemycard = Obj("Enemycard", cup, 0, -100).transform;
        cm.cardShow_pos = Obj("cardShow_pos", cup, 0, -200).transform;
        Transform enemyState = Obj("EnemyState", cup, 0, 100).transform;
        Text enemyHp = Txt("EnemyHp", cup, "", -100, 100);
        Text enemyMp = Txt("EnemyMp", cup, "", 100, 100);
        // Arguments are name, hp, mp, level and deck ids; the enemy prefabs are kept under the
        // inactive holder.
        GameObject slime = EnemyPrefab(h, "史莱姆", 8, 3, 4, new[] { 1, 1, 1, 1, 1, 1, 301 }, enemyState, enemyHp, enemyMp, rc, pl, gm);
        GameObject wolf = EnemyPrefab(h, "野狼", 12, 2, 2, new[] { 1, 1, 1, 1, 2 }, enemyState, enemyHp, enemyMp, rc, pl, gm);
        GameObject golem = EnemyPrefab(h, "石像", 30, 3, 4, new[] { 1, 1, 1, 901, 901 }, enemyState, enemyHp, enemyMp, rc, pl, gm);
        // On the wolf's second enemy turn at difficulty 0, Huihejieshu appends card 2 to its
        // battle deck.
        wolf.GetComponent<Enemy>().Roundduck.Add(new Enemy.Round_duck { Round = 2, difficulty = 0, Duckcard = new List<int> { 2 } });

        //关卡：第一章两关，第二章一关（上锁）
        Transform ch1 = Obj("Chapter1", down).transform;
        Transform ch2 = Obj("Chapter2", down, 0, 0, false).transform;
        gu.Gk_cos.Add(ch1.gameObject);
        gu.Gk_cos.Add(ch2.gameObject);
        // Chapter 1 has its first stage open and its second locked, and chapter 2's only stage is
        // locked. These lists line up with the stage objects below for Victory's unlock
        // arithmetic.
        gu.Gklock.Add(new Gk_lock { Gklock = new List<bool> { false, true } });
        gu.Gklock.Add(new Gk_lock { Gklock = new List<bool> { true } });
        Fuben_Button fb1 = Stage(ch1, 1, "村口", fm, 100, 5, new List<int>(), slime);
        // The enemies are passed in order wolf then slime; the non-empty state list also sets the
        // stage's features text.
        Stage(ch1, 2, "村庄深处", fm, 150, 10, new List<int> { 4003 }, wolf, slime);
        Stage(ch2, 3, "森林", fm, 200, 20, new List<int>(), golem);
        // One completion record and one reward table for each stage id 1 to 3, matching Victory's
        // Gkcompler[id - 1] lookup.
        for (int i = 1; i <= 3; i++)
        {
            gu.Gkcompler.Add(new Gk_compler());
            gu.Gk_Reward.Add(new Guanka_UI.Gk_reward { id = i, Gk_rewards = new List<Guanka_UI.Gk_rewards> { new Guanka_UI.Gk_rewards { cardid = 2, num = 3, probability = 50 }, new Guanka_UI.Gk_rewards { cardid = 201, num = 2, probability = 30 } } });
        }

        //战斗界面
        cm.CombatMiddle_UI = Img("CombatMiddle_UI", c, 0, 0, false).gameObject;
        cm.CombatMiddle1_UI = Img("CombatMiddle1_UI", c, 0, 0, false).gameObject;
        // The end-turn label starts hidden.
        cm.Huihejieshu_UI = Txt("Huihejieshu_UI", c, "回合结束", 300, 0).gameObject;
        cm.Huihejieshu_UI.SetActive(false);
        cm.CombatDown_UI = Obj("CombatDown_UI", c, 0, 0, false);
        Transform cdown = cm.CombatDown_UI.transform;
        // The player's hand root, which carries Enert and the three card anchor points.
        rc.root = Obj("Hand", cdown, 0, 100).transform;
        rc.root.gameObject.AddComponent<Enert>().rc = rc;
        cm.card_pos = Obj("card_pos", rc.root).transform;
        cm.card1_pos = Obj("card1_pos", rc.root, 300, -100).transform;
        cm.card2_pos = Obj("card2_pos", rc.root).transform;
        pl.hp_txt = Txt("Hp", cdown, "", -300, 0);
        pl.mp_txt = Txt("Mp", cdown, "", -300, -30);
        pl.playHphealthBar = Img("HpBar", cdown);
        pl.playMphealthBar = Img("MpBar", cdown);
        pl.GetHit_img = Img("GetHit", cdown, 0, 0, false);
        pl.State_tr = Obj("PlayerState", cdown, 0, 50).transform;
        pl.StateGg = pl.State_tr.gameObject.AddComponent<GridLayoutGroup>();
        pl.txtcos = Obj("Txtcos", cdown, 0, 150).transform;
        Attackeffict ae = Obj("Attackeffict", c).AddComponent<Attackeffict>();
        ae.Convas = c;
        // The only entry, so it is index 0, the index roundMediation passes to EffectCreat for
        // physical hits.
        ae.AttackEffectobj.Add(effect);
        cm.Lishikazu = Img("Lishikazu", c, 0, 0, false).gameObject;
        cm.historyCard = Obj("historyCard", c, 0, 0, false);
        // Parent for the history cards that roundMediation adds.
        gm.historycard = Obj("Content", cm.historyCard.transform).transform;
        cm.DeckShow = Obj("DeckShow", c, 0, 0, false);
        cm.Deckshowcos = Obj("Content", cm.DeckShow.transform).transform;

        //结算
        gm.Settlementobj = Obj("Settlement", c, 0, 0, false);
        Settlement st = gm.Settlementobj.AddComponent<Settlement>();
        st.rc = rc;
        st.gu = gu;
        st.Victory_txt = Txt("Victory", st.transform);
        st.Ex_txt = Txt("Ex", st.transform);
        st.Money_txt = Txt("Money", st.transform);
        st.Lv_txt = Txt("Lv", st.transform);
        st.cos = Obj("Rewards", st.transform).transform;
        st.Reward_txt = Txt("Reward", st.cos);

        //剧情
        PoleManage pole = Obj("PoleManage", c).AddComponent<PoleManage>();
        pole.poleobj = Obj("Pole", pole.transform);
        pole.Protagonistname = Txt("Name", pole.poleobj.transform);
        pole.Content = Txt("Content", pole.poleobj.transform);
        // The plot manager starts from the first stage.
        pole.fb = fb1;

        //状态说明、消息框（放在最后，消息框的Awake在背景故事之后）
        State_UI su = Obj("State_UI", c).AddComponent<State_UI>();
        su.text = Txt("Text", su.transform);
        GameObject msg = Obj("Xinxi_ui", c);
        Xinxi_ui xi = msg.AddComponent<Xinxi_ui>();
        xi.img = msg.AddComponent<Image>();
        xi.text = Txt("Text", msg.transform);
        xi.cm = cm;
        ii.Xinxi_ui = msg;

        //玩家：九个角色、初始牌库与卡组
        pl.hp_max = 30;
        pl.mp_max = 3;
        pl.money = 500;
        pl.Lv = 1;
        pl.ex_max = 10;
        pl.speed = 1;
        pl.mycard_num = 2;
        pl.mycardstart_num = 5;
        // Nine character entries: max hp 30 + 5i, and max mp 3 + i / 3 by integer division, so 3
        // for i 0 to 2, 4 for 3 to 5 and 5 for 6 to 8. mp_up alternates 0 and 1, e.g. i = 4 gives
        // 50 hp, 4 mp, hp_up 5, mp_up 0.
        for (int i = 0; i < 9; i++)
        {
            pl.pls.Add(new Player.Play_start { hpmax_start = 30 + 5 * i, mpmax_start = 3 + i / 3 });
            pl.pu.Add(new Player.Play_up { hp_up = 5, mp_up = i % 2 });
        }
        rc.Lom = lom;
        rc.steor = steor;
        rc.step = 4;
        // Only card id 1 is given art, the blank sprite.
        rc.cardimg = new[] { new RotateCard.card_img { id = 1, CardFaceArtwork = blank } };
        rc.librarys.AddRange(new[]
        {
            new RotateCard.libraryes { cardid = 1, num = 8, ducknum = 2 },
            new RotateCard.libraryes { cardid = 201, num = 1, ducknum = 0 },
            new RotateCard.libraryes { cardid = 301, num = 2, ducknum = 1 },
            new RotateCard.libraryes { cardid = 601, num = 1, ducknum = 1 },
            new RotateCard.libraryes { cardid = 901, num = 2, ducknum = 1 },
        });
        // The first deck holds nine cards: six of id 1, then 201, 301 and 901.
        rc.cardDeck1.AddRange(new[] { 1, 1, 1, 1, 1, 1, 201, 301, 901 });

        // Activated last, so every component's Awake runs on fully wired fields.
        canvas.SetActive(true);
        return canvas;
    }

    /// <summary>
    /// Parents with worldPositionStays false, so x and y are local offsets from the parent.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }
    /// <summary>
    /// Text objects are always created active, with empty text unless one is given.
    /// </summary>
    static Text Txt(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        Text t = Obj(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }
    static Image Img(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        return Obj(name, parent, x, y, active).AddComponent<Image>();
    }
    //卡牌滚动栏，SCCtrl按名字"Scroll View"找到当前打开的那个
    static ScrollRect ScrollView(Transform parent, out GameObject content)
    {
        // Each view starts hidden at 400 by 300 and returns its Content child through the out
        // parameter; three are made for the left panel.
        GameObject view = Obj("Scroll View", parent, 0, 0, false);
        ((RectTransform)view.transform).sizeDelta = new Vector2(400, 300);
        ScrollRect sr = view.AddComponent<ScrollRect>();
        content = Obj("Content", view.transform);
        sr.content = (RectTransform)content.transform;
        return sr;
    }
    /// <summary>
    /// All enemies are given the same state row and hp/mp texts; mp starts at its maximum, and each
    /// enemy draws 3 cards on entry and 1 per turn.
    /// </summary>
    static GameObject EnemyPrefab(Transform holder, string name, float hp, float mp, int lv, int[] duck, Transform state, Text hp_txt, Text mp_txt, RotateCard rc, Player pl, GameManager gm)
    {
        GameObject go = Obj(name, holder);
        go.AddComponent<RawImage>().texture = new Texture2D(1, 1) { name = "slime" };
        Enemy e = go.AddComponent<Enemy>();
        go.AddComponent<Gif>();
        e.enemyname = name;
        e.hp_max = hp;
        e.mp = e.mp_max = mp;
        e.lv = lv;
        e.cardnum = 1;
        e.cardstart_num = 3;
        e.duck.AddRange(duck);
        e.State_tr = state;
        e.hp_txt = hp_txt;
        e.mp_txt = mp_txt;
        return go;
    }
    static Fuben_Button Stage(Transform chapter, int id, string name, FubenManage fm, float money, float ex, List<int> state, params GameObject[] enemies)
    {
        // Stages stack downward 60 units per id, e.g. id 3 sits at y -180, and their Animator
        // starts with Lock set.
        GameObject go = Obj("Stage" + id, chapter, 0, -60 * id);
        go.AddComponent<Animator>().SetBool("Lock", true);
        Txt("Label", go.transform, name);
        Fuben_Button fb = go.AddComponent<Fuben_Button>();
        fb.id = id;
        fb.Gkname = name;
        fb.Gkbase = name + "出现了魔物。";
        // Any state entry marks the stage with the first features text, otherwise the second. Only
        // difficulty 1 gets a description in Gkdis_base.
        fb.Gkfeatures = state.Count > 0 ? "禁疗" : "无";
        fb.money = money;
        fb.ex = ex;
        fb.Gkdis_base = new[] { "", name + "的魔物变得狂暴", "" };
        fb.Gk_State = state;
        fb.EnemyList.AddRange(enemies);
        fb.fm = fm;
        return fb;
    }
}
