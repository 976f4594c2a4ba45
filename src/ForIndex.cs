/*
 * Helper lookups for the battle code: three FindIndex searches by id over state, card-library and
 * nightmare-record lists, each giving -1 when no entry matches, plus a percentage roll.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Forindexs
{
    /// <summary>
    /// 查找下标与概率判定
    /// </summary>
    public class ForIndex
    {
        //状态列表中对应id的下标，没有时为-1
        public int Forindex(List<State_num> list, int id)
        {
            return list.FindIndex(c => c.id == id);
        }
        //图鉴中对应卡牌id的下标，没有时为-1
        public int Forindex_libraryes(List<RotateCard.libraryes> list, int cardid)
        {
            return list.FindIndex(c => c.cardid == cardid);
        }
        //噩梦通关记录中对应副本id的下标，没有时为-1
        public int Forindex_playXinxi(List<RotateCard.PlayDeck> list, int fbid)
        {
            return list.FindIndex(c => c.fbid == fbid);
        }
        //以p%的概率返回true
        public bool Chance(int p)
        {
            // Random.Range with int bounds excludes the maximum, so it yields 0 to 99; p = 30 is
            // true for 30 of the 100 values, p <= 0 is never true and p >= 100 always is.
            return Random.Range(0, 100) < p;
        }
    }
}
