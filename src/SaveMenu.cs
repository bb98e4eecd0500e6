/*
 * Runs a save-confirmation window. OpenWindow shows it and freezes movement, Save starts the
 * SaveFlow coroutine, and CloseWindow hides it. SaveFlow fades to black, fades the music out,
 * calls SaveData.Instance.Save, then either warps to the School scene or fades the screen and
 * music back in. returnToSchool is set from outside, switches both CloseWindow and SaveFlow to the
 * School warp, and is cleared after use.
 */
using UnityEngine;
using System.Collections;

public class SaveMenu : MonoBehaviour {

	public TweenAlpha windowTween;
	public TweenAlpha blackScreen;
	public UILabel descriptionText;
	[HideInInspector]
	public bool returnToSchool;

	/// <summary>
	/// Set for the whole of SaveFlow; Save and CloseWindow return early while it is true, so a
	/// second save or a close cannot overlap a running one.
	/// </summary>
	private bool disablePress;

	void Awake(){
		returnToSchool = false;
	}

	public void OpenWindow(){
		windowTween.PlayForward ();
		GameManager.Instance.CanMove = false;
		SettingDescriptionText ();
	}

	public void CloseWindow(){
		if (disablePress)
						return;
		SoundManagerA.Instance.PlayingSound ("Cancel");
		windowTween.PlayReverse ();
		GameManager.Instance.CanMove = true;

		// Closing without saving still takes the warp when returnToSchool is set: player bounds
		// off, quest map cleared, town control mode, then the School warp.
		if (returnToSchool) {

			SummaryScreen.Instance.isOpenSummary = false;

			GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerBounds>().enabled = false;
			DataQuest.Instance.Clearmap ();
			
			ControlMessageBox.Instance.SetWarpScene ("School",false);
			
			disablePress = false;

			ButtonController.Instance.controlMode = ButtonController.ControllerMode.TownMode;
			ControlMessageBox.Instance.WarpScene ();
			returnToSchool = false;
				}
	}

	public void Save(){
		if (disablePress)
						return;
		SoundManagerA.Instance.PlayingSound("Touch");
		StartCoroutine ("SaveFlow");
	}

	IEnumerator SaveFlow(){
		disablePress = true;
		windowTween.PlayReverse ();

		blackScreen.from = 0f;
		blackScreen.to = 1f;
		blackScreen.duration = 1f;
		blackScreen.ResetToBeginning ();
		blackScreen.PlayForward ();

		ControlGUI.Instance.ManageController (false);

		yield return new WaitForSeconds (0.5f);

		AudioSource bgm = GameObject.Find ("SoundManager").GetComponent<AudioSource> ();
		float volume = bgm.volume;
		float defVolume = bgm.volume;

		// Steps down by 0.1 every 0.2 s and clamps at zero; a volume of 0.35 goes to 0.25, 0.15,
		// 0.05, then -0.05 clamped to 0, which is four steps in 0.8 s.
		while (volume > 0) {
			volume -= 0.1f;
			yield return new WaitForSeconds(0.2f);
			if(volume<0){
				volume = 0;
			}
			bgm.volume = volume;
		}

		SoundManagerA.Instance.PlayingSound ("Save");

		SaveData.Instance.Save ();

		yield return new WaitForSeconds (1f);	
			

		// This branch does not fade the music back in and does not call ManageController(true).
		if (returnToSchool) {

			SummaryScreen.Instance.isOpenSummary = false;

			GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerBounds>().enabled = false;
			DataQuest.Instance.Clearmap ();

			blackScreen.from = 1f;
			blackScreen.to = 0f;
			blackScreen.duration = 1.5f;
			blackScreen.ResetToBeginning();
			blackScreen.PlayForward ();

			ButtonController.Instance.controlMode = ButtonController.ControllerMode.TownMode;
			ControlMessageBox.Instance.SetWarpScene ("School", false);

			ControlMessageBox.Instance.WarpScene ();

			disablePress = false;
			returnToSchool = false;
		} else {
			blackScreen.from = 1f;
			blackScreen.to = 0f;
			blackScreen.duration = 1.5f;
			blackScreen.ResetToBeginning();
			blackScreen.PlayForward ();

			// defVolume holds the volume read before the fade-out, so the music returns to that
			// level; the clamp stops the last 0.1 step from going past it.
			while (volume < defVolume) {
				volume += 0.1f;
				yield return new WaitForSeconds (0.2f);
				if(volume > defVolume){
					volume = defVolume;
				}
				bgm.volume = volume;
			}

			ControlGUI.Instance.ManageController (true);
			disablePress = false;
		}
	}

	void SettingDescriptionText(){
		if (VariableStatic.languageSet == 0) {
			descriptionText.text = "คุณต้องการที่จะเซฟเกม \nหรือไม่ ? ";
				} else {
			descriptionText.text = "Do you want to save \n the game?";
				}
	}
}
