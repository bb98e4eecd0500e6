/*
 * Plays a one-time log message when the player enters this trigger. logType picks which of three
 * static one-shot flags gates it. The matching branch stops the player, loads the linked
 * NpcMessage into the message box before starting it, and clears the flag so that entering again
 * does nothing.
 */
using UnityEngine;

public class DetectNewLog : MonoBehaviour {

	public int logType;
	public NpcMessage _npcMessage;
	
	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.gameObject.tag == "Player")
		{
			if(logType == 0 && VariableStatic.greyPart)
			{
				c.GetComponent<CharacterBehavior>().SetHorizontalMove(0);
				c.GetComponent<CharacterBehavior>().SetVerticalMove(0);
				_npcMessage.SetMessage();
				ControlMessageBox.Instance.StartMessage();
				ControlMessageBox.Instance.clearMessage = true;
				VariableStatic.greyPart = false;
			}
			else if(logType == 1 && VariableStatic.violaPart1)
			{
				c.GetComponent<CharacterBehavior>().SetHorizontalMove(0);
				c.GetComponent<CharacterBehavior>().SetVerticalMove(0);
				_npcMessage.SetMessage();
				ControlMessageBox.Instance.StartMessage();
				ControlMessageBox.Instance.clearMessage = true;
				VariableStatic.violaPart1 = false;
				// The item bonus runs only while its flag is still true, so it is granted once,
				// together with the message.
				DataMaterial.Instance.material[30].ItemAmount += 2;
			}
			else if(logType == 2 && VariableStatic.violaPart2)
			{
				c.GetComponent<CharacterBehavior>().SetHorizontalMove(0);
				c.GetComponent<CharacterBehavior>().SetVerticalMove(0);
				_npcMessage.SetMessage();
				ControlMessageBox.Instance.StartMessage();
				ControlMessageBox.Instance.clearMessage = true;
				VariableStatic.violaPart2 = false;
				DataMaterial.Instance.material[31].ItemAmount += 2;
				DataMaterial.Instance.material[33].ItemAmount += 1;
			}
			
		}
	}
}
