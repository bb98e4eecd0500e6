/*
 * Drives the partner summon button, which other scripts reach through the static Instance.
 * CheckSummon hides the button when no partner is chosen; otherwise it starts a cooldown in battle
 * mode or resets the button elsewhere. Summon passes a press to DataNPC only when no press is
 * pending, the mode isn't town, a partner exists and the cooldown is zero. After that,
 * disablePress stays set until the summon circle fails, a cooldown ends, or the icon is shown
 * again.
 */
using UnityEngine;
using System.Collections;

public class GUISummonNPC : MonoBehaviour 
{
	public static GUISummonNPC Instance = null;
	public UISprite frame, cooldownMask;
	public UISprite face;
	public GameObject messageBox;
	public float cooldownCur;
	private bool canSummon;
	[HideInInspector]
	public bool disablePress = false;
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start()
	{
		Invoke("CheckSummon", 0.5f);
	}
	
	public void Summon()
	{
		if(disablePress)
			return;
			
		if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.TownMode)
			return;
			
		if(!canSummon)
			return;
			
		if(cooldownCur > 0)
			return;
			
		disablePress = true;
		DataNPC.Instance.SummonPartner();
	}
	
	public void SettingCooldown(float _cooldown)
	{
		// Only positive cooldowns reach CountCooldown, so ConvertGuage never divides by zero
		// there.
		if(_cooldown <= 0)
		{
			CanSummon();
		}
		else
		{
			CantSummon();
			StartCoroutine(CountCooldown(_cooldown));
		}
	}

	IEnumerator CountCooldown(float _cooldown)
	{
		cooldownCur = _cooldown;
		
		// Counts down in 0.5 s steps and clamps at 0. For example, a 2 s cooldown sets the mask to
		// 0.75, 0.5, 0.25 and then 0 over about 2 s, and only then are pressing and the green
		// frame restored.
		while(cooldownCur > 0)
		{
			cooldownCur -= 0.5f;
			if(cooldownCur < 0)
			{
				cooldownCur = 0;
			}
			cooldownMask.fillAmount = ConvertGuage(cooldownCur, _cooldown);
			yield return new WaitForSeconds(0.5f);
		}
		
		disablePress = false;
		CanSummon();
	}

	public void CanSummon()
	{
		SoundManagerA.Instance.PlayingSound("CanSummon");
		frame.spriteName = "btn_basic_green";
		messageBox.GetComponent<TweenScale>().ResetToBeginning();
		messageBox.GetComponent<TweenScale>().PlayForward();
		messageBox.GetComponent<TweenAlpha>().ResetToBeginning();
	}
	
	public void CantSummon()
	{
		frame.spriteName = "btn_basic_gray";
	}
	
	float ConvertGuage(float curValue, float maxValue)
	{
		return curValue / maxValue;
	}
	
	public void DisableSummon()
	{
		gameObject.SetActive(false);
	}
	
	public void EnableSummon()
	{
		gameObject.SetActive(true);
	}
	
	public void CheckSummon()
	{
		if(DataNPC.Instance.npcID == 0)
		{
			canSummon = false;
			DisableSummon();
		}
		else
		{
			canSummon = true;
			EnableSummon();
			face.spriteName = DataNPC.Instance.npcData[DataNPC.Instance.npcIndex].name;
			
			if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
			{
				SettingCooldown(DataNPC.Instance.cooldown);
			}
			else
			{
				// Outside battle mode, any running countdown is stopped and the button shows gray
				// with an empty mask.
				StopAllCoroutines();
				disablePress = false;
				cooldownCur = 0;
				frame.spriteName = "btn_basic_gray";
				cooldownMask.fillAmount = 0;
			}
		}
	}
	
	/// <summary>
	/// Showing the icon also clears disablePress. With no partner, the icon stays hidden whatever
	/// _show says.
	/// </summary>
	public void DisableSummonIcon(bool _show)
	{
		if(DataNPC.Instance.npcID == 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			if(_show)
			{
				disablePress = false;
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
