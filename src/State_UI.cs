/*
 * Exposes itself through _instance and starts hidden until other code shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class State_UI : MonoBehaviour
{
    public static State_UI _instance;
    public Text text;
    
    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
    }
}
