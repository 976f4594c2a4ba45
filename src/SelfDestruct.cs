/*
 * On each enable, hands the object back to the effect pool after selfdestruct_in seconds; zero
 * skips this.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{

	// Use this for initialization
	void OnEnable()
    {
        if(selfdestruct_in!=0){
            Invoke("Delet", selfdestruct_in);
        }
        
    }
    public float selfdestruct_in=4f;

    private void Delet()
    {
        ListObjManager._instance.effectPush(this.gameObject);
    }
}
