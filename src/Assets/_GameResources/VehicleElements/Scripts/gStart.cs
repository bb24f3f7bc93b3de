/*
 * Passes a trigger entry to obj as Finish after LastCheck has been received, otherwise as
 * FinStart.
 */
using UnityEngine;

public class gStart : MonoBehaviour
{
    public GameObject obj;
    bool lastCheck;

    void LastCheck() {
        lastCheck = true;
    }

    private void OnTriggerEnter(Collider coll) {
        obj.SendMessage(lastCheck ? "Finish" : "FinStart");
    }
}
