/*
 * Sets the message box's rankBoard flag while a Player-tagged collider is inside this trigger, and
 * clears it when that collider leaves.
 */
using UnityEngine;

public class DetectRankBoard : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.rankBoard = true;
		}
	}
	
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.rankBoard = false;
		}
	}
	
}
