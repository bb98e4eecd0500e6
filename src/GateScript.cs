using UnityEngine;

/// <summary>
/// In battle control mode only, it turns the action button into Interact while the player stands in
/// the gate.
/// </summary>
public class GateScript : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D col)
    {
            if(col.gameObject.tag == "Player")
            {
                if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
                {
                ButtonController.Instance.SwitchButtonToInteract();
                ControlMessageBox.Instance.toGate = true;
                }
            }
    }
    
    void OnTriggerExit2D(Collider2D col)
    {
            if(col.gameObject.tag == "Player")
            {
                if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
                {
                ButtonController.Instance.SwitchButtonToAttack();
                // The exit undoes the enter. toGate is true only while the player is inside.
                ControlMessageBox.Instance.toGate = false;
                }
            }
    }
}
