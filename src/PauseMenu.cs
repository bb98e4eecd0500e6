/*
 * Handles the pause button and the quest-abandon dialog. In battle mode it opens the pause overlay
 * unless the quest is cleared or the player is dead, and calls GameManager.Pause after a 0.3 s
 * button animation. Outside battle the same button opens the main Menu instead. disablePress
 * blocks the close and abandon handlers while either animation runs.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour {


	public static PauseMenu Instance;
	
	[Header("Main OBJ")]
	[Space(10)]
	public GameObject pauseMenu;
	public GameObject abandonMenu;
	public QuestInfo _qInfo;
	
	[Header("Button")]
	[Space(10)]
	public GameObject questInfoButton;
	public GameObject abandonButton;
	private bool disablePress;
	/// <summary>
	/// True from opening the overlay until the close coroutine finishes and hides it.
	/// </summary>
	public bool disablePause;
	/// <summary>
	/// 0 for the first abandon question and 1 for the final warning; only CloseAbandonQuest resets
	/// it.
	/// </summary>
	private int countIndexAbandon;
	
	[Space(10)]
	[Header("Label")]
	public UILabel abandonDescript;
	
	private void Awake()
	{
		Instance = this;
	}
	
	public void OpenPauseMenu()
    {
		if (ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
		{
			if (QuestManage.Instance.isClear)
				return;
			
			if (PlayerBuff.Instance.GetComponent<CharacterBehavior>().BehaviorState.IsDead)
				return;
			
			SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
			disablePause = true;
			pauseMenu.SetActive(true);
			StartCoroutine(PlayAnimationButton());
			_qInfo.UpdateStat();
		}
		else
		{
			SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
			Menu.Instance.OpenMenu();
		}
    }
	
	public void ClosePauseMenu()
	{
		if (disablePress)
			return;
		
		SoundManagerA.Instance.PlayingSoundTimeScale("Cancel");
		StartCoroutine(PlayAnimationButtonReverse());
	}
	
	public void ForceClosePauseMenu()
	{
		StartCoroutine(PlayAnimationButtonReverse());
	}
	
	public void OpenAbandonQuest()
	{
		if (disablePress)
			return;
		
		SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
		abandonMenu.SetActive(true);
		SettextAbandon();
	}
	
	public void CloseAbandonQuest()
	{
		if (disablePress)
			return;
		
		SoundManagerA.Instance.PlayingSoundTimeScale("Cancel");
		abandonMenu.SetActive(false);
		countIndexAbandon = 0;
	}
	
	public void ConfirmAbandon()
	{
		if (disablePress)
			return;
		
		// Abandoning takes two confirms: the first advances to the warning text. The second closes
		// both menus, marks the quest abandoned and kills the player with auto resurrection turned
		// off.
		if (countIndexAbandon == 0)
		{
			SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
			countIndexAbandon++;
			SettextAbandon();
		}
		else
		{
			SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
			abandonMenu.SetActive(false);
			ForceClosePauseMenu();
			QuestManage.Instance.isAbandon = true;
			
			PlayerBuff.Instance.autoResurrection = false;
			GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>().Kill();
		}
	}
	
	private void SettextAbandon()
	{
		if (countIndexAbandon == 0)
		{
			if (VariableStatic.languageSet == 0)
			{
				abandonDescript.text = "คุณแน่ใจที่จะ" + "\n" + "ยกเลิกเควสเหรือไม่ ?";
			}
			else
			{
				abandonDescript.text = "Do you want to " + "\n" + "abandon quest ?";
			}
			
		}
		else if(countIndexAbandon == 1)
		{
			if (VariableStatic.languageSet == 0)
			{
				abandonDescript.text = "คุณจะไม่ได้รับไอเทม เงิน " + "\n" + "และค่าประสบการณ์ทั้งหมด "
					+"\n" + "ต้องการจะยืนยันหรือไม่ ?";
			}
			else
			{
				abandonDescript.text = "All Item money and exp " + "\n" + "will be lost. Do you want " + "\n" +"to confirm ?";
			}
		}
	}
	
	private IEnumerator PlayAnimationButton()
	{
		disablePress = true;
		// Tutorial part 1 skips the button tweens but keeps the 0.3 s delay and the pause call.
		if (VariableStatic.tutorialPart == 1)
		{
			//Non Skip
		}
		else
		{
			questInfoButton.GetComponent<TweenPosition>().PlayForward();
			questInfoButton.GetComponentInChildren<TweenAlpha>().PlayForward();
			abandonButton.GetComponent<TweenPosition>().PlayForward();
			abandonButton.GetComponentInChildren<TweenAlpha>().PlayForward();
		}
		
		yield return new WaitForSeconds(0.3f);
		
		disablePress = false;
		GameManager.Instance.Pause();
	}
	
	private IEnumerator PlayAnimationButtonReverse()
	{
		disablePress = true;

		// Closing calls Pause at once, before the 0.3 s reverse animation, while opening calls it
		// only after the animation.
		GameManager.Instance.Pause();
		
		if (VariableStatic.tutorialPart == 1)
		{
			//Non Skip
		}
		else
		{
			questInfoButton.GetComponent<TweenPosition>().PlayReverse();
			questInfoButton.GetComponentInChildren<TweenAlpha>().PlayReverse();
			abandonButton.GetComponent<TweenPosition>().PlayReverse();
			abandonButton.GetComponentInChildren<TweenAlpha>().PlayReverse();
		}
		
		yield return new WaitForSeconds(0.3f);
		
		disablePress = false;
		disablePause = false;
		pauseMenu.SetActive(false);
	}
}
