/*
 * Turns the message box's tester mode on while the player is inside this trigger, and off again
 * when they leave.
 */
using UnityEngine;

public class CallTesterMode : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D col)
    {
            if(col.gameObject.tag == "Player")
            {
                ControlMessageBox.Instance.testerMode = true;
            }
    }
    
    void OnTriggerExit2D(Collider2D col)
    {
            if(col.gameObject.tag == "Player")
            {
                ControlMessageBox.Instance.testerMode = false;
            }
    }
}
