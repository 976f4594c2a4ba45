/*
 * While a card is held in Player.cardobj and its cardState is not 22, each frame converts the
 * mouse position into this RectTransform's local space through cam and moves the card there, so it
 * follows the pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

public class Enert : MonoBehaviour
{
    public RotateCard rc;
    public Camera cam;
    RectTransform m_RectTransform;
    Vector3 oldPos, newPos, cha;
    Vector2 pos;
    void Awake()
    {

        m_RectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()

    {


        if (Player.cardobj && Player.cardobj.GetComponent<Mycard>().cardState != 22)
        {

            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                      m_RectTransform, Input.mousePosition, cam,
                      out pos);
            Player.cardobj.transform.localPosition = pos;

        }


    }
}
