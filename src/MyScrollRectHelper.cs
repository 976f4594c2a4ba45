/*
 * Splits the horizontal scroll range evenly among the content's children, one page each.
 * ListPageValueInit must run before BtnRightGo, which does nothing while the page table is empty.
 * The table keeps its old length if children are added later, until ListPageValueInit runs again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按页翻动ScrollRect，每页是content的一个子物体，翻过最后一页回到第一页
/// </summary>
public class MyScrollRectHelper : MonoBehaviour
{
    public ScrollRect sr;
    public int nowindex;
    float[] pageValues = new float[0];

    //按content的子物体数量计算每页的位置
    public void ListPageValueInit()
    {
        int count = sr.content.childCount;
        pageValues = new float[count];
        for (int i = 0; i < count; i++)
        {
            // Five children give 0, 0.25, 0.5, 0.75 and 1; a single child gives 0, which also
            // avoids dividing by zero.
            pageValues[i] = count > 1 ? i / (float)(count - 1) : 0;
        }
        nowindex = 0;
        sr.horizontalNormalizedPosition = 0;
    }
    //下一页
    public void BtnRightGo()
    {
        if (pageValues.Length == 0)
            return;
        nowindex = (nowindex + 1) % pageValues.Length;
        sr.horizontalNormalizedPosition = pageValues[nowindex];
    }
}
