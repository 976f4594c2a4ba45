/*
 * Floating text popup taken from a pool. On enable it moves to a random offset near its parent.
 * Show sets the text, color and optional font size. Update fades and drifts it until it is handed
 * back to the pool through lom.numtxtPush.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextObj : MonoBehaviour
{
    public Text text;
    public bool play;

    public ListObjManager lom;

    private void Awake()
    {
        lom = ListObjManager._instance;
    }
    private void OnEnable()
    {
        transform.localPosition = new Vector3(0, 0, 0);
        // The offset is x in -30..29 and y in -10..44, because integer Range excludes its maximum.
        transform.localPosition += new Vector3(UnityEngine.Random.Range(-30, 30), UnityEngine.Random.Range(-10, 45), 0);
    }
    public void Show(string basetxt,string color,params int[] size)
    {
        text.text = basetxt;
        // Any color name not listed falls back to red.
        switch (color)
        {
            case "green":
                text.color = new Color(0f, 1f, 0f, 1f);
                break;
            case "black":
                text.color = new Color(0f, 0f, 0f, 1f);
                break;
            case "yellow":
                text.color = new Color(1f, 1f, 0f, 1f);
                break;
            case "purple":
                text.color = new Color(155f/255, 0f, 1f, 1f);
                break;
            case "brown":
                text.color = new Color(155f/255, 80f/255, 30f/255, 1f);
                break;
            case "pink":
                text.color = new Color(1f, 0, 1f, 1f);
                break;
            case "blue":
                text.color = new Color(0f, 0, 1f, 1f);
                break;
            default:
                text.color = new Color(1f, 0f, 0f, 1f);
                break;
        }
        // The font size changes only when a size is passed, and any values after the first are
        // ignored.
        if (size.Length != 0)
        {
            text.fontSize = size[0];
        }
    }
    private void Update()
    {
        // Alpha moves 1.5*deltaTime of the way toward clear each frame, so at 60 fps it loses
        // about 2.5% per frame.
        text.color = Color.Lerp(text.color,Color.clear,Time.deltaTime*1.5f);
        if (play)
        {
            iTween.MoveBy(gameObject, Vector3.up * 5, 1.5f);
        }
        else
        {
            iTween.MoveBy(gameObject, Vector3.down * 5, 1.5f);
        }
        // The popup returns to the pool once alpha reaches 0.4, before it is fully transparent.
        if (text.color.a <= 0.4f)
        {
            lom.numtxtPush(gameObject);
        }
    }
}
