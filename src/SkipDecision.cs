/*
 * Confirm window for skipping the intro, reachable through the static Instance set in Awake.
 * ConfirmRemove hides the window and the skip button, stops the intro's running code, fades the
 * message box and then forces the intro to end.
 */
using UnityEngine;

public class SkipDecision : MonoBehaviour {

	public static SkipDecision Instance;

	public GameObject skipButton;
	public TweenAlpha windowTween;
	public ControlIntro _controlIntro;
	public UILabel descriptText;
	public bool isReplace;

	void Awake(){
		Instance = this;
	}

	public void OpenWindow(){
		SoundManagerA.Instance.PlayingSound ("Touch");
		GameManager.Instance.CanMove = false;
		SettingDescriptionText ();
		windowTween.PlayForward ();
	}

	public void CloseWindow(){
		SoundManagerA.Instance.PlayingSound ("Cancel");
		windowTween.PlayReverse ();
	}

	public void ConfirmRemove(){
		SoundManagerA.Instance.PlayingSound ("Touch");
		windowTween.PlayReverse ();
		skipButton.SetActive (false);
		_controlIntro.StopAllCode ();
		ControlMessageBox.Instance.FadeMBox ();
		_controlIntro.ForceEndIntro ();
					}

	void SettingDescriptionText(){
		// languageSet 0 selects the first text; any other value selects the English one.
		if (VariableStatic.languageSet == 0) {
			descriptText.text = "คุณต้องการข้าม Intro \nหรือไม่ ?";
				} else {
			descriptText.text = "Skip an Intro ?";
		}
	}
}
