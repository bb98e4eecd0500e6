/*
 * Points the parent's AIMovement at an object tagged Player while it is inside this trigger, and
 * clears the target when it leaves.
 */
using UnityEngine;

public class DetectAreaAI : MonoBehaviour {

    public AIMovement aiControl;

    private void Awake()
    {
        aiControl = GetComponentInParent<AIMovement>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            aiControl.target = col.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            aiControl.target = null;
        }
    }

}
