/*
 * Raises the message box's callSaveEvent flag while a Player-tagged collider is inside this
 * trigger, and clears it on exit.
 */
using UnityEngine;

public class SaveEvent : MonoBehaviour 
{

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.callSaveEvent = true;
		}
	}
	
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.callSaveEvent = false;
		}
	}
}
