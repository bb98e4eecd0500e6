/*
 * Manages the three on-screen skill buttons and the attack/talk icon. Start applies controlMode:
 * battle mode shows the skill buttons and loads each icon from DataMagic's selected active magic,
 * while town mode hides them and shows the message icon. CountCoolTime runs per slot and reads
 * Casting's remaining cooldown every frame to drive that slot's fill gauge. The two Switch methods
 * swap the icons and set interactMode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonController : MonoBehaviour
{
	
	public bool interactMode;
	public enum ControllerMode
	{
		BattleMode,
		TownMode
	}
	
	public ControllerMode controlMode;
	
	public static ButtonController Instance;
	
	
	public UISprite attackIcon;
	public UISprite messageIcon;
	
	public List<ButtonSprite> button;
	
	public GameObject gatheringButton;
	
	private void Awake ()
	{
		Instance = this;
	}
	
	private void Start ()
	{
		SetButtonMode ();
	}


	/// <summary>
	/// DataMagic's slot numbers are one-based and the button list is zero-based, hence _number + 1.
	/// A selected ID of 0 means the slot is empty, and its button is hidden.
	/// </summary>
	public void AssignIcon (int _number)
	{
		
		
		if (DataMagic.Instance.FindSelectID (_number + 1, "Active") != 0) {
			
			button [_number].iconSprite.gameObject.SetActive (true);
			button [_number].cooldown.enabled = false;
			
			// The selected ID is converted to an index into activeMagic, and that magic's name
			// becomes the sprite name. The icon atlas is therefore looked up by magic name.
			button [_number].iconSprite.spriteName = DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (DataMagic.Instance.FindSelectID (_number + 1, "Active"), "Active")].magicName;
		} else if (DataMagic.Instance.FindSelectID (_number + 1, "Active") == 0) {
			button [_number].button.SetActive (false);
		}
		
		
	}

	/// <summary>
	/// Slot is one-based, from 1 to 3, and maps to button index slot minus one. Any other value
	/// only yields once. The fill is remaining time over total time, so 2.5 seconds left of 5 gives
	/// 0.5.
	/// </summary>
	public IEnumerator CountCoolTime (int slot, float cooldownTime)
	{
		
		if (slot == 1) {
			
			button[0].cooldown.enabled=true;
			
			// Loops once per frame while the counter is not negative. Afterwards the gauge is
			// switched off only if the last fill it wrote is at or below zero.
			while (Casting.Instance.cooldownSlotI >= 0) {
				
				button[0].cooldown.fillAmount = ConvertGuage(Casting.Instance.cooldownSlotI, cooldownTime);
				
				yield return new WaitForEndOfFrame();
			}
			
			
			if(button[0].cooldown.fillAmount<=0)
			{
				button[0].cooldown.enabled=false;
			}
			
			
			StopCoroutine ("CountCoolTime");
		}
		
		if (slot == 2) {
			
			button[1].cooldown.enabled=true;
			
			while (Casting.Instance.cooldownSlotII >= 0) {
				
				button[1].cooldown.fillAmount = ConvertGuage(Casting.Instance.cooldownSlotII, cooldownTime);
				yield return new WaitForEndOfFrame();
			}
			
			
			if(button[1].cooldown.fillAmount<=0)
			{
				button[1].cooldown.enabled=false;

			}
			
			
			StopCoroutine ("CountCoolTime");
		}
		
		if (slot == 3) {
			
			button[2].cooldown.enabled=true;
			
			while (Casting.Instance.cooldownSlotIII >= 0) {
				
				button[2].cooldown.fillAmount = ConvertGuage(Casting.Instance.cooldownSlotIII, cooldownTime);
				
				yield return new WaitForEndOfFrame();
			}
			
			
			if(button[2].cooldown.fillAmount<=0)
			{
				button[2].cooldown.enabled=false;
			}
			
			
			StopCoroutine ("CountCoolTime");
		}
		
		yield return null;
	}

	/// <summary>
	/// A maxValue of zero makes this float division return infinity or NaN instead of throwing.
	/// </summary>
	private float ConvertGuage (float curValue, float maxValue)
	{
		return curValue / maxValue;
	}

	public void SwitchButtonToInteract ()
	{
		
		messageIcon.enabled = true;
		attackIcon.enabled = false;
		interactMode = true;
	}
	
	public void SwitchButtonToAttack ()
	{
		
		messageIcon.enabled = false;
		attackIcon.enabled = true;
		interactMode = false;
	}
	
	/// <summary>
	/// Can be called again after controlMode changes. In battle mode all three buttons are
	/// activated before AssignIcon runs, so AssignIcon can hide empty slots again.
	/// </summary>
	public void SetButtonMode ()
	{
		
		if (controlMode == ControllerMode.BattleMode) {
			
			button [0].button.SetActive (true);
			button [1].button.SetActive (true);
			button [2].button.SetActive (true);
			
			
			
			AssignIcon (0);
			AssignIcon (1);
			AssignIcon (2);
			
			
			
			messageIcon.enabled = false;
			attackIcon.enabled = true;
			
		}
		
		
		if (controlMode == ControllerMode.TownMode) {
			
			button [0].button.SetActive (false);
			button [1].button.SetActive (false);
			button [2].button.SetActive (false);
			
			
			
			messageIcon.enabled = true;
			attackIcon.enabled = false;
		}
		
	}
	
	public void ManageGatheringButton (bool isShow)
	{
		if (isShow) {
			gatheringButton.SetActive (true);
		} else {
			gatheringButton.SetActive (false);
		}
	}
	
	[System.Serializable]
	public class ButtonSprite
	{
		public GameObject button;
		public UI2DSprite cooldown;
		public UISprite iconSprite;
	}
}
