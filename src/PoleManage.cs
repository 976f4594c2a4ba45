/*
 * Shows a dialogue sequence one line per Get call. cidian loads a plot's text, which uses '|' to
 * separate lines and ':' to separate the speaker from the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoleManage : MonoBehaviour
{
    public static PoleManage _instance;
    public Text Protagonistname;
    public Text Content;
    public int num=0;
    public GameObject poleobj;
    public Fuben_Button fb;
    plot plot;
    string[] plotArray;
    string[] plotArray_counts;
    private void Awake()
    {
        _instance = this;
    }
    private void Start()
    {
        poleobj.SetActive(false);
    }

    public void cidian(int i)
    {
        poleobj.SetActive(true);
        num = -1;
        plot = ItemInfo._instance.GetplotInfoById(i);
        plotArray = plot.icontent.Split('|');
        Get();
    }
    public void Get()
    {
        // For example, "A:hi|B:yo" shows two lines, and the third Get call closes the panel.
        if (num < plotArray.Length-1)
        {
            num++;
            plotArray_counts = plotArray[num].Split(':');
            Protagonistname.text = plotArray_counts[0];
            Content.text = plotArray_counts.Length > 1 ? plotArray_counts[1] : "";
            return;
        }
        // Only the plot with id 0 continues to fb.Gk_goto after its last line. Every other plot
        // just closes.
        if (plot.id == 0)
        {
            fb.Gk_goto();
            poleobj.SetActive(false);
            return;
        }
        poleobj.SetActive(false);
    }
}
