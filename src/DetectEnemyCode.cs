/*
 * Sends EnableUpdate to any object tagged Enemy as it enters this trigger, and DisableUpdate as it
 * leaves.
 */
using UnityEngine;

public class DetectEnemyCode : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Enemy")
		{
			col.SendMessage("EnableUpdate");
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.tag == "Enemy")
		{
			col.SendMessage("DisableUpdate");
		}
	}
}
