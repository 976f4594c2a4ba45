/*
 * Keeps the player's health, mana, armor, experience and level, and a list of status effects that
 * change how incoming damage, healing and mana change are applied. Each status is a State_num
 * entry in State, paired by index with a UI object in Stateprefabe_obj; Stateperfab_creat either
 * stacks onto an existing entry or appends a new pair. Hp_update, Hpupdate and Mp_update read the
 * player's own statuses and the enemy's statuses, change hp or mp, show popups and a colour flash,
 * and then call Stateshow, which clamps the values, runs level-ups and refreshes the texts.
 * Start_state must run before Statecreat, because it sets id and the starting maxima and fills
 * State_Start, which Statecreat turns into statuses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public int id;
    /// <summary>
    /// hp_old and mp_old are the values the bars show; Update moves them toward hp and mp.
    /// hpold_max and mpold_max are raised on level-up, while hp_max and mp_max are used for
    /// clamping and bar ratios.
    /// </summary>
    public float hp, hp_old, hp_max, hpold_max,armor;
    public float mp, mp_old, mp_max, mpold_max;
    public float ex, ex_max;
    public int Lv;

    public int speed;
    public float money;
    /// <summary>
    /// Added to every negative amount before it is applied. Wbreaks counts only for physical hits,
    /// and mp_breaks only for mana loss; statuses 420, 2008 and 418 change them.
    /// </summary>
    public float Wbreaks, breaks, mp_breaks;
    public float delnum;
    public int card_num;
    public int mycard;
    public int mycard_num, mycardstart_num;
    [System.Serializable]
    public struct Play_start
    {
        public int hpmax_start;
        public int mpmax_start;
    }
    /// <summary>
    /// Starting maxima per character, indexed by player id minus one in Start_state.
    /// </summary>
    public List<Play_start> pls;

    [System.Serializable]
    public struct Play_up
    {
        public int hp_up;
        public int mp_up;
    }
    /// <summary>
    /// Per-level gains, indexed by id minus one in Stateshow, so id must be at least 1 before any
    /// level-up.
    /// </summary>
    public List<Play_up> pu;

    /// <summary>
    /// Holds the id and stacked amount of each active status, in the same order as
    /// Stateprefabe_obj.
    /// </summary>
    public List<State_num> State;
    public List<int> State_Start;
    public List<int> MowangList = new List<int>();
    public List<GameObject> Stateprefabe_obj;
    public Text hp_txt, mp_txt, ex_txt, Lv_txt;
    public Image playHphealthBar, playMphealthBar, playExhealthBar,GetHit_img;
    public static int card_id;
    public static GameObject cardobj;
    public int DeckNumup, DeckNumdown;

    public Transform State_tr,txtcos;
    public Enemy Enemycs;
    RotateCard rc;
    GameManager gm;
    Forindexs.ForIndex fi;
    Player_State ps;
    ListObjManager lom;
    public GridLayoutGroup StateGg;

    /// <summary>
    /// RotateCard and GameManager are read from this same GameObject; rc supplies the card art and
    /// the number-popup pool used by every update method.
    /// </summary>
    private void Awake()
    {
        rc = GetComponent<RotateCard>();
        gm = GetComponent<GameManager>();
        State = new List<State_num>();

        fi = new Forindexs.ForIndex();
    }

    /// <summary>
    /// Copies hp_max into hpold_max and runs Stateshow once so the texts are filled before the
    /// first change.
    /// </summary>
    void Start()
    {
        lom = ListObjManager._instance;
        hpold_max = hp_max;

        Stateshow();

    }

    // Update is called once per frame
    void Update()
    {
        // Lerp with t = deltaTime closes that fraction of the gap each frame, about 1/60 at 60
        // fps, so the bar eases toward the new value instead of jumping.
        if (hp_old != hp)
        {
            hp_old = Mathf.Lerp(hp_old, hp, Time.deltaTime);
            playHphealthBar.fillAmount = hp_old / hp_max;
        }
        if (mp_old != mp)
        {
            mp_old = Mathf.Lerp(mp_old, mp, Time.deltaTime);
            playMphealthBar.fillAmount = mp_old / mp_max;
        }
        // Each method that changes hp or mp activates the flash or tweens its colour; here it
        // fades toward clear and turns itself off.
        if (GetHit_img.gameObject.activeInHierarchy)
        {
            GetHit_img.color = Color.Lerp(GetHit_img.color, Color.clear, Time.deltaTime);

            // Hides the flash once its alpha has all but reached zero.
            if (GetHit_img.color.a < 0.01f)
            {
                GetHit_img.gameObject.SetActive(false);
            }

        }

    }
    /// <summary>
    /// Adds a status or stacks onto an existing one. The four ids checked first also change a
    /// numeric field on every call, even when the status already exists, so a negative num lowers
    /// armor or a break value.
    /// </summary>
    public void Stateperfab_creat(int stateid, int num, int roundnum = 0, int destroy_roundnum = 0)
    {

        bool ifnot = false;
        if (stateid == 901)
        {
            armor += num;

        }
        if (stateid == 2008)
        {
            breaks += num;
        }
        if (stateid == 418)
        {
            mp_breaks += num;
        }
        if (stateid == 420)
        {
            Wbreaks += num;
        }


        // Only the ids in this case list stack: when one already exists, its amount and its UI
        // counter grow, and no new object is made. Any other id gets a new object every time, even
        // when it is a duplicate.
        for (int i = 0; i < State.Count; i++)
        {
            if (stateid == State[i].id)
            {
                switch (stateid)
                {
                    case 209:
                    case 317:
                    case 401:
                    case 402:
                    case 403:
                    case 404:
                    case 414:
                    case 418: case 419: case 420:
                    case 901:
                    case 2008:

                        ifnot = true;
                        // A stackable id with num 0 changes nothing, but ifnot is still set, so no
                        // duplicate is created.
                        if (num != 0)
                        {
                            State[fi.Forindex(State, stateid)].num += num;
                            Stateprefabe_obj[i].GetComponent<Player_State>().Num(num);

                        }



                        break;
                }

            }
        }


        // A new status takes a pooled object from ListObjManager, is wired to this player and the
        // enemy, gets its art and amount, and is then recorded in both lists.
        if (ifnot == false)
        {
            GameObject go = lom.StatePop();
            go.transform.SetParent(State_tr, false);
            // The integer divisor is 1 while fewer than 45 objects exist, and 2 from 45 to 89. It
            // divides the current cell size, so after 45 objects each new status halves the cells
            // again.
            StateGg.cellSize = new Vector2(StateGg.cellSize.x / ((Stateprefabe_obj.Count + 45) / 45), StateGg.cellSize.y / ((Stateprefabe_obj.Count + 45) / 45));
            Player_State psc = go.GetComponent<Player_State>();
            psc.gm = gm;
            psc.em = Enemycs;
            psc.id = stateid;
            psc.pl = this;
            psc.Star(stateid);
            psc.destroy_roundnum = destroy_roundnum;
            psc.roundnum = roundnum;
            psc.Coroutine_open(true);
            cardimg(psc, stateid);
            psc.Num(num);
            // Both lists are appended together, which keeps index i of State paired with
            // Stateprefabe_obj[i] for the stacking loop above.
            Stateprefabe_obj.Add(go);
            State_num sn = new State_num();
            sn.num += num;
            sn.id = stateid;
            State.Add(sn);
        }
    }
    /// <summary>
    /// Finds the card art whose id matches the status id, and falls back to the first entry, so
    /// rc.cardimg must not be empty.
    /// </summary>
    public void cardimg(Player_State ps, int cardID)
    {
        for (int i = 0; i < rc.cardimg.Length; i++)
        {
            if (rc.cardimg[i].id == cardID)
            {
                ps.image.sprite = rc.cardimg[i].CardFaceArtwork;

                return;
            }
        }
        ps.image.sprite = rc.cardimg[0].CardFaceArtwork;
    }
    /// <summary>
    /// A negative damage is a hit and a positive one is a heal. The hit path applies dodge and
    /// scaling statuses, break values, a cap at zero, reflection, armor, and then the flash and
    /// popup.
    /// </summary>
    public void Hp_update(float damage, bool player, bool physical = true)
    {
        // The flash is activated even when a dodge or a heal block returns early; Update then
        // fades it out.
        GetHit_img.gameObject.SetActive(true);
        if (damage < 0)
        {
            // Dodges return before armor, hp, EnemyOver and Stateshow, so nothing else happens on
            // that call.
            for (int i = 0; i < State.Count; i++)
            {
                switch (State[i].id)
                {
                    case 112:
                        // Range(0, 10) returns 0 to 9, a 1 in 10 chance; status 320 below uses
                        // Range(0, 2), a 1 in 2 chance.
                        if (Random.Range(0, 10) == 0)
                        {
                            GameObject num_txtde = rc.Lom.numtxtPop();
                            num_txtde.transform.SetParent(txtcos, false);
                            num_txtde.GetComponent<TextObj>().play = true;
                            num_txtde.GetComponent<TextObj>().Show("闪避", "brown");
                            return;
                        }
                        break;
                    case 320:
                        if (Random.Range(0, 2) == 0)
                        {
                            GameObject go = Instantiate(ItemInfo._instance.Num_txt);
                            go.transform.SetParent(txtcos, false);
                            go.GetComponent<TextObj>().play = true;
                            go.GetComponent<TextObj>().Show("闪避", "brown");
                            return;
                        }
                        break;
                    // damage is negative, so subtracting a positive amount increases the hit: -5
                    // with an amount of 3 becomes -8.
                    case 414:
                        damage -= State[i].num;
                        break;
                    // Rolls the 112 dodge again, once for each 112 entry, so a second chance comes
                    // on top of the first loop.
                    case 2004:
                        for (int j = 0; j < State.Count; j++)
                        {
                            switch (State[j].id)
                            {
                                case 112:
                                    if (Random.Range(0, 10) == 0)
                                    {
                                        GameObject go = Instantiate(ItemInfo._instance.Num_txt);
                                        go.transform.SetParent(txtcos, false);
                                        go.GetComponent<TextObj>().play = true;
                                        go.GetComponent<TextObj>().Show("闪避", "brown");
                                        return;
                                    }
                                    break;
                            }
                        }
                        break;
                        case 2015:
                        damage *= 2;

                        break;
                }
            }
            
            // These steps run in list order, so a flat change and a multiplier give different
            // results depending on which status came first.
            for (int i = 0; i < Enemycs.State.Count; i++)
            {
                switch (Enemycs.State[i].id)
                {
                   
                    
                    case 141://虚弱
                        damage--;
                        break;
                    case 2010://圣枪佑希技屏障
                        if (player == false)
                        {

                            // -damage is positive for a hit: a damage of -6 passes 3 to the enemy.
                            Enemycs.Hp_update(-damage / 2, true, true);

                        }
                        break;

                    case 3019://鲁特被攻击易伤
                        if (player == false)
                        {

                            damage *= Enemycs.State[i].num;
                        }
                        break;
                    case 143:
                        if (physical == true)
                        {
                            damage *= 2;
                        }

                        break;
                }
            }
            // This runs after the enemy's scaling, so 2023 and the damage counters get the already
            // modified value. Statuses 121, 140 and 145 read Enemycs.Stateprefabe_obj[i] by the
            // same index as Enemycs.State.
            for (int i = 0; i < Enemycs.State.Count; i++)
            {
                switch (Enemycs.State[i].id)
                {
                    case 2023:
                        Enemycs.Hp_update(damage, false, true);
                        break;
                    case 121:
                        if (player == false)
                        {
                            if (Enemycs)
                            {
                                Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().damagecount_enemy += damage;
                            }

                        }
                        break;
                    case 140:
                        if (player == false)
                        {
                            if (Enemycs)
                            {
                                Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().damagecount_enemy += damage;

                            }
                        }
                        break;
                    // Clearing physical here affects Wbreaks, reflection and armor below, but not
                    // the 143 doubling, which has already been applied.
                    case 144:
                        physical = false;

                        break;
                    case 145:
                        if (player == false)
                        {
                            if (Enemycs)
                            {
                                Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().damagecount_enemy += damage;

                            }
                        }
                        break;
                }

            }
            // Break values reduce the hit, and the cap keeps the result at or below zero. With -5
            // and breaks of 3 the hit is -2; with breaks of 7 it would be +2, so it becomes 0
            // rather than a heal.
            if (physical == true)
            {
                damage += Wbreaks;
            }
            damage += breaks;
            if (damage > 0)
            {
                damage = 0;
                
            }   
            // Status 312 cancels the hit entirely. The sound and a popup of 0 still play.
            for (int i = 0; i < State.Count; i++)
            {
                switch (State[i].id)
                {
                    case 312:
                        damage = 0;

                        break;


                }
            }
            
            // Reflection passes the final negative damage to the enemy as non-physical. Status
            // 2004 repeats 134 and 135 without the player == false check.
            if (damage < 0)
            {
                for (int i = 0; i < State.Count; i++)
                {
                    switch (State[i].id)
                    {
                        case 134:
                            if (physical == true)
                            {
                                if (player == false)
                                {
                                   Enemycs.Hp_update(damage, true, false);
                                }
                                
                            }
                            break;
                        case 135:
                            if (physical == true)
                            {
                                if (player == false)
                                {
                                    // The int cast truncates toward zero: -7 × 0.2 = -1.4, which
                                    // sends -1.
                                    Enemycs.Hp_update((int)(damage * 0.2f), true, false);
                                }

                            }
                            break;
                        case 2004:

                            for (int j = 0; j < State.Count; j++)
                            {
                                switch (State[j].id)
                                {
                                    case 134:
                                        if (physical == true)
                                        {
                                            Enemycs.Hp_update(damage, true, false);
                                        }
                                        break;
                                    case 135:
                                        if (physical == true)
                                        {
                                            Enemycs.Hp_update((int)(damage * 0.2f), true, false);
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }

                // Physical hits spend armor first. Non-physical hits skip armor and go straight to
                // hp, even when armor is above zero.
                if (armor > 0)
                {
                    if (physical == true)
                    {
                        // The cast truncates, so -7.5 removes 7 armor. With 4 armor and a -7 hit,
                        // armor becomes -3, so 3 moves to hp and armor resets to 0.
                        Stateperfab_creat(901, (int)damage);
                        if (armor < 0)
                        {
                            float f = 0 - armor;
                            hp -= f;
                            armor = 0;

                        }
                    }
                    else if (physical == false)
                    {
                        // Armor stays the same here, so the flash check below does not fire for
                        // this hit.
                        hp += damage;
                    }
                }
                else
                {
                    // With no armor, status 2014 turns the whole hit into armor and returns before
                    // hp, EnemyOver, the popup and Stateshow.
                    for (int i = 0; i < State.Count; i++)
                    {
                        if (State[i].id == 2014)
                        {
                            Stateperfab_creat(901, (int)Mathf.Abs(damage));
                            return;
                        }
                    }

                    hp += damage;
                }
                // Runs after any hit that got past the cap at zero, after hp or armor has already
                // changed.
                gm.EnemyOver();
            }
            // The red flash shows only when armor is at zero after the hit, which includes a
            // physical hit that used up all armor.
            if (damage < 0 && armor <= 0)
            {
                // When a tween is already on the image, the colour is set directly instead of
                // starting a second ColorTo.
                if (GetHit_img.gameObject.GetComponent<iTween>())
                {
                    GetHit_img.color = new Color(1, 0, 0, 1);
                }
                else
                {
                    iTween.ColorTo(GetHit_img.gameObject, new Color(1, 0, 0, 1), 0.5f);

                }

            }
            // Reached by every hit that did not dodge or hit the 2014 case, including one reduced
            // to 0.
            SoundManager._instance.Play("jkz", new Vector3(0, 0, 0), "2D");
            GameObject num_txt = rc.Lom.numtxtPop();
            num_txt.transform.SetParent(txtcos, false);
            num_txt.GetComponent<TextObj>().play = true;
            num_txt.GetComponent<TextObj>().Show("" + damage, "red");

            
        }
        else
        {
            // Stage state 4003 in gm.fbs blocks all healing and shows brown text.
            for (int i = 0; i < gm.fbs.Gk_State.Count; i++)
            {
                if (gm.fbs.Gk_State[i] == 4003)
                {
                    GameObject go = Instantiate(ItemInfo._instance.Num_txt);
                    go.transform.SetParent(txtcos, false);
                    go.GetComponent<TextObj>().play = true;
                    go.GetComponent<TextObj>().Show("禁疗", "brown");
                    return;
                }
            }


            for (int i = 0; i < State.Count; i++)
            {
                switch (State[i].id)
                {
                    // Status 126 also blocks healing, but returns with no popup or sound.
                    case 126:
                        return;
                    // Healing above the maximum becomes armor: hp 18, heal 5, max 20 gives 3
                    // armor, and Stateshow later clamps hp to 20. The overflow uses damage as it
                    // is at this point, so a 2019 later in the list doubles hp but not this armor.
                    case 142:
                        if (hp + damage > hp_max)
                        {
                            Stateperfab_creat(901, (int)(hp + damage - hp_max));
                        }
                        break;
                    // Doubles the heal and plays the status animation.
                    case 2019:
                        damage *= 2;
                        State_show(2019);
                        break;
                    case 2004:
                        for (int j = 0; j < State.Count; j++)
                        {
                            switch (State[j].id)
                            {
                                case 126:
                                    return;
                                case 142:
                                    if (hp + damage > hp_max)
                                    {
                                        Stateperfab_creat(901, (int)(hp + damage - hp_max));
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
          
            // hp may go past hp_max here; Stateshow at the end clamps it.
            hp += damage;
            SoundManager._instance.Play("回血1", new Vector3(0, 0, 0), "2D");
            if (GetHit_img.gameObject.GetComponent<iTween>())
            {
                GetHit_img.color = new Color(0, 1, 0, 1);
            }
            else
            {
                iTween.ColorTo(GetHit_img.gameObject, new Color(0, 1, 0, 1), 0.5f);

            }
            {
                GameObject num_txt = rc.Lom.numtxtPop();
                num_txt.transform.SetParent(txtcos, false);
                num_txt.GetComponent<TextObj>().play = true;
                num_txt.GetComponent<TextObj>().Show("+" + damage, "green");
            }
        }
        // Reached after every heal and every hit that did not return early.
        Stateshow();
    }
    /// <summary>
    /// Heals like the positive branch of Hp_update, but without the 4003, 126 and 2004 checks.
    /// Unlike Hp_update it does not activate GetHit_img first, so the green flash shows only if the
    /// image is already active.
    /// </summary>
    public void Hpupdate(float damage)
    {
        for (int i = 0; i < State.Count; i++)
        {
            switch (State[i].id)
            {
                case 142:
                    if (hp + damage > hp_max)
                    {
                        Stateperfab_creat(901, (int)(hp + damage - hp_max));
                    }
                    break;
                case 2019:
                    damage *= 2;
                    State_show(2019);
                    break;

            }
        }
        hp += damage;
        SoundManager._instance.Play("回血1", new Vector3(0, 0, 0), "2D");
        if (GetHit_img.gameObject.GetComponent<iTween>())
        {
            GetHit_img.color = new Color(0, 1, 0, 1);
        }
        else
        {
            iTween.ColorTo(GetHit_img.gameObject, new Color(0, 1, 0, 1), 0.5f);

        }
        {
            GameObject num_txt = rc.Lom.numtxtPop();
            num_txt.transform.SetParent(txtcos, false);
            num_txt.GetComponent<TextObj>().play = true;
            num_txt.GetComponent<TextObj>().Show("+" + damage, "green");
        }
        Stateshow();
    }
    /// <summary>
    /// A positive amount adds mana with a blue flash and popup. A negative one is cut by mp_breaks,
    /// capped at zero and subtracted silently.
    /// </summary>
    public void Mp_update(float damage)
    {

        if (damage > 0)
        {
            mp += damage;
            // This loop reads the status objects rather than the State list; 116 and 117 count the
            // mana gained.
            for (int i = 0; i < Stateprefabe_obj.Count; i++)
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                switch (ps.id)
                {
                    case 116:
                    case 117:
                        ps.mpcount_play += damage;
                        break;
                }
            }
            SoundManager._instance.Play("回血1", new Vector3(0, 0, 0), "2D");
            if (GetHit_img.gameObject.GetComponent<iTween>())
            {
                GetHit_img.color = new Color(0, 0, 1, 1);
            }
            else
            {
                iTween.ColorTo(GetHit_img.gameObject, new Color(0, 0, 1, 1), 0.5f);

            }
            {
                GameObject num_txt = rc.Lom.numtxtPop();
                num_txt.transform.SetParent(txtcos, false);
                num_txt.GetComponent<TextObj>().play = true;
                num_txt.GetComponent<TextObj>().Show("+" + damage, "blue");
            }
        }
        else
        {
            // mp_breaks reduces a loss the same way breaks does for hp: -4 with mp_breaks 1
            // becomes -3, and a result above 0 becomes 0.
            damage += mp_breaks;
            if (damage > 0)
            {
                damage = 0;
            }
            // With mp 3 and damage -5, Clamp gives -3, so the counter grows by 3. mp becomes -2,
            // and Stateshow clamps it to 0.
            for (int i = 0; i < Stateprefabe_obj.Count; i++)
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                switch (ps.id)
                {
                    case 117:
                        // The counter grows by the mana actually drained, at most the mp left.
                        ps.mpminuscount_play -= Mathf.Clamp(damage, -mp, 0);
                        break;
                }
            }
            mp += damage;
        }
        Stateshow();
    }

    /// <summary>
    /// Every update method ends here. It clamps hp and mp to their ranges, turns surplus experience
    /// into levels, and writes the texts.
    /// </summary>
    public void Stateshow()
    {
        hp = Mathf.Clamp(hp, 0, hp_max);
        mp = Mathf.Clamp(mp, 0, mp_max);
        // Each level carries over the leftover experience and doubles the threshold. With ex 25
        // and ex_max 10: level +1, ex 15, ex_max 20, and the loop stops. ex_max must be above
        // zero; at zero, ex never drops and ex_max stays zero.
        while (ex >= ex_max)
        {
            Lv++;
            ex -= ex_max;
            ex_max *= 2;
            // Only the old maxima grow here; hp_max and mp_max are not changed by this loop.
            hpold_max += pu[id - 1].hp_up;
            mpold_max += pu[id - 1].mp_up;
            // Odd levels give one speed. Levels 4, 8 and 10 give one speed and one more card slot;
            // other even levels give nothing.
            if (Lv % 2 == 1)
            {
                speed++;
            }
            else if (Lv == 4 || Lv == 8 || Lv == 10)
            {
                mycard_num++;
                speed++;
            }

        }

        // The values are truncated to whole numbers for display.
        hp_txt.text = (int)hp + "/" + (int)hp_max;
        mp_txt.text = (int)mp + "/" + (int)mp_max;

    }
    /// <summary>
    /// Plays the animation on every status object with this id, since ids that do not stack can
    /// appear more than once.
    /// </summary>
    public void State_show(int id)
    {
        for (int i = 0; i < Stateprefabe_obj.Count; i++)
        {
            Player_State ps = Stateprefabe_obj[i].GetComponent<Player_State>();
            if (ps.id == id)
            {
                ps.Animshow();
            }
        }
    }
    /// <summary>
    /// Creates each starting status with amount 1. Ids 2022, 3007, 3008 and 3009 also get a round
    /// count of 1, 4, 3 and 2.
    /// </summary>
    public void Statecreat()
    {
        for (int i = 0; i < State_Start.Count; i++)
        {
            switch (State_Start[i])
            {
                case 2022:
                    Stateperfab_creat(State_Start[i], 1, 1);
                    break;
                case 3007:
                    Stateperfab_creat(State_Start[i], 1, 4);
                    break;
                case 3008:
                    Stateperfab_creat(State_Start[i], 1, 3);
                    break;
                case 3009:
                    Stateperfab_creat(State_Start[i], 1, 2);
                    break;
                default:
                    Stateperfab_creat(State_Start[i], 1);
                    break;
            }
        }
    }
    /// <summary>
    /// Sets up the chosen character: id, both maxima from pls, and the list of starting statuses
    /// that Statecreat will create.
    /// </summary>
    public void Start_state(int playerid)
    {
        // Only the first call takes effect; once id is set, later calls return without changing
        // anything.
        if (id > 0)
        {
            return;
        }
        State_Start.Clear();
        id = playerid;
        // playerid must be from 1 to pls.Count, otherwise the index is out of range.
        hp_max = hpold_max = pls[playerid - 1].hpmax_start;
        mp_max = mpold_max = pls[playerid - 1].mpmax_start;
        // An id outside 1 to 9 leaves State_Start empty, so no starting statuses are created.
        switch (playerid)
        {
            case 1:
                State_Start.Add(2001);
                State_Start.Add(2002);

                break;
            case 2:
                State_Start.Add(2004);
                State_Start.Add(2005);
                State_Start.Add(2006);


                break;
            case 3:
                State_Start.Add(2007);
                State_Start.Add(2009);


                break;
            case 4:
                State_Start.Add(2010);
                State_Start.Add(2011);
                State_Start.Add(2012);



                break;
            case 5:
                State_Start.Add(2013);
                State_Start.Add(2014);
                State_Start.Add(2015);

                break;
            case 6:
                State_Start.Add(2016);
                State_Start.Add(2017);
                State_Start.Add(2018);



                break;
            case 7:
                State_Start.Add(2021);
                State_Start.Add(2020);
                State_Start.Add(2019);

                break;
            case 8:
                State_Start.Add(2022);
                State_Start.Add(2023);


                break;
            case 9:
                State_Start.Add(2024);
                State_Start.Add(2025);


                break;
        }
    }



}

/// <summary>
/// One status entry: its id and its stacked amount. Player.Stateperfab_creat stacks onto num for
/// the ids in its case list.
/// </summary>
public class State_num
{
    public int id;
    public int num;
}
