/*
 * Asks whether to remove the current partner, and can add another in its place. OpenWindow stops
 * player movement and shows the question; CloseWindow and ConfirmRemove both restore movement.
 * ConfirmRemove clears the NPC data and calls AddNpc when isReplace was set beforehand, then
 * resets the flag and refreshes the summon GUI and message box.
 */
using UnityEngine;

public class PartnerDecision : MonoBehaviour
{
	public static PartnerDecision Instance;

	public TweenAlpha windowTween;
	public UILabel descriptText;
	public bool isReplace;
	
	private void Awake()
	{
		Instance = this;
	}
	
	public void OpenWindow()
	{
		GameManager.Instance.CanMove = false;
		SettingDescriptionText();
		windowTween.PlayForward();
	}
	
	public void CloseWindow()
	{
		SoundManagerA.Instance.PlayingSound("Cancel");
		windowTween.PlayReverse();
		GameManager.Instance.CanMove = true;
		ControlMessageBox.Instance.RecheckMessage();
	}
	
	public void ConfirmRemove()
	{
		SoundManagerA.Instance.PlayingSound("Touch");
		DataNPC.Instance.ClearData();
		windowTween.PlayReverse();
		GameManager.Instance.CanMove = true;
		
		if (isReplace)
		{
			DataNPC.Instance.AddNpc();
			isReplace = false;
		}
		
		GUISummonNPC.Instance.CheckSummon();
		ControlMessageBox.Instance.RecheckMessage();
	}
	
	private void SettingDescriptionText()
	{
		if (VariableStatic.languageSet == 0)
		{
			descriptText.text = "คุณแน่ใจหรือไม่ที่จะ Remove " + DataNPC.Instance.npcData[DataNPC.Instance.npcIndex].name + " ออกจากปาร์ตี้ ?";
		}
		else
		{
			descriptText.text = "Are you sure to remove " + DataNPC.Instance.npcData[DataNPC.Instance.npcIndex].name + " from the party ?";
		}
	}
}
