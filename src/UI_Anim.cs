using UnityEngine;

public class UI_Anim : MonoBehaviour
{
    Animation anim;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Despite its name, this only deactivates the object it sits on.
    /// </summary>
    public void Active()
    {
        gameObject.SetActive(false);
    }
}
