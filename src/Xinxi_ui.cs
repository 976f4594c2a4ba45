/*
 * Message popup that registers itself as _instance. While active, Update pulses the alpha of its
 * text and background and hides it after 2.5 seconds. An object named "背景故事" takes a separate
 * path: it starts an iTween fade after 5 seconds and is hidden after 8.
 */
using UnityEngine;
using UnityEngine.UI;

public class Xinxi_ui : MonoBehaviour
{
    public static Xinxi_ui _instance;

    public Image img;
    public Text text;

    public float time;
    public float ColorAlpha;

    public CanvasManager cm;
    public Fuben_Button fb;

    bool aple;
    private void Awake()
    {
        _instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        if (gameObject.name == "背景故事")
        {
            if (gameObject.activeInHierarchy)
            {
                time += Time.deltaTime;

                if (time > 5f)
                {
                    // ColorTo is issued on every frame from 5 seconds onward, until the object is
                    // hidden.
                    iTween.ColorTo(gameObject, new Color(1, 1, 1, 0),3);
                    if (time > 8)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
            return;
        }
        if (gameObject.activeInHierarchy)
        {
            time+= Time.deltaTime;

            // Other messages hide after 2.5 s, and the timer and alpha are reset for the next time
            // they are shown.
            if (time > 1f/0.4f)
            {
                time = 0;
                text.color= new Color(255, 255, 255, 0);
                img.color = new Color(255f, 255f, 255f, 0f);
                ColorAlpha = 0;
                gameObject.SetActive(false);
                return;
            }
            // aple switches to fading out at alpha 0.95 and back to fading in at 0.5. Alpha rises
            // from 0 at half a unit per second and then swings between those bounds.
            if (text.color.a >= 0.95)
            {
                aple = true;

            }
            else if (text.color.a <=0.5f)
            {
                aple = false;
            }

            if (aple)
            {
                ColorAlpha-= Time.deltaTime/2;
            }
            else
            {
                ColorAlpha+= Time.deltaTime/2;
            } 
            text.color = new Color(255, 255, 255, ColorAlpha);
            // The text alpha follows ColorAlpha, while the image keeps a fixed dark grey with the
            // same alpha.
            img.color = new Color(0.1490196f, 0.1490196f, 0.1490196f, ColorAlpha);
        }
    }
}
