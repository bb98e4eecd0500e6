/*
 * Raises the message box's gacha flag while a Player-tagged collider is inside this trigger, and
 * clears it on exit.
 */
using UnityEngine;

public class DetectGacha : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.gacha = true;
		}
	}
	
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.gacha = false;
		}
	}

}
