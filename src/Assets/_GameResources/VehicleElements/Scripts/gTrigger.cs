/*
 * A one-shot trigger: any collider entering it activates obj, or, if obj is unset, sends LastCheck
 * to STARTPOS, and then the trigger destroys itself.
 */
using UnityEngine;

public class gTrigger : MonoBehaviour
{
    public GameObject obj;
    private void OnTriggerEnter(Collider coll) {
		if (obj == null) {
            GameObject.Find("STARTPOS").SendMessage("LastCheck");
		}
		else {
            obj.SetActive(true);
        }

        Destroy(this.gameObject);
        
    }
}
