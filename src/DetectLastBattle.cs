/*
 * Sets the message box's lastBattleDecision flag while a Player-tagged collider is inside this
 * trigger, and clears it when that collider leaves.
 */
using UnityEngine;

public class DetectLastBattle : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.lastBattleDecision = true;
		}
	}
	
	
	void OnTriggerExit2D(Collider2D c)
	{
		if(c.gameObject.tag == "Player")
		{
			ControlMessageBox.Instance.lastBattleDecision = false;
		}
	}
}
