using UnityEngine;
using UnityEngine.UI;

//  PURPOSE
//  Turns off nasty white-box hit testing on Image UI elements that have clear
//  sections of their images.
//  Attach it to any GameObject with an Image component.

/// <summary>
/// 这脚本有批重叠按键的时候才用，属于无用报错脚本。在卡牌中已经绕过使用了。
/// </summary>
[RequireComponent(typeof(Image))]
public class DoAlphaTest : MonoBehaviour
{
     /// <summary>
     /// Clicks on pixels with alpha below this value pass through to whatever lies beneath.
     /// </summary>
     public float alphaTestThreshold = 0.05f;     // The alpha threshold at which hit testing will be disabled

    void Awake()//这个地方awake而不是start是因为，卡组获取事件在start后的动态生成卡牌中。
    {

        // Unity needs the sprite's texture to be readable for this threshold to work.
        GetComponent<Image>().alphaHitTestMinimumThreshold = alphaTestThreshold;   // Change the alpha threshold

    }
}
