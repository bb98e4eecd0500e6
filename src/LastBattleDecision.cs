/*
 * Shows a confirmation window before the final battle. OpenWindow stops player movement, sets a
 * prompt in the chosen language and tweens the window in. CloseWindow cancels, while ConfirmFight
 * opens quest selection and calls ForceSelectQuest50; both restore movement.
 */
using UnityEngine;

public class LastBattleDecision : MonoBehaviour {
	//===========serialize field
	// UI
	public TweenAlpha windowTween;
	public UILabel descriptText;
	public bool isReplace;

	//===========variable generate
	//===Condition
	private bool isOpen;


	//===========declaration
	void Awake(){
		Instance = this;
	}

	//------ Tween UI
	public void OpenWindow(){
		// isOpen stops a second call from replaying the tween and clearing the message box flags
		// again.
		if(isOpen)
			return;

		ControlMessageBox.Instance.specialCode = string.Empty;

		isOpen=true;
		GameManager.Instance.CanMove=false;
		//------ Setting UI to start
		SettingDescriptionText();	//description text

		//-------------
		windowTween.PlayForward();

		//------- make message not have last battle decision when message close
		ControlMessageBox.Instance.lastBattleDecision=false;
	}
	public void CloseWindow(){
		isOpen=false;
		SoundManagerA.Instance.PlayingSound("Cancel");
		windowTween.PlayReverse();
		GameManager.Instance.CanMove=true;

		// Cancelling sets back the flag that OpenWindow cleared; ConfirmFight leaves it false.
		ControlMessageBox.Instance.lastBattleDecision=true;
	}
	public void ConfirmFight(){
		SoundManagerA.Instance.PlayingSound("Touch");
		windowTween.PlayReverse();
		GameManager.Instance.CanMove=true;
		QuestSelection.Instance.OpenWindow();
		QuestSelection.Instance.ForceSelectQuest50();
		isOpen=false;
	}

	private void SettingDescriptionText(){
		// A languageSet of 0 picks the Thai prompt, and any other value falls back to English.
		if(VariableStatic.languageSet==0){	//Thailand
			descriptText.text = "คุณแน่ใจหรือไม่ที่จะท้าสู้กับ Roven ";
		}else{
			descriptText.text = "Are you really go to challenge\n Roven ";
		}
	}

	public static LastBattleDecision Instance;
}
