/*
 * Raises the message box's callSaveExitEvent flag while a Player-tagged collider is inside this
 * trigger, and clears it on exit.
 */
using UnityEngine;

public class SaveExitEvent : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.callSaveExitEvent = true;
		}
	}
	
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.callSaveExitEvent = false;
		}
	}
}
