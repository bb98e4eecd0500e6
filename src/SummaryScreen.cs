/*
 * Runs the end-of-quest summary window as a chain of coroutines. Opening the menu fills in the
 * quest name, time and gold. The objective check then starts the star animation, which starts the
 * reward list, which starts the gold count-up, which fills the experience gauge and finally fades
 * in the next button. The next button, the save button and the end-game path each fade the shared
 * black screen and swap to a ranking or save window, using disablePress to ignore presses while a
 * transition runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SummaryScreen : MonoBehaviour {

	public static SummaryScreen Instance;

	[Space(10)]
	[Header("TweenAlpha")]
	public TweenAlpha 			windowTween;
	public TweenAlpha			nextButtonAlpha;
	public TweenAlpha			blackScreen;

	[Header("UILabel")]
	[Space(10)]
	public UILabel 				questName;
	public UILabel				currentGold;
	public UILabel				timingQuest;
	public UILabel				condition1;
	public UILabel				condition2;
	public UILabel				condition3;

	[Header("UISprite")]
	[Space(10)]
	public UISprite				objectiveMark1;
	public UISprite				objectiveMark2;
	public UISprite				objectiveMark3;
	public List<UISprite>		starMission;
	public UISprite				expGuage;
	public UI2DSprite			avatar;
	
	[Header("Reward")]
	[Space(10)]
	public GameObject			mainReward;
	public List<GameObject>		rewardOBJ;

	[Space(10)]
	[Header("GameObject")]
	public GameObject			expandGuide;
	public GameObject			textLevelup;
	public GameObject			maskScreen;

	[Space(10)]
	[Header("Effect")]
	public GameObject			starEffctOBJ;
	public GameObject			levelUpEffectOBJ;

	[HideInInspector]
	public bool			isOpenSummary;

	//other
	private int					pastGold;
	private CharacterBehavior	charBehavior;
	/// <summary>
	/// While true, NextButtonCommand and NextCallSave return at once. The ranking and save
	/// coroutines set it during their fades and clear it at the end.
	/// </summary>
	private bool				disablePress;

	// --------------------- Method -------------------------------- //

	void Awake(){
		Instance = this;
	}

	void Start(){
		charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
	}

	/// <summary>
	/// Hides every active reward slot and turns all three stars and objective marks off, so a
	/// reused window starts blank.
	/// </summary>
	public void ResetDefault(){
		ResetReward();
		starMission[0].spriteName = "score_star-off";
		starMission[1].spriteName = "score_star-off";
		starMission[2].spriteName = "score_star-off";
		objectiveMark1.spriteName = "radio_off";
		objectiveMark2.spriteName = "radio_off";
		objectiveMark3.spriteName = "radio_off";
	}

	// ON/OFF Summary //
	public void OpenMenu(){
		ControlGUI.Instance.ManageController(false);
		windowTween.PlayForward();
		isOpenSummary = true;

		questName.text = QuestManage.Instance.questData.questName;
		QuestManage.Instance.DisableCodeAllEnemy();
		// Must run before the coroutine chain that SettingConditionToLabel starts, because it
		// records the gold that UpdateGoldAnimation later counts up from.
		UpdateGold();
		SettingConditionToLabel();
		timingQuest.text = UpdateTimingQuest(QuestManage.Instance.timerQuest);
		avatar.sprite2D = charBehavior.GetAvatar();
	}

	public void CloseMenu(){
		windowTween.PlayReverse();
		isOpenSummary = false;
	}

	//Updating Data //
	public void UpdateGold(){
		// Looks up the Gold entry by name. This snapshot is the count-up's starting value, so any
		// gold gained after this call is what gets animated later.
		pastGold = DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount;
		currentGold.text = pastGold.ToString();
	}

	/// <summary>
	/// Spawns the effect at the avatar, then rewinds the three tweens before playing them so a
	/// second level-up replays from the start. The whole sequence takes about 0.6 seconds.
	/// </summary>
	public IEnumerator PlayEffectLevelUp(){
		Instantiate (levelUpEffectOBJ, avatar.transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.2f);

		textLevelup.GetComponent<TweenAlpha> ().ResetToBeginning ();
		textLevelup.GetComponent<TweenScale> ().ResetToBeginning ();
		textLevelup.GetComponent<TweenPosition> ().ResetToBeginning ();

		textLevelup.GetComponent<TweenAlpha> ().PlayForward ();
		textLevelup.GetComponent<TweenScale> ().PlayForward ();
		textLevelup.GetComponent<TweenPosition> ().PlayForward ();
		yield return new WaitForSeconds(0.2f);

		SoundManagerA.Instance.PlayingSound("LevelUP");
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator 	UpdateEXP(){
		expGuage.fillAmount = charBehavior.ConvertExpGuage();

		// The gained experience is applied in 30 equal parts, one every 0.05 seconds, so the gauge
		// fills over about 1.5 seconds and is reread from the character after each part.
		float expGet = QuestManage.Instance.expGet / 30;
		for(int i = 0 ; i < 30 ; i++){
			charBehavior.UpdateExp(expGet);
			expGuage.fillAmount = charBehavior.ConvertExpGuage();

			SoundManagerA.Instance.PlayingSound ("CountGold");
			yield return new WaitForSeconds(0.05f);
		}
		// The next button appears only after the last experience step, which ends the chain begun
		// in OpenMenu.
		nextButtonAlpha.PlayForward();
	}

	IEnumerator		UpdateGoldAnimation(){
		yield return new WaitForSeconds(0.5f);
		int currentG = DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount;

		// Gold counts up in ten steps. The integer division runs first, so a gain of 250 moves 25
		// per tick, and a gain under 10 moves 1 per tick.
		float between = Mathf.Max(1, Mathf.FloorToInt((currentG - pastGold) / 10));
		// If the stored gold is not above the shown amount, the loop is skipped and only the
		// closing sound plays. The clamp stops the last step from passing the target: a gain of
		// 255 moves 25 per tick, reaches 250 after ten ticks, and the eleventh tick's 275 is cut
		// back to 255.
		while(pastGold < currentG && between != 0){
			pastGold += (int)between;

			if(pastGold > currentG){
				pastGold = currentG;
			}
			currentGold.text = pastGold.ToString();
			SoundManagerA.Instance.PlayingSound("CountGold");
			yield return new WaitForSeconds(0.05f);
		}
		SoundManagerA.Instance.PlayingSound("Buy");

		StartCoroutine (UpdateEXP ());

		yield return null;
	}

	//Setting Summary But dosn't call direct
	public string UpdateTimingQuest (float _second)
	{
		// Formats seconds as mm:ss. For 125.7 seconds the minutes are floor(2.095) = 2 and the
		// seconds floor(5.7) = 5, giving 02:05. Minutes are taken modulo 60, so 3725 seconds also
		// gives 02:05. Anything under 60 seconds gets 00 for minutes.
		string minutes = "";
		if (_second >= 60) {
			int getMinute = Mathf.FloorToInt (_second / 60F % 60F);
			if (getMinute < 10) {
				minutes += "0" + getMinute + ":";
			} else {
				minutes += getMinute + ":";
			}
		} else {
			minutes += "00:";	
		}

		int getSecond = Mathf.FloorToInt (_second % 60F);
		if (getSecond < 10) {
			minutes += "0" + getSecond;
		} else {
			minutes += getSecond;
		}
		return minutes;
	}

	public void SettingConditionToLabel(){
		// Counts one star for each cleared objective: the main objective plus sub objectives 0 and
		// 1, giving 0 to 3 stars. A cleared line gets radio_on and one colour tag; an open line
		// gets radio_off and a different one.
		int star = 0;
		starMission[0].spriteName = "score_star-off";
		starMission[1].spriteName = "score_star-off";
		starMission[2].spriteName = "score_star-off";

		// Objective 1 //
		if(QuestManage.Instance.questData.mainObjective.isClear){
			star++;
			objectiveMark1.spriteName = "radio_on";
			condition1.text = "[D7CEC1FF]" + 
				DataQuest.Instance.ConvertObjectiveToDescription (QuestManage.Instance.questData.mainObjective.objective, 
				                                                  QuestManage.Instance.questData.mainObjective.objectiveID, 
				                                                  QuestManage.Instance.questData.mainObjective.amount)+"[-]";
		}else{
			objectiveMark1.spriteName = "radio_off";
			condition1.text = "[4E4E4EFF]" + 
				DataQuest.Instance.ConvertObjectiveToDescription (QuestManage.Instance.questData.mainObjective.objective, 
				                                                  QuestManage.Instance.questData.mainObjective.objectiveID, 
				                                                  QuestManage.Instance.questData.mainObjective.amount)+"[-]";
		}

		// Objective 2 //
		if(QuestManage.Instance.questData.subObjective[0].isClear){
			star++;
			objectiveMark2.spriteName = "radio_on";
			condition2.text = "[D7CEC1FF]" + 
				DataQuest.Instance.ConvertObjectiveToDescription (QuestManage.Instance.questData.subObjective[0].objective, 
				                                                  QuestManage.Instance.questData.subObjective[0].objectiveID, 
				                                                  QuestManage.Instance.questData.subObjective[0].amount)+"[-]";
		}else{
			objectiveMark2.spriteName = "radio_off";
			condition2.text = "[4E4E4EFF]" + 
				DataQuest.Instance.ConvertObjectiveToDescription (QuestManage.Instance.questData.subObjective[0].objective, 
				                                                  QuestManage.Instance.questData.subObjective[0].objectiveID, 
				                                                  QuestManage.Instance.questData.subObjective[0].amount)+"[-]";
		}

		// Objective 3 //
		if(QuestManage.Instance.questData.subObjective[1].isClear){
			star++;
			objectiveMark3.spriteName = "radio_on";
			condition3.text = "[D7CEC1FF]" + 
				DataQuest.Instance.ConvertObjectiveToDescription (QuestManage.Instance.questData.subObjective[1].objective, 
				                                                  QuestManage.Instance.questData.subObjective[1].objectiveID, 
				                                                  QuestManage.Instance.questData.subObjective[1].amount)+"[-]";
		}else{
			objectiveMark3.spriteName = "radio_off";
			condition3.text = "[4E4E4EFF]" + 
				DataQuest.Instance.ConvertObjectiveToDescription (QuestManage.Instance.questData.subObjective[1].objective, 
				                                                  QuestManage.Instance.questData.subObjective[1].objectiveID, 
				                                                  QuestManage.Instance.questData.subObjective[1].amount)+"[-]";
		}

		// The best star count for the selected quest is saved only while the tutorial step is 0,
		// and it can only rise: a quest held at 2 stars stays at 2 after a 1-star run.
		if(VariableStatic.tutorialPart == 0){
		// Update Star //
			if (DataQuest.Instance.dataQuest[DataQuest.Instance.selectIndexQuest].starGet < star) {
				DataQuest.Instance.dataQuest[DataQuest.Instance.selectIndexQuest].starGet = star;
			}
		}
		StartCoroutine (PlayStarAnimation(star));
	}

	IEnumerator PlayStarAnimation(int _star){
		int star = 0;
	
		// Stars light in order from the first. Each takes 0.6 seconds and plays its own sound,
		// Star01 to Star03. With no stars, the loop is skipped and rewards start right after this
		// half-second wait.
		yield return new WaitForSeconds(0.5f);
		while(star < _star){
			Instantiate (starEffctOBJ, starMission[star].transform.position, Quaternion.identity);
			SoundManagerA.Instance.PlayingSound("Star0"+(star+1).ToString());
			yield return new WaitForSeconds(0.3f);
			starMission[star].spriteName = "score_star";
			yield return new WaitForSeconds(0.3f);
			star++;
		}
		StartCoroutine (DisplayReward());
	}
	
	/// <summary>
	/// Only active slots are cleared and hidden, along with the expand guide. Inactive slots are
	/// left as they are.
	/// </summary>
	void ResetReward(){
		expandGuide.SetActive(false);
		for(int i = 0 ; i < rewardOBJ.Count ; i++){
			if(rewardOBJ[i].activeSelf){
				rewardOBJ[i].GetComponent<UILabel>().text = string.Empty;
				rewardOBJ[i].GetComponent<TweenAlpha>().ResetToBeginning();
				rewardOBJ[i].GetComponentInChildren<UI2DSprite>().sprite2D = null;
				rewardOBJ[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Reward 0 always shows when any reward exists. Reward entries 1 and 2 belong to sub
	/// objectives 0 and 1 and take the next free slots, so a quest that clears sub objective 1 but
	/// not 0 shows reward entry 2 in slot 1. The material drops fill the following slots.
	/// </summary>
	IEnumerator DisplayReward(){
		int index = 0;

		// With an empty reward list nothing is shown, and the chain goes straight to the gold
		// count-up.
		if (QuestManage.Instance.questData.reward.Count > 0) {
			rewardOBJ [index].SetActive (true);
			rewardOBJ [index].GetComponent<UILabel> ().text = "[E1BE6AFF]" + QuestManage.Instance.questData.reward [0].amount + " " + QuestManage.Instance.questData.reward [0].itemName + "[-]";
			rewardOBJ [index].GetComponent<TweenAlpha> ().PlayForward ();
			rewardOBJ [index].GetComponentInChildren<UI2DSprite> ().sprite2D = DataMaterial.Instance.ConvertNameToIcon (QuestManage.Instance.questData.reward [index].itemName);
			index++;
			SoundManagerA.Instance.PlayingSound ("ItemReview");
			yield return new WaitForSeconds (0.2f);

			if (QuestManage.Instance.questData.subObjective [0].isClear) {
				rewardOBJ [index].SetActive (true);
				rewardOBJ [index].GetComponent<UILabel> ().text = "[E1BE6AFF]" + QuestManage.Instance.questData.reward [index].amount + "  " + QuestManage.Instance.questData.reward [index].itemName + "[-]";
				rewardOBJ [index].GetComponent<TweenAlpha> ().PlayForward ();
				rewardOBJ [index].GetComponentInChildren<UI2DSprite> ().sprite2D = DataMaterial.Instance.ConvertNameToIcon (QuestManage.Instance.questData.reward [index].itemName);
				index++;
				SoundManagerA.Instance.PlayingSound ("ItemReview");
				yield return new WaitForSeconds (0.2f);
			}
		
			if (QuestManage.Instance.questData.subObjective [1].isClear) {
				rewardOBJ [index].SetActive (true);
				rewardOBJ [index].GetComponent<UILabel> ().text = "[E1BE6AFF]" + QuestManage.Instance.questData.reward [2].amount + "  " + QuestManage.Instance.questData.reward [2].itemName + "[-]";
				rewardOBJ [index].GetComponent<TweenAlpha> ().PlayForward ();
				rewardOBJ [index].GetComponentInChildren<UI2DSprite> ().sprite2D = DataMaterial.Instance.ConvertNameToIcon (QuestManage.Instance.questData.reward [2].itemName);
				index++;
				SoundManagerA.Instance.PlayingSound ("ItemReview");
				yield return new WaitForSeconds (0.2f);
			}
		
			int i;
			// Material drops go into the slots after the quest rewards, offset by index.
			for (i = 0; i < QuestManage.Instance.materialGet.Count; i++) {
				rewardOBJ [i + index].SetActive (true);
				rewardOBJ [i + index].GetComponent<UILabel> ().text = "[D7CEC1FF]" + QuestManage.Instance.materialGet [i].amount + "  " + QuestManage.Instance.materialGet [i].materialName + "[-]";
				rewardOBJ [i + index].GetComponent<TweenAlpha> ().PlayForward ();
				rewardOBJ [i + index].GetComponentInChildren<UI2DSprite> ().sprite2D = DataMaterial.Instance.ConvertNameToIcon (QuestManage.Instance.materialGet [i].materialName);
				SoundManagerA.Instance.PlayingSound ("ItemReview");
				yield return new WaitForSeconds (0.2f);
			}
			// After the loop, i equals the number of materials, so index + i is the number of
			// filled slots. For example, reward 0, both sub rewards and 7 materials fill 10 slots
			// and show the expand guide.
			if ((index + i) > 9) {
				expandGuide.SetActive (true);
			}
		}

		StartCoroutine (UpdateGoldAnimation ());
		yield return null;
	}
	
	// ---------------- Button Command ---------------------------- //
	public void NextButtonCommand(){
		// This press does not set disablePress itself; UpdateRanking sets it as its first step.
		if (disablePress) {
			return;	
		}
		SoundManagerA.Instance.PlayingSound("Touch");
		StartCoroutine (UpdateRanking ());
	}

	public void NextCallSave(){
		if (disablePress) {
			return;	
		}
		// Set at once so a second press during the save or scene change is ignored. In the
		// scene-change branch nothing here clears it again.
		disablePress = true;
		SoundManagerA.Instance.PlayingSound("Touch");

		// Once UpdateLastRanking has set disableRovenUpdate, this button stops opening the save
		// menu. Instead it fades in from black over 1.5 seconds and warps to the Intro-End scene.
		if (!RankingBoard.Instance.disableRovenUpdate) {
			StartCoroutine (CallSave ());
		} else {
			blackScreen.from = 1f;
			blackScreen.to = 0f;
			blackScreen.duration = 1.5f;
			blackScreen.ResetToBeginning();
			blackScreen.PlayForward();

			RankingBoard.Instance.CloseWindowSummary();
			ControlMessageBox.Instance.SetWarpScene("Intro-End",false);
			ControlMessageBox.Instance.WarpScene();
		}
	}

	public void QuestFailedUpdateRank(){
		StartCoroutine (UpdateRankingFailed());
	}

	/// <summary>
	/// Fades to black over one second, rewinds and disables the death screen's fade, opens the
	/// ranking summary, then fades back. Unlike the other transitions, it leaves disablePress
	/// alone.
	/// </summary>
	IEnumerator UpdateRankingFailed(){
		blackScreen.from = 0;
		blackScreen.to = 1;
		blackScreen.duration = 1;
		blackScreen.ResetToBeginning ();
		blackScreen.PlayForward ();

		yield return new WaitForSeconds(1f);
		GameObject.Find("UI Root/DeathScreen").GetComponent<TweenAlpha>().ResetToBeginning();
		GameObject.Find("UI Root/DeathScreen").GetComponent<TweenAlpha>().enabled = false;
		RankingBoard.Instance.OpenWindowSummary();

		yield return new WaitForSeconds(0.3f);
		blackScreen.PlayReverse();
	}

	// End Game //
	public IEnumerator UpdateLastRanking(){

		// Uses the same fade pattern as UpdateRanking, but opens the final ranking window and sets
		// disableRovenUpdate, which NextCallSave later checks.
		disablePress = true;
		blackScreen.from = 0;
		blackScreen.to = 1;
		blackScreen.duration = 1;
		blackScreen.ResetToBeginning ();
		blackScreen.PlayForward ();
		
		yield return new WaitForSeconds(1f);
		RankingBoard.Instance.disableRovenUpdate = true;
		RankingBoard.Instance.OpenWindowFinal();
		
		yield return new WaitForSeconds(0.3f);
		windowTween.PlayReverse();
		blackScreen.PlayReverse();
		nextButtonAlpha.PlayReverse ();
		disablePress = false;
	}

	IEnumerator UpdateRanking() {

		disablePress = true;
		blackScreen.from = 0;
		blackScreen.to = 1;
		blackScreen.duration = 1;
		blackScreen.ResetToBeginning ();
		blackScreen.PlayForward ();

		yield return new WaitForSeconds(1f);
		RankingBoard.Instance.UpdateNpcPoint(charBehavior.GetComponent<PlayerAvatar>().playerRank);
		RankingBoard.Instance.OpenWindowSummary();

		yield return new WaitForSeconds(0.3f);
		windowTween.PlayReverse();
		blackScreen.PlayReverse();
		nextButtonAlpha.PlayReverse ();
		disablePress = false;
	}

	IEnumerator	CallSave() {
		disablePress = true;
		// Plays the black screen with whatever from, to and duration were last set on it, such as
		// the 0-to-1, one-second fade left by UpdateRanking.
		blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);

		RankingBoard.Instance.CloseWindowSummary();
		maskScreen.SetActive(true);
		GameObject.Find("UI Root/Save Menu").GetComponent<SaveMenu>().OpenWindow();
		GameObject.Find("UI Root/Save Menu").GetComponent<SaveMenu>().returnToSchool = true;

		yield return new WaitForSeconds(0.3f);
		blackScreen.PlayReverse();
		disablePress = false;
	}
}
