/*
 * Holds one combat enemy's stats and status effects, and applies hits, heals and mana changes to
 * them. Stateperfab_creat adds or stacks status entries, keeping the State list and the
 * Stateprefabe_obj icon list in step, index for index. It also adds the num of ids 901, 2008, 418
 * and 420 into armor, breaks, mp_breaks and Wbreaks. Hp_update and Mp_update read both this
 * enemy's states and the player's states to scale, dodge, reflect or redirect an amount, then call
 * Stateshow to clamp hp and mp and refresh the text. A negative amount is damage and a positive
 * one healing; a hit tints the image red and Update fades it back to white.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Enemy : MonoBehaviour
{
    //敌人信息和计数
    public string enemyname;
    public float hp;
    public float hp_old;
    public float hp_new;
    public float hp_max;
    public float mp;
    public float mp_old;
    public float mp_new;
    public float mp_max;
    public float armor;
    public int speed;
    public int lv;
    public int damagedouble;
    /// <summary>
    /// Added to a hit in Hp_update only while it is still physical, after all state multipliers; it
    /// grows through state 420.
    /// </summary>
    public float Wbreaks;
    /// <summary>
    /// Added to every hit in Hp_update before the result is clamped to zero or below; it grows
    /// through state 2008.
    /// </summary>
    public float breaks;
    /// <summary>
    /// Added to mana losses in Mp_update before the clamp; it grows through state 418.
    /// </summary>
    public float mp_breaks;
    public Text hp_txt;
    public Text mp_txt;
    public int handnum;
    public int cardnum;
    public int cardstart_num;
    public List<int> duck;
    public List<int> Combatduck;
    [System.Serializable]
    public struct Round_duck
    {
        public int Round;
        public int difficulty;
        public List<int> Duckcard;
    }
    public List<Round_duck> Roundduck;
    //状态的初始化
    public List<int> State_Start;
    public List<int> MowangList;
    /// <summary>
    /// Status entries kept parallel to Stateprefabe_obj: entry j and icon object j describe the
    /// same status, which the stacking code relies on.
    /// </summary>
    public List<State_num> State;
    public GameObject Stateprefabe;
    public List<GameObject> Stateprefabe_obj;
    public Transform State_tr;
    public RotateCard rc;
    public RawImage img;
    public Player pl;
    public GameManager gm;
    /// <summary>
    /// Used only to find the State entry for an id when a stack is increased.
    /// </summary>
    Forindexs.ForIndex fi;
    private Player_State ps;
    /// <summary>
    /// Creates the state list and helper before Start, so the states added from State_Start land in
    /// an empty list.
    /// </summary>
    private void Awake()
    {

        State = new List<State_num>();
        fi = new Forindexs.ForIndex();
        img = GetComponent<RawImage>();
        damagedouble = 1;
    }
    void Start()
    {
        // Four start-up ids get a roundnum value; every other id uses the default 0.
        for (int nunamagedouble = 0; nunamagedouble < State_Start.Count; nunamagedouble++)
        {
            switch (State_Start[nunamagedouble])
            {
                case 2022:
                    Stateperfab_creat(State_Start[nunamagedouble], 1,1);
                    break;
                case 3007:
                    Stateperfab_creat(State_Start[nunamagedouble], 1,4);
                    break;
                case 3008:
                    Stateperfab_creat(State_Start[nunamagedouble], 1, 3);
                    break;
                case 3009:
                    Stateperfab_creat(State_Start[nunamagedouble], 1, 2);
                    break;
                default:
                    Stateperfab_creat(State_Start[nunamagedouble], 1);
                    break;
            }
    
        }
        // Stateperfab_creat(901) itself adds num to armor, so armor doubles here and taking off
        // half restores it. Example: armor 4 → 8 → 4, with the 901 icon showing 4.
        if (armor > 0)
        {
            Stateperfab_creat(901, (int)armor);
            armor -= armor / 2;
        }
        // hp starts full whatever value was set; this text shows raw floats, while Stateshow later
        // shows truncated ints.
        hp = hp_max;
        hp_txt.text = hp.ToString() + "/" + hp_max.ToString();
        mp_txt.text = mp.ToString() + "/" + mp_max.ToString();
        // Moves this enemy to the first position among its siblings.
        transform.SetAsFirstSibling();
    }
   

    void Update()
    {
        // Eases the tint toward white at rate deltaTime*3 each frame, so the red flash from
        // Hp_update fades out.
        if (img.color != new Color(1, 1, 1, 1))
        {
            img.color = Color.Lerp(img.color, new Color(1, 1, 1, 1), Time.deltaTime * 3);
        }
    }
    /// <summary>
    /// 状态生成
    /// </summary>
    /// <param name="stateid">状态ID</param>
    /// <param name="num">数量</param>
    /// <param name="roundnum">回合数</param>
    /// <param name="destroy_roundnum">销毁回合数</param>
    public void Stateperfab_creat(int stateid, int num,int roundnum = 0, int destroy_roundnum = 0)
    {
        // Becomes true once an existing entry has absorbed the stack, meaning no new icon is
        // needed.
        bool p = false;
        // These totals change before the stacking check, whether or not the state already exists.
        if (stateid == 901)
        {
            armor += num;
        }
        else if (stateid == 2008)
        {
            breaks += num;
        }
        else if (stateid == 418)
        {
            mp_breaks += num;
        }
        else if (stateid == 420)
        {
            Wbreaks += num;
        }
        for (int j = 0; j < State.Count; j++)
        {


            if (State[j].id == stateid)
            {

                // Only the listed ids stack into one entry; any other id, even if already present,
                // gets another entry and icon below.
                switch (stateid)
                {
                    case 209:
                    case 317:
                    case 401:
                    case 402:
                    case 403:
                    case 404:
                    case 414:
                    case 418:
                    case 419:
                    case 420:
                    case 901:
                    case 2008:
                        p = true;
                        // A zero num still counts as stacked, so no new icon is made and nothing
                        // changes.
                        if (num != 0)
                        {
                            // The count is changed at the index fi.Forindex returns for this id,
                            // and the icon at j.
                            State[fi.Forindex(State, stateid)].num += num;
                            Stateprefabe_obj[j].GetComponent<Player_State>().Num(num);
                        }
                        break;
                }
            }
        }
        if (!p)
        {
            // New states take a pooled object, are wired to this enemy, the player and the game
            // manager, and are appended to both lists at the same position.
            GameObject gb = ListObjManager._instance.StatePop();
            gb.transform.SetParent(State_tr, false);
            Player_State ps = gb.GetComponent<Player_State>();
            ps.gm = gm;
            ps.em = this;
            ps.id = stateid;
            ps.pl = pl;
            ps.Star(stateid);
            ps.roundnum = roundnum;
            ps.destroy_roundnum = destroy_roundnum;
            ps.Coroutine_open(false);
            cardimg(ps, stateid);
            ps.Num(num);
            Stateprefabe_obj.Add(gb);
            State_num _state = new State_num();
            _state.num += num;
            _state.id = stateid;
            State.Add(_state);
        }
    }
    /// <summary>
    /// A negative damage is a hit and a zero or positive one is a heal. player marks a hit dealt by
    /// the player, and physical selects armor and Wbreaks handling. The stages run in order, and an
    /// early return skips the sound, the number popup and Stateshow.
    /// </summary>
    public void Hp_update(float damage, bool player, bool physical = true)
    {
        int i, s;

        if (damage < 0)
        {
          
          
            // First pass over own states: 320 dodges half the time and 112 one time in ten,
            // showing a dodge label and leaving hp untouched. 414 adds its stack to the hit (-5
            // with 2 stacks becomes -7) and 2015 doubles it.
            for (i = 0; i < State.Count; i++)
            {
                s = State[i].id;
             
                switch (s)
                {
                    case 320:
                        if (Random.Range(0, 2) == 0)
                        {
                            GameObject count_str = Instantiate(ItemInfo._instance.Num_txt);
                            count_str.transform.SetParent(hp_txt.transform, false);
                            count_str.GetComponent<TextObj>().play = false;
                            count_str.GetComponent<TextObj>().Show("闪避", "brown");
                            return;
                        }

                        break;
                    case 414:
                        damage -= State[i].num;
                        break;
                    case 112:
                        if (Random.Range(0, 10) == 0)
                        {
                            GameObject count_str = rc.Lom.numtxtPop();
                            count_str.transform.SetParent(hp_txt.transform, false);
                            count_str.GetComponent<TextObj>().play = false;
                            count_str.GetComponent<TextObj>().Show("闪避", "brown");
                            return;
                        }

                        break;
                    case 2015:
                        damage *= 2;
                        break;
                    // 2004 rescans the list so each 112 gets another dodge roll.
                    case 2004:
                        for (int j = 0; j < State.Count; j++)

                        {
                            s = State[j].id;
                            if (s == 112)
                            {
                                if (Random.Range(0, 10) == 0)
                                {
                                    GameObject count_str = Instantiate(ItemInfo._instance.Num_txt);
                                    count_str.transform.SetParent(hp_txt.transform, false);
                                    count_str.GetComponent<TextObj>().play = false;
                                    count_str.GetComponent<TextObj>().Show("闪避", "brown");
                                    return;
                                }
                            }
                        }
                        break;
                }
            }
            // Player states adjust the hit: 141 adds one point, 143 doubles physical hits, and
            // 2010 passes the negated half of the hit to pl.Hp_update when the player dealt it.
            for (int k = 0; k < pl.State.Count; k++)


            {
                s = pl.State[k].id;

                switch (s)
                {
                 
                    case 141:
           
                        damage--;
                        break;
                    case 143:
          
                        if (physical)
                        {
                            damage *= 2;
                        }
                        break;
                    case 2010:
                        if (player)
                        {
                            pl.Hp_update(-(damage / 2), true);
                        }
                        break;
                }
            }
            // Second pass over player states: 2023 sends the same amount to the player. 121, 140
            // and 145 add the hit to a counter on the icon at the same index in
            // pl.Stateprefabe_obj. 144 makes the rest of the hit non-physical, so armor and
            // Wbreaks no longer apply, though 143 above already did.
            for (int j = 0; j < pl.State.Count; j++)
            {

                s = pl.State[j].id;
                switch (s)
                {
                    case 2023:
                        pl.Hp_update(damage, true);
                        break;
                    case 121:
                        if (player)
                        {
                            pl.Stateprefabe_obj[j].GetComponent<Player_State>().damagecount_play += damage;
                        }
                        break;
                    case 140:
                        if (player)
                        {
                            pl.Stateprefabe_obj[j].GetComponent<Player_State>().damagecount_play += damage;
                        }
                        break;
                    case 144:

                        physical = false;
                        break;
                    case 145:
                        if (player)
                        {
                            pl.Stateprefabe_obj[j].GetComponent<Player_State>().damagecount_play += damage;
                        }
                        break;
                }
            }
            // The clamp stops a large break total from turning the hit into a heal. Example: -3
            // plus breaks 5 gives 2, clamped to 0.
            if (physical)
            {
                damage += Wbreaks;
            }

            damage += breaks;
            if (damage > 0)
            {
                damage = 0;
            }
            // State 312 cancels the hit entirely; the sound and a 0 popup still play below.
            for (i = 0; i < State.Count; i++)
            {
                s = State[i].id;
                switch (s)
                {
                    case 312:
                        damage = 0;
                        break;
                }
            }
            if (damage < 0)
            {
                // Reflection for physical hits from the player: 135 sends 20% truncated to int (-7
                // gives -1) and 134 the full hit to the player as non-physical. 2004 repeats them
                // without the player check.
                for (i = 0; i < State.Count; i++)
                {
                    s = State[i].id;
                    switch (s)
                    {
                        case 135:
                            if (physical && player)
                            {
                                pl.Hp_update((int)(damage * 0.2f), false, false);
                            }
                            break;
                        case 134:
                            if (physical && player)
                            {
                                pl.Hp_update(damage, false, false);
                            }
                            break;
                        case 2004:
                            for (int j = 0; j < State.Count; j++)
                            {
                                s = State[j].id;
                                switch (s)
                                {
                                    case 134:
                                        if (physical)
                                        {
                                            pl.Hp_update(damage, false, false);
                                        }
                                        break;
                                    case 135:
                                        if (physical)
                                        {
                                            pl.Hp_update((int)(damage * 0.2f), false, false);
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }

                // A physical hit passes through Stateperfab_creat(901) with a negative num,
                // lowering armor and its icon, and any amount past zero comes off hp. Example:
                // armor 3, hit -5 → armor -2 → hp loses 2, armor 0. Non-physical hits skip armor.
                if (armor > 0)
                {
                    if (physical)
                    {
                        Stateperfab_creat(901, (int)damage);
                        if (armor < 0)
                        {
                            hp -= 0 - armor;
                            armor = 0;
                        }
                    }
                    else
                    if (!physical)
                    {
                        hp += damage;
                    }
                }
                else
                {
                    // Without armor, state 2014 turns the whole hit into that much armor and
                    // returns before the red flash, EnemyOver and popup.
                    for (int j = 0; j < State.Count; j++)
                    {
                        if (State[j].id == 2014)
                        {
                            Stateperfab_creat(901, (int)Mathf.Abs(damage));
                            return;
                        }
                    }
                    hp += damage;
                }

                // Update fades this red tint back; gm.EnemyOver is called after each hit that
                // reaches this point.
                iTween.ColorTo(img.gameObject, new Color(1, 0.0f, 0.0f, 1), 0.5f);
                gm.EnemyOver();
            }
            // When this named enemy is at or below 10% hp and nothing is queued yet, card 302 is
            // queued; this is checked after any hit that was not dodged.
            if (gm.roundcreatcard_enemy.Count == 0 && hp <= hp_max * 0.1 && enemyname == "烈焰魔女")
            {
                gm.roundcreatcard_enemy.Add(302);
            }
            SoundManager._instance.Play("jkz", new Vector3(0, 0, 0), "2D");
            GameObject count_str1 = rc.Lom.numtxtPop();
            count_str1.transform.SetParent(hp_txt.transform, false);
            count_str1.GetComponent<TextObj>().play = false;
            count_str1.GetComponent<TextObj>().Show(damage.ToString(), "red");
        }
        else
        {

            // Healing: 126 blocks it outright, 2019 doubles it and plays its icon animation, and
            // 142 turns the part above hp_max into armor. Example: hp 18/20, heal 5 → 3 armor. The
            // list is walked in order, so a 2019 listed after 142 doubles only after the overflow
            // was measured.
            for (int j = 0; j < State.Count; j++)
            {
                s = State[j].id;
                switch (s)
                {
                    case 126:
           
                        return;
                    case 2019:
                        damage *= 2;
                        State_show(2019);
                        break;
                    case 142:
                        if (hp + damage > hp_max)
                        {
                            Stateperfab_creat(901, (int)(hp + damage - hp_max));
                        }
                        break;
                    case 2004:
                        for (int o = 0; o < State.Count; o++)

                        {
                            s = State[o].id;
                            switch (s)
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
            // hp can pass hp_max here; Stateshow clamps it.
            hp += damage;

            GameObject count_str = rc.Lom.numtxtPop();
            count_str.transform.SetParent(hp_txt.transform, false);
            count_str.GetComponent<TextObj>().play = false;
            count_str.GetComponent<TextObj>().Show(damage.ToString(), "green");
        }
        Stateshow();
    }
   
    /// <summary>
    /// Positive amounts add mana; zero and negative ones go through mp_breaks and removal. State
    /// 117 counts both gains and losses, and 116 only gains.
    /// </summary>
    public void Mp_update(float damage)
    {
        if (damage > 0)
        {
            mp += damage;
            for (int i = 0; i < Stateprefabe_obj.Count; i++)
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                // Example: mp 8/10, gain 5 → mp 13, counted Clamp(5, 0, 2) = 2.
                if (ps.id == 116 || ps.id == 117)
                {
                    // This runs after mp has already increased, so the headroom is measured
                    // against the mp before the gain.
                    ps.mpcount_enemy += Mathf.Clamp(damage, 0, mp_max - mp + damage);
                }
            }

            SoundManager._instance.Play("回血1", new Vector3(0, 0, 0), "2D");
            GameObject count_str = rc.Lom.numtxtPop();
            count_str.transform.SetParent(hp_txt.transform, false);
            count_str.GetComponent<TextObj>().play = false;
            count_str.GetComponent<TextObj>().Show("+" + damage.ToString(), "blue");
        }
        else
        {

            // mp_breaks is added to the loss, and the clamp stops the result from becoming a gain.
            damage += mp_breaks;
            if (damage > 0)
            {
                damage = 0;
            }
            for (int i = 0; i < Stateprefabe_obj.Count; i++)
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                // Counts only the mana actually present: mp 3 and damage -5 give Clamp = -3, so 3
                // is added.
                if (ps.id == 117)
                {
                    ps.mpminuscount_enemy -= Mathf.Clamp(damage, -mp, 0);
                }
            }
            mp += damage;

        }
        // Clamps mp back into 0..mp_max after the change.
        Stateshow();

    }
    /// <summary>
    /// Clamps hp and mp into their ranges and shows them as truncated integers, e.g. 12.7 shows as
    /// 12.
    /// </summary>
    public void Stateshow()
    {
        hp = Mathf.Clamp(hp, 0, hp_max);
        mp = Mathf.Clamp(mp, 0, mp_max);
        hp_txt.text = ((int)hp).ToString() + "/" + ((int)hp_max).ToString();
        mp_txt.text = ((int)mp).ToString() + "/" + ((int)mp_max).ToString();

    }
    /// <summary>
    /// Plays the animation on each icon whose id matches, so duplicate entries of a non-stacking id
    /// all animate.
    /// </summary>
    public void State_show(int id)
    {
        for (int i = 0; i < Stateprefabe_obj.Count; i++)
        {
            Player_State p = Stateprefabe_obj[i].GetComponent<Player_State>();
            if (p.id == id)
            {
                p.Animshow();
            }
        }
    }
    /// <summary>
    /// Finds the sprite by a linear search of rc.cardimg ids and falls back to the first entry, so
    /// the array must not be empty.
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
}
