/*
 * Holds one stage's data and reacts to its button. Btndown shows the stage in FubenManage,
 * highlights itself through the Animator's Choose flag and plays a click sound. Gk_goto refills
 * EnemyList_Combat from EnemyList, then hands itself to the CanvasManager found on the Canvas
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fuben_Button : MonoBehaviour
{
    public int id;
    public int dis;
    public bool exchange;
    public string Gkname;
    public string Gkbase;
    public string Gkfeatures;
    public float money;
    public float ex;
    public string[] Gkdis_base = new string[] { };
    public List<int> Gk_State;
    public List<GameObject> EnemyList;
    public List<GameObject> EnemyList_Combat;
    public FubenManage fm;
    GameObject Canvas;
    CanvasManager cm;
    Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }
    void Start()
    {
        Canvas = GameObject.Find("Canvas");
        cm = Canvas.GetComponent<CanvasManager>();
    }

    public void Gk_goto()
    {

        // Clearing first stops enemies piling up across repeated entries.
        EnemyList_Combat.Clear();
        for (int i = 0; i < EnemyList.Count; i++)
        {
            EnemyList_Combat.Add(EnemyList[i]);
        }
        cm.Gk_goto(this);
    }
    public void Btndown()
    {
        fm.Show(this);
        Anim_state(true);
        cm.ButtonSoundPlay("按键1");
    }
    public void Anim_state(bool a)
    {
        anim.SetBool("Choose",a);
    }
}
