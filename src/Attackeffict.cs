/*
 * Spawns pooled attack effects on a canvas. Start publishes the static instance and caches the
 * pool, which EffectCreat needs before it can run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attackeffict : MonoBehaviour
{
    public static Attackeffict instance;
    public Transform Convas;
    public List<GameObject> AttackEffectobj;


    // Use this for initialization
    void Start()
    {
        instance = this;
        lom = ListObjManager._instance;
        
    }
    ListObjManager lom;

    public void EffectCreat(int i,Vector3 v3)
    {
       
       GameObject obj=lom.effectPop(AttackEffectobj[i], v3);
       obj.transform.SetParent(Convas,false);
       obj.transform.localScale = new Vector2(8,8);
    }
}
