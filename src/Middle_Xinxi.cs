/*
 * Shows a list of tips. Start creates one text item per string under cos and then calls
 * mr.ListPageValueInit. While the object is enabled, the coroutine calls mr.BtnRightGo every five
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Middle_Xinxi : MonoBehaviour
{
    public List<string> Tips;
    public GameObject Tipstext;
    public MyScrollRectHelper mr;
    public Transform cos;
    private void Start()
    {
        for(int i=0;i< Tips.Count;i++)
        {
            GameObject go = Instantiate(Tipstext);
            go.GetComponent<Text>().text = Tips[i];
            go.transform.SetParent(cos, false);
        }
        mr.ListPageValueInit();

    }
    private void OnEnable()
    {
        StartCoroutine(ForplayTips());
    }
    IEnumerator ForplayTips()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            mr.BtnRightGo();
        }
      
    }
}
