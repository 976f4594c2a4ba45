/*
 * Forwards begin-drag, drag and end-drag events from this object to the ScrollRect on the object
 * named "Scroll View", so dragging here scrolls that view. The ScrollRect is looked up again by
 * name on every event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SCCtrl : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public void OnBeginDrag(PointerEventData data)
    {
        GameObject.Find("Scroll View").GetComponent<ScrollRect>().OnBeginDrag(data);
    }
    public void OnDrag(PointerEventData data)
    {
        GameObject.Find("Scroll View").GetComponent<ScrollRect>().OnDrag(data);
    }
    public void OnEndDrag(PointerEventData data)
    {
        GameObject.Find("Scroll View").GetComponent<ScrollRect>().OnEndDrag(data);
    }

    //用于处理拖动事件
}
