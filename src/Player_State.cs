/*
 * Manages one status icon that belongs to either the player or the enemy. Star resets the counters
 * and calls SetId, which builds the tooltip text from item data. Coroutine_open then records the
 * side and starts the effect coroutines that match the id. Those coroutines watch the shared
 * counters and round numbers on GameManager, apply effects to Player or Enemy, and call Num to
 * lower the stack. When the stack reaches zero, Show detaches the icon from its owner's lists and
 * hands the object to ListObjManager for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player_State : MonoBehaviour
{
    /// <summary>
    /// Stack count. Show hides the number at 1 or below, and at 0 or less it removes the status.
    /// </summary>
    public int num;
    public int id;
    public int type;
    /// <summary>
    /// Round number at which the round timers last fired. Coroutine_open sets it, and each trigger
    /// moves it to the current round.
    /// </summary>
    public int round_num = 0;
    /// <summary>
    /// Interval in rounds for Roundnum_*. A value of 0 means Coroutine_open never starts that
    /// timer.
    /// </summary>
    public int roundnum = 0;
    /// <summary>
    /// Interval in rounds for RoundnumDestroy_*, which removes one stack each time it fires.
    /// </summary>
    public int destroy_roundnum = 0;
    /// <summary>
    /// True when the status belongs to the player side. Show uses it to choose which owner's lists
    /// to remove from.
    /// </summary>
    public bool play;

    /// <summary>
    /// Accumulators that the coroutines consume once they cross a threshold: at or below -5 for
    /// damage, and at or above 3 for both mp counters.
    /// </summary>
    public float damagecount_play = 0;
    public float damagecount_enemy = 0;
    public float mpcount_play = 0;
    public float mpcount_enemy = 0;
    public float mpminuscount_play = 0;
    public float mpminuscount_enemy = 0;

    public Image image;
    public Text text;
    public string State_base;
    public Player pl;
    public Enemy em;
    public GameManager gm;
    Animator anim;
    Forindexs.ForIndex fi;
    Items iteminfo;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        fi = new Forindexs.ForIndex();
    }
    /// <summary>
    /// Resets every counter and timer to zero before SetId loads the description. Any roundnum or
    /// destroy_roundnum must be assigned after this call and before Coroutine_open, or the round
    /// timers will not start.
    /// </summary>
    public void Star(int id)
    {
        num = 0;
        damagecount_play = 0;
        damagecount_enemy = 0;
        mpcount_play = 0;
        mpcount_enemy = 0;
        mpminuscount_play = 0;
        mpminuscount_enemy = 0;
        round_num = 0;
        roundnum = 0;
        destroy_roundnum = 0;
        SetId(id);
    }
    public void Animshow()
    {
        anim.SetTrigger("jihuo");
    }
    /// <summary>
    /// An argument of 0 clears the stack completely, and any other value is added to it. For
    /// example, Num(-1) on a stack of 1 gives 0, and Show then removes the status.
    /// </summary>
    public void Num(int a)
    {
        if (a==0)
        {
            num = 0;
        }
        else
        {
            num += a;
        }
        Show();
    }
    public void Show()
    {
        // A count of exactly 1 is shown as blank text, so only stacks of 2 or more display a
        // number.
        if (num>1)
        {
            text.text = num.ToString();
            return;
        }
        text.text = "";
        if (num<=0)
        {
            // Stops every effect coroutine before the status is detached, so none of them keeps
            // acting on an owner that no longer lists it.
            StopAllCoroutines();
            if (play)
            {
                try
                {
                    // Forindex looks up this id's position in the owner's State list. The finally
                    // block removes the GameObject from Stateprefabe_obj even if this line throws.
                    pl.State.RemoveAt(fi.Forindex(pl.State, id));
                }
                finally
                {
                    pl.Stateprefabe_obj.Remove(gameObject);
                }
                
            }
            else
            {
                try
                {
                    // On the enemy side a failed lookup is swallowed by the empty catch, so
                    // removal carries on either way.
                    em.State.RemoveAt(fi.Forindex(em.State, id));
                }
                catch
                {

                }
                finally
                {
                    em.Stateprefabe_obj.Remove(gameObject);
                }
                
            }
            // After detaching, the GameObject goes back to the shared pool rather than being
            // destroyed.
            ListObjManager._instance.StatePush(gameObject);
        }
    }
    /// <summary>
    /// Shows the shared State_UI tooltip with this status's description while the button is held.
    /// ButtonUp hides it again.
    /// </summary>
    public void ButtonDown()
    {
        State_UI State_UI = State_UI._instance;
        State_UI.gameObject.SetActive(true);

        State_UI.text.text = State_base;
    }
    public void ButtonUp()
    {
        State_UI State_UI = State_UI._instance;
        State_UI.gameObject.SetActive(false);
    }
    public void SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            // If the id is unknown, State_base and type keep their previous values.
            return;
        }
        State_base = "";
        if (iteminfo.itemtype == 1)
        {
            State_base += "<b>"+iteminfo.itemname + "(装备):</b>";
        }
        else
        {
            State_base += "<b>" + iteminfo.itemname + ":</b>";
        }
        float damage = iteminfo.itemdamage;
        type = iteminfo.itemtype;
        // itembase is split on '|', and any token that is exactly "damage" becomes the damage
        // value in red rich text. For example, "Deal |damage| hurt" with damage 5 becomes "Deal
        // <color=#ff0000ff>5</color> hurt".
        string[] itembase = iteminfo.itembase.Split('|');
        for (int i = 0; i < itembase.Length; i++)
        {
            if (itembase[i]== "damage")
            {
                State_base += "<color=#ff0000ff>"+damage.ToString()+"</color>";
            }
            else
            {
                State_base += itembase[i];
            }
        }
    }
    /// <summary>
    /// Must run after SetId, because both the switch and the round timers depend on id, roundnum
    /// and destroy_roundnum. round_num is snapshotted here from the side's current round, so the
    /// timers count from this moment.
    /// </summary>
    public void Coroutine_open(bool player)
    {
        this.play = player;
        if (player == true)
        {
            this.round_num = this.gm.roundnum_play;
            switch (id)
            {
                case 121:
                case 140:
                case 145:
                    StartCoroutine("Damagecount_Play");
                    break;
                case 116:
                    StartCoroutine("Mpcount_Play");
                    break;
                case 117:
                    StartCoroutine("Mpcount_Play");
                    StartCoroutine("Mpminuscount_Play");
                    break;
                default:
                    break;
            }
            if (roundnum > 0)
            {
                StartCoroutine("Roundnum_Play");
            }
            if (destroy_roundnum > 0)
            {
                StartCoroutine("RoundnumDestroy_Play");
            }
        }
        else
        {
            this.round_num = this.gm.roundnum_enemy;
            switch (id)
            {
                case 121:
                case 140:
                case 145:
                    StartCoroutine("Damagecount_Enemy");
                    break;
                case 116:
                    StartCoroutine("Mpcount_Enemy");
                    break;
                case 117:
                    StartCoroutine("Mpcount_Enemy");
                    StartCoroutine("Mpminuscount_Enemy");
                    break;
                default:
                    break;
            }
            if (roundnum > 0)
            {
                StartCoroutine("Roundnum_Enemy");
            }
            if (destroy_roundnum > 0)
            {
                StartCoroutine("RoundnumDestroy_Enemy");
            }
        }
        
    }
    /// <summary>
    /// Fires when damagecount_play reaches -5 or less. The amount is the negated counter divided by
    /// 5, so -12 gives 2.4 per application.
    /// </summary>
    IEnumerator Damagecount_Play()
    {
        while(true)
        {
            int add = 0;
            yield return new WaitUntil(() => damagecount_play <= -5);
            // Each status with id 2004 on the same side adds one extra repetition. Because the
            // loop runs add+1 times, two such statuses apply the effect three times.
            for (int i = 0; i < pl.State.Count; i++)
            {
                if (pl.State[i].id == 2004)
                {
                    add++;
                }
            }
            for (int i = 0; i <= add; i++)
            {
                if (id == 121)
                {
                    pl.Hp_update((damagecount_play / 5f) * -1, true, true);
                }
                else if(id == 140)
                {
                    pl.hp_max += (damagecount_play / 5f) * -1;
                    pl.Stateshow();
                }
                else if (id == 145)
                {
                    pl.mp_max += (damagecount_play / 5f) * -1;
                    pl.Stateshow();
                }
            }
            if (damagecount_play <= -5)
            {
                // Adding 5*(-d/5) equals subtracting d itself, so the counter returns to 0 rather
                // than keeping a remainder. Unlike the other counters, this one has no 0.1 s delay
                // before the reset.
                damagecount_play += 5 * ((damagecount_play / 5f) * -1);
            }
        }
    }
    IEnumerator Mpcount_Play()
    {
        int add = 0;
        while (true)
        {
            add = 0;
            yield return new WaitUntil(() => mpcount_play >= 3);
            for (int i = 0; i < pl.State.Count; i++)
            {
                if (pl.State[i].id == 2004)
                {
                    add++;
                }
            }
            for (int i = 0; i <= add; i++)
            {
                if (id == 116)
                {
                    // With mpcount_play at 6, id 116 passes -2 to em.Hp_update and id 117 passes
                    // -6.
                    em.Hp_update((1 * (mpcount_play / 3f)) * -1, true, true);
                }
                else if (id == 117)
                {
                    em.Hp_update((3 * (mpcount_play / 3f)) * -1, true, true);
                }
            }
            // The short wait happens before the counter is reset, so the WaitUntil condition still
            // holds for the whole delay.
            yield return new WaitForSeconds(0.1f);
            if (mpcount_play >= 3)
            {
                // 3*(m/3) equals m, so the counter drops to 0 whenever it is at 3 or above.
                mpcount_play -= 3 * (mpcount_play / 3f);
            }
        }
    }
    IEnumerator Mpminuscount_Play()
    {
        while (true)
        {
            int add = 0;
            yield return new WaitUntil(() => mpminuscount_play >= 3);
            for (int i = 0; i < pl.State.Count; i++)
            {
                if (pl.State[i].id == 2004)
                {
                    add++;
                }
            }
            for (int i = 0; i <= add; i++)
            {
                // Passes -6 per 3 points accumulated, so a counter of 3 gives -6 per repetition.
                pl.Hp_update(6 * (mpminuscount_play / 3f) * -1, true, true);
            }
            yield return new WaitForSeconds(0.1f);
            if (mpminuscount_play >= 3)
            {
                mpminuscount_play -= 3 * (mpminuscount_play / 3f);
            }
        }
    }
    IEnumerator Damagecount_Enemy()
    {
        while (true)
        {
            int add = 0;
            yield return new WaitUntil(() => damagecount_enemy <= -5);
            for (int i = 0; i < em.State.Count; i++)
            {
                if (em.State[i].id == 2004)
                {
                    add++;
                }
            }
            for (int i = 0; i <= add; i++)
            {
                if (id == 121)
                {
                    em.Hp_update((damagecount_enemy / 5) * -1, false, true);
                }
                else if (id == 145)
                {
                    em.mp_max += (damagecount_enemy / 5) * -1;
                    em.Stateshow();
                }
                else
                {
                    em.hp_max += (damagecount_enemy / 5) * -1;
                    em.Stateshow();
                }
            }
            yield return new WaitForSeconds(0.1f);
            if (damagecount_enemy <= -5f)
            {
                this.damagecount_enemy += 5 * ((damagecount_enemy / 5f) * -1);
            }
        }
    }
    IEnumerator Mpcount_Enemy()
    {
        while (true)
        {
            int add = 0;
            yield return new WaitUntil(() => mpcount_enemy >= 3);
            for (int i = 0; i < em.State.Count; i++)
            {
                if (em.State[i].id == 2004)
                {
                    add++;
                }
            }
            for (int i = 0; i <= add; i++)
            {
                if (id == 116)
                {
                    pl.Hp_update((1 * (mpcount_enemy / 3)) * -1, false, true);
                }
                else//117
                {
                    pl.Hp_update((3 * (mpcount_enemy / 3)) * -1, false, true);
                }
            }
            yield return new WaitForSeconds(0.1f);
            if (mpcount_enemy >= 3)
            {
                mpcount_enemy -= 3 * (mpcount_enemy / 3f);
            }
        }
    }
    IEnumerator Mpminuscount_Enemy()
    {
        while (true)
        {
            int add = 0;
            yield return new WaitUntil(() => mpminuscount_enemy >=3);
            for (int i = 0; i < em.State.Count; i++)
            {
                if (em.State[i].id == 2004)
                {
                    add++;
                }
            }
            for (int i = 0; i <= add; i++)
            {
                em.Hp_update((6 * (mpminuscount_enemy / 3f)) * -1, false, true);
            }
            yield return new WaitForSeconds(0.1f);
            if (mpminuscount_enemy >= 3f)
            {
                mpminuscount_enemy -= 3 * ((mpminuscount_enemy / 3f));
            }
        }
    }
    IEnumerator Roundnum_Play()
    {
        while (true)
        {
            // Fires once roundnum rounds have passed since round_num. Resetting round_num to the
            // current round makes it repeat every roundnum rounds.
            yield return new WaitUntil(() => gm.roundnum_play >= round_num + roundnum);
            round_num = gm.roundnum_play;

            switch (id)
            {
                case 2022:
                    // Half the time, adds one random status with an id from 2001 to 2021
                    // (Random.Range excludes the upper bound of 2022), rerolling 2008 and 2002.
                    // The starting value of 2008 forces at least one roll.
                    if (Random.Range(0,2) == 0)
                    {
                        int iiid = 2008;
                        while (iiid == 2008 || iiid == 2002)
                        {
                            iiid = Random.Range(2001,2022);
                        }
                        pl.Stateperfab_creat(iiid,1);
                    }
                    // Here continue restarts the while loop and goes back to waiting for the next
                    // interval.
                    continue;
                case 3007:
                case 3008:
                case 3009:
                    pl.Stateperfab_creat(420, 1);
                    continue;
                default:
                    continue;
            }
        }
    }
    IEnumerator Roundnum_Enemy()
    {
        while (true)
        {
            yield return new WaitUntil(() => gm.roundnum_enemy >= round_num + roundnum);
            round_num = gm.roundnum_enemy;

            switch (id)
            {
                case 2022:
                    // The enemy with this exact name always gets a status, drawn from 2003 to 2021
                    // with a longer exclusion list. Other enemies follow the same 50% rule as the
                    // player side.
                    if (em.enemyname == "魔王")
                    {
                        int iiid = 2008;
                        while (iiid == 2008 || iiid == 2002 || iiid == 2006 || iiid == 2012 || iiid == 2011 || iiid == 2015 || iiid == 2016 || iiid == 2018 || iiid == 2021)
                        {
                            iiid = Random.Range(2003, 2022);
                        }
                        // Both branches of the enemy-side 2022 trigger add the new status to the
                        // enemy.
                        em.Stateperfab_creat(iiid, 1);
                        continue;
                    }
                    if (Random.Range(0, 2) == 0)
                    {
                        int iiid = 2008;
                        while (iiid == 2008 || iiid == 2002)
                        {
                            iiid = Random.Range(2001, 2022);
                        }
                        em.Stateperfab_creat(iiid, 1);
                    }
                    continue;
                case 3007:
                case 3008:
                case 3009:
                    em.Stateperfab_creat(420, 1);
                    continue;
                default:
                    continue;
            }
        }
    }
    IEnumerator RoundnumDestroy_Play()
    {
        while (true)
        {
            yield return new WaitUntil(() => gm.roundnum_play >= round_num + destroy_roundnum);
            // Once the stack is empty, the timer stops firing, and round_num is left unchanged.
            if (num > 0)
            {
                round_num = gm.roundnum_play;
                // Num(-1) may empty the stack, which makes Show stop all coroutines and detach
                // this status.
                Num(-1);
                switch (id)
                {
                    case 903:
                        // Iterates backwards because Num(-1) on a 420 status can remove it from
                        // Stateprefabe_obj during the loop. Each 420 found also lowers the owner's
                        // Wbreaks by one.
                        for (int i = pl.Stateprefabe_obj.Count - 1; i >= 0; i--)
                        {
                            if (pl.Stateprefabe_obj[i].GetComponent<Player_State>().id == 420)
                            {
                                pl.Stateprefabe_obj[i].GetComponent<Player_State>().Num(-1);
                                pl.Wbreaks--;
                            }
                        }
                        break;
                }
            }
        }
    }
    IEnumerator RoundnumDestroy_Enemy()
    {
        while (true)
        {
            yield return new WaitUntil(() => gm.roundnum_enemy >= round_num + destroy_roundnum);
            if (num > 0)
            {
                round_num = gm.roundnum_enemy;
                Num(-1);
                switch (id)
                {
                    case 903:
                        for (int i = em.Stateprefabe_obj.Count - 1; i >= 0; i--)
                        {
                            if (em.Stateprefabe_obj[i].GetComponent<Player_State>().id == 420)
                            {
                                em.Stateprefabe_obj[i].GetComponent<Player_State>().Num(-1);
                                em.Wbreaks--;
                            }
                        }
                        break;
                }
            }
        }
    }
}
