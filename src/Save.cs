/*
 * Serializable container for game state: deck lists, player stats, the card library, stage
 * rewards, lock and completion lists, and the shop's goods ids. All of it is held as plain public
 * fields so it can be written and read as a whole.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Save
{

    /// <summary>
    /// Unlike the lists below, deck has no initializer, so it is null on a freshly constructed Save
    /// until it is assigned.
    /// </summary>
    public List<int> deck;
    public int playid;
    public float money;
    public float delnum;
    public float hp_max;
    public float mp_max;
    public float mp_new;
    public float ex;
    public float ex_max;
    public float speed;
    public int mycard_num;
    public int mycardstart_num;
    public int Lv = 0;
    public float pugong_damage;
    public float Sound_intensity;
    public float cardspeed;
    public int DeckNumup;
    public int DeckNumdown;

    public int layer25_num;
    public int layer26_num;

    public List<bool> gx = new List<bool>();
    public List<RotateCard.PlayDeck> playXinxi = new List<RotateCard.PlayDeck>();
    public List<RotateCard.libraryes> librarys = new List<RotateCard.libraryes>();
    public List<Guanka_UI.Gk_reward> Gk_reward = new List<Guanka_UI.Gk_reward>();

    public List<int> cardDeck1 = new List<int>(0);
    public List<int> cardDeck2 = new List<int>(0);
    public List<int> cardDeck3 = new List<int>(0);
    public List<int> cardDeck4 = new List<int>(0);
    

    /// <summary>
    /// Matches Steor.goods_id: six shop slots, where 0 marks a slot still to be rolled and -1 a
    /// slot that Steor shows as card 1 priced "0".
    /// </summary>
    public int[] goods_id = new int[6];


    public List<bool> Fblock = new List<bool>();

    public List<Gk_lock> Gklock = new List<Gk_lock>();

    public List<Gk_compler> Gkcompler = new List<Gk_compler>();

    public List<int> State_start = new List<int>();

    /// <summary>
    /// Four entries each, with default values of zero until they are filled.
    /// </summary>
    public int[] layer25_play = new int[4];
    public int[] layer26_play = new int[4];

}
