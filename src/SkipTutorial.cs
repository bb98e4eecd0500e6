/*
 * Shows a window asking whether to skip the tutorial. Opening it stops player movement. Cancelling
 * plays the window out and starts the tutorial. Confirming resets the tutorial step, gives back
 * movement and controls, and grants the starting items, magic and ranking update.
 */
using UnityEngine;

public class SkipTutorial : MonoBehaviour {

	public static SkipTutorial Instance;

	public TweenAlpha windowTween;
	public UILabel descriptText;

	void Awake(){
		Instance = this;
	}

	public void OpenWindow(){
		GameManager.Instance.CanMove = false;
		SettingDescriptionText();
		windowTween.PlayForward();
	}

	public void CloseWindow(){
		SoundManagerA.Instance.PlayingSound("Cancel");
		windowTween.PlayReverse();
		TutorSchool.Instance.StartTutorial();
	}

	public void ConfirmSkip(){
		SoundManagerA.Instance.PlayingSound("Touch");
		windowTween.PlayReverse();
		// The summary screen saves best star counts only while this step is 0.
		VariableStatic.tutorialPart = 0;

		GameManager.Instance.CanMove = true;
		ControlGUI.Instance.ManageController(true);
		SettingSkipTutorial();
	}

	public void SettingSkipTutorial(){
		PlayerAvatar playerAvatar = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerAvatar>();
	
		DataMaterial.Instance.material[1].ItemAmount += 2;
		
		//Item : SM HP , SM MP
		DataItem.Instance.slotCode[0] = "SM HP Potion";
		DataItem.Instance.slotCode[1] = "SM MP Potion";
		DataItem.Instance.CheckSlotItem();
		
		//Magic
		DataMagic.Instance.activeMagic[0].isLearn = true;
		// Learned spells 0 and 27 are placed in the first and second magic slots.
		DataMagic.Instance.activeMagic[0].selectMagic = DataMagic.SelectMagic.Slot1;
		DataMagic.Instance.activeMagic[27].isLearn = true;
		DataMagic.Instance.activeMagic[27].selectMagic = DataMagic.SelectMagic.Slot2;

		//Update Rank
		RankingBoard.Instance.UpdateNpcPoint (playerAvatar.playerRank);
		RankingBoard.Instance.UpdateScore ();
	}

	void SettingDescriptionText(){
		if(VariableStatic.languageSet == 0){
			descriptText.text = "คุณต้องการข้ามการฝึกพื้นฐาน \nหรือไม่ ? ";
		}else{
			descriptText.text = "Do you want to \nskip tutorial?";
		}
	}

}
