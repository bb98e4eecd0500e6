/*
 * A trigger zone that offers a scene change while the player stands in it, and in battle mode
 * swaps the attack button for an interact button on entry and back on exit.
 */
using UnityEngine;

public class WarpToScene : MonoBehaviour
{
	public string sceneName;
	public bool toBattle;

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag=="Player")
		{
			ControlMessageBox.Instance.SetWarpScene(sceneName,toBattle);
			// The button swaps only in battle mode. Other modes keep their own button
			// layout.
			if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
			{
				ButtonController.Instance.SwitchButtonToInteract();
			}
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag=="Player")
		{
			ControlMessageBox.Instance.ResetWarp();
			if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
			{
				ButtonController.Instance.SwitchButtonToAttack();
			}
		}
	}
}
