/*
 * Drives the stage selection screen. Fb indexes the current entry in FbList, and Fb_show writes
 * the names of the current, previous and next entries. Gkup moves Fb, swaps which container in
 * Gk_cos is shown and refreshes those labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Guanka_UI : MonoBehaviour
{
    public Text fb;
    public Text fb_1;
    public Text fb_2;
    public GameObject fb2_img;
    public FubenManage fm;
    public List<string> FbList;
    public List<bool> Fblock;
    public List<GameObject> Gk_cos;
    public List<Gk_lock> Gklock;
    public List<Gk_compler> Gkcompler;
    public List<Gk_reward> Gk_Reward;
    public int Fb;
    public GameObject Gk;
    public Transform Count;
    private void Start()
    {
        Fb_show();
    }

    private void Fb_show()
    {
        fb.text = FbList[Fb];
        if(Fb>=1)
        {
            fb_1.text = FbList[Fb-1];
        }
        else
        {
            fb_1.text = "";
        }
        if(Fb<FbList.Count-1)
        {
            fb_2.text = FbList[Fb + 1];
            // When the next entry's Fblock flag is true, fb2_img fades in over one second; when it
            // is false, the image fades out.
            if (Fblock[Fb+1])
                iTween.ColorTo(fb2_img, new Color(1, 1, 1, 1f), 1f);
            else
                iTween.ColorTo(fb2_img, new Color(1, 1, 1, 0f), 1f);
        }
        else
        {
            fb_2.text = "";
        }
    }
    public void Gkup(int i)//下个卡副本
    {
        // A move onto an in-range entry whose Fblock flag is true is refused before anything
        // changes.
        if (Fb + i >= 0 && Fb + i < Fblock.Count && Fblock[Fb + i])
            return;
        fm.Show_null();
        if (i != 0)//续玩上个副本也要使用该函数置0i
            Gk_cos[Fb].gameObject.SetActive(false);
        Fb += i;
        // An out-of-range move is undone. With Fb 0 and i -1, container 0 is hidden, Fb becomes -1
        // and goes back to 0, and container 0 is shown again.
        if (Fb > FbList.Count - 1 || Fb < 0)
            Fb -= i;
        Gk_cos[Fb].gameObject.SetActive(true);
        // Each child whose flag in Gklock[Fb] is false gets its animator's Lock bool cleared. The
        // flag list needs an entry for every child.
        for (int a = 0;a< Gk_cos[Fb].transform.childCount;a++)
        {
            if (!Gklock[Fb].Gklock[a])
                Gk_cos[Fb].transform.GetChild(a).GetComponent<Animator>().SetBool("Lock",false);
        }
        Fb_show();
    }






    [System.Serializable]
    public struct Gk_reward
    {
        public int id;
        public List<Gk_rewards> Gk_rewards;
    }
    [System.Serializable]
    public struct Gk_rewards
    {
        public int cardid;
        public int num;
        public int probability;
    }
}
