/*
 * Drives the partner panel for the current NPC in town. OpenMenu finds the NPC's index and decides
 * whether its relationship caps at four or five hearts, from the player's gender and the NPC
 * index. It then fills hearts, upgrade perks, profile, material costs and magic slots from
 * DataNPC, DataMaterial and DataMagic. The material fields are shared state: SetMaterialRequireMat
 * writes them, SetMaterialToText reads them to colour labels and gate the upgrade button, and
 * Upgrade deducts them before a coroutine raises friendship and refreshes every section. The
 * remove dialog clears the partner through DataNPC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuPartner : MonoBehaviour {

	//TweenAlpha
	[Space(10)]
	[Header("TweenAlpha")]
	public TweenAlpha windowTween;
    /// <summary>
    /// Fader for the remove-confirmation dialog; like windowTween for the main panel, it is played
    /// forward to show and reversed to hide.
    /// </summary>
    public TweenAlpha removeTween;
	
	//GameObject
	[Space(10)]
	[Header("Game Object")]
	public GameObject textLevelup;
	/// <summary>
	/// Shown only when SetMaterialToText finds every required material in stock and the friendship
	/// is still below its cap.
	/// </summary>
	public GameObject upgradeButton;
    public GameObject removeMenu;
	
	//Effect
	[Space(10)]
	[Header("Effect")]
	public GameObject effectUpgrade;
	
	//Sprite
	[Space(10)]
	[Header("Sprite")]
	public UI2DSprite npcAvatar;
	
	//Label
	[Header("Label")]
	[Space(10)]
	public UILabel nameText;
	/// <summary>
	/// Label that holds the cooldown value from the profile with a Sec suffix.
	/// </summary>
	public UILabel cooldownText;
	/// <summary>
	/// Shows the max-relationship message at the cap, and is blanked otherwise.
	/// </summary>
	public UILabel maxUpgradeText;
    public UILabel detailRemoveText;
	
	[Space(10)]
	[Header("Material")]
	public UILabel materialReqLabel1;
	public UILabel materialReqLabel2;
	public UILabel materialReqLabel3;
	public UI2DSprite matIcon1;
	public UI2DSprite matIcon2;
	public UI2DSprite matIcon3;
	/// <summary>
	/// Material names for the next upgrade step, written by SetMaterialRequireMat and cleared by
	/// ResetRequire; an empty name means the slot needs nothing and is skipped both on display and
	/// when Upgrade deducts stock.
	/// </summary>
	public string requireMat1;
	public string requireMat2;
	public string requireMat3;
	/// <summary>
	/// Required counts paired with requireMat1 to 3; 0 whenever the matching name is empty.
	/// </summary>
	public int amountMat1;
	public int amountMat2;
	public int amountMat3;
	/// <summary>
	/// Label colour when stock is below the required amount; comColor is used when it is enough.
	/// </summary>
	public Color incomColor;
	public Color comColor;
    
    //UISprite
    [Header("Magic")]
    [Space(10)]
    public UISprite active01;
	public UISprite active02;
	public UISprite active03;
	
	[Header("Give Item Log")]
	[Space(10)]
	public NpcMessage _npcMessage;
    
	/// <summary>
	/// Parent of the heart sprites; CheckSexCharacter moves it to one x position when four hearts
	/// are visible and another when five are.
	/// </summary>
	public Transform heartGrid;
    /// <summary>
    /// iconUpgrade and descriptUpgrade are indexed 0 to 3 by DetailUpgrade and SettingDescrition,
    /// so each needs at least four entries.
    /// </summary>
    public List<UISprite> iconUpgrade;
	public List<UILabel> descriptUpgrade;
    /// <summary>
    /// Indexed 0 to 4 by UpdateHeart and CheckSexCharacter, so the list needs at least five
    /// entries.
    /// </summary>
    public List<UISprite> heart;
	
	/// <summary>
	/// Set by Upgrade and cleared at the end of UpgradeHeart, so taps during the upgrade animation
	/// are ignored.
	/// </summary>
	private bool disablePress;
	private PlayerAvatar pAvatar;
	
	/// <summary>
	/// Index into DataNPC.npcData, set in OpenMenu from DataNPC.npcID; every profile, heart, perk
	/// and material lookup reads it, so OpenMenu must run before the other refresh methods.
	/// </summary>
	private int indexNPC;
	/// <summary>
	/// Per-slot stock results from SetMaterialToText; an empty slot counts as satisfied so it does
	/// not block the button.
	/// </summary>
	private bool canLearn1;
	private bool canLearn2;
	private bool canLearn3;
	/// <summary>
	/// True when this NPC's relationship caps at four hearts instead of five; set by
	/// CheckSexCharacter.
	/// </summary>
	public bool limitUpgrade;
	
	//Function Start
    void Start()
    {
		// CheckSexCharacter reads the gender from this avatar, found by the Player tag.
		pAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
    }
	
	/**********************************************************************************************************************/
	//Function Open Menu
	public void OpenMenu()
    {
		//Town only
		if (ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
			return;
		
		SoundManagerA.Instance.PlayingSound("Touch");
        windowTween.PlayForward();
		
		// Steps run in dependency order: the index must exist before any lookup, and
		// CheckSexCharacter must set limitUpgrade before DetailUpgrade and SetMaterialToText read
		// it.
		indexNPC = DataNPC.Instance.ConvertIDtoIndex(DataNPC.Instance.npcID);
		CheckSexCharacter();
		
		UpdateHeart();
		DetailUpgrade();
		UpdateProfile();
		// Costs must be filled before SetMaterialToText, which reads requireMat and amountMat to
		// build labels and decide the button.
		SetMaterialRequireMat(DataNPC.Instance.npcData[indexNPC].friendShip, DataNPC.Instance.npcData[indexNPC].element);
		SetMaterialToText();
		UpdateIconMagic();
    }
	
	/// <summary>
	/// Sets the cap from the player's gender and DataNPC.npcIndex: for a male player, NPC indexes
	/// 1, 2 and 4 are capped at four hearts; for any other gender, indexes 0, 3 and 5 are. A capped
	/// NPC has its fifth heart hidden.
	/// </summary>
	public void CheckSexCharacter()
	{
		if (pAvatar.gender == PlayerSex.Male)
		{
			if (DataNPC.Instance.npcIndex == 1 || DataNPC.Instance.npcIndex == 2 || DataNPC.Instance.npcIndex == 4)
			{
				heart[4].gameObject.SetActive(false);
				limitUpgrade = true;
				heartGrid.localPosition = new Vector3 (-102, -91, 0); 
			}
			else
			{
				heart[4].gameObject.SetActive(true);
				limitUpgrade = false;
				heartGrid.localPosition = new Vector3 (-141, -91, 0); 
			}
		}
		else
		{
			if (DataNPC.Instance.npcIndex == 0 || DataNPC.Instance.npcIndex == 3 || DataNPC.Instance.npcIndex == 5)
			{
				heart[4].gameObject.SetActive(false);
				limitUpgrade = true;
				heartGrid.localPosition = new Vector3 (-102, -91, 0); 
			}
			else
			{
				heart[4].gameObject.SetActive(true);
				limitUpgrade = false;
				heartGrid.localPosition = new Vector3 (-141, -91, 0); 
			}
		}
	}
    
	//Function Close Menu
	public void CloseMenu()
	{
		SoundManagerA.Instance.PlayingSound("Cancel");
		windowTween.PlayReverse();
	}
	
	//Funciton Open Menu Remove
	public void OpenMenuRemove()
	{
		SoundManagerA.Instance.PlayingSound("Touch");
        SettingRemoveText();
		removeTween.PlayForward();
	}
	
	//Function Confirm Remove
	public void ConfirmRemove()
	{
		// Closes both the dialog and the panel, clears the partner's data, then lets the summon
		// GUI and, when one exists, the NPC message box re-evaluate against the emptied party.
		SoundManagerA.Instance.PlayingSound("Touch");
        removeTween.PlayReverse();
        windowTween.PlayReverse();
		DataNPC.Instance.ClearData();
		GUISummonNPC.Instance.CheckSummon();
		
		if (ControlMessageBox.Instance.npcMessage != null)
			ControlMessageBox.Instance.npcMessage.RecheckMessage();
	}
	
	private void SettingRemoveText()
	{
		// languageSet 0 picks the first string; any other value uses the English one.
		if (VariableStatic.languageSet == 0)
		{
			detailRemoveText.text = "คุณแน่ใจหรือไม่ที่จะ Remove " + DataNPC.Instance.npcData[indexNPC].name + " ออกจากปาร์ตี้ ?";
		}
		else
		{
			detailRemoveText.text = "Are you sure to remove " + DataNPC.Instance.npcData[indexNPC].name + " from party ?";
		}		
	}
	
	//Function Close Menu Remove
	public void CloseMenuRemove()
	{
		SoundManagerA.Instance.PlayingSound("Cancel");
		removeTween.PlayReverse();
	}
	
	/********************************************************************************************************************/
	//Function Update Profile
	private void UpdateProfile()
	{
		npcAvatar.sprite2D = DataNPC.Instance.npcData[indexNPC].menuPose;
		nameText.text = DataNPC.Instance.npcData[indexNPC].name;
		// The cooldown value gets a Sec suffix, so 12 reads 12 Sec.
		cooldownText.text = DataNPC.Instance.npcData[indexNPC].cooldown + " Sec";
	}
	
	//Function Detail Upgrade	
	public void DetailUpgrade()
	{
		// All four perk rows are cleared first, so rows whose upgrade type is None stay hidden
		// instead of keeping text from a previous NPC or level.
		for (int a = 0; a < 4; a++)
		{
			iconUpgrade[a].gameObject.SetActive(false);
			descriptUpgrade[a].text = string.Empty;
		}
		
		// Friendship is floored to pick the perk level, so 2.5 gives level 2; at the cap (4 when
		// limited, otherwise 5) only the max message is shown and no perks.
		int tempHeart = Mathf.FloorToInt(DataNPC.Instance.npcData[indexNPC].friendShip);
		if (limitUpgrade)
		{
			if (tempHeart == 4)
			{
				SettingMaxUpgradeText();
			}
			else
			{
				maxUpgradeText.text = string.Empty;
				SettingDescrition(tempHeart,0);
				SettingDescrition(tempHeart,1);
				SettingDescrition(tempHeart,2);
				SettingDescrition(tempHeart,3);	
			}
		}
		else
		{	
			if (tempHeart == 5)
			{
				SettingMaxUpgradeText();
			}
			else
			{
				maxUpgradeText.text = string.Empty;
				SettingDescrition(tempHeart,0);
				SettingDescrition(tempHeart,1);
				SettingDescrition(tempHeart,2);
				SettingDescrition(tempHeart,3);	
			}	
		}
	}
    
	private void SettingMaxUpgradeText()
	{
		if (VariableStatic.languageSet == 0)
		{
			maxUpgradeText.text = "ค่าความสนิทสนมเพิ่มถึงขั้นสูงสุดแล้ว";
		}
		else
		{
			maxUpgradeText.text = "Relationship is max.";
		}
	}
	
	/// <summary>
	/// Shows perk row _indexDescript of level _level. Entries of type None return early, leaving
	/// the row hidden by DetailUpgrade's reset; the icon name and text both come from DataNPC using
	/// the entry's type and value.
	/// </summary>
	public void SettingDescrition(int _level, int _indexDescript)
	{
		if (DataNPC.Instance.npcData[indexNPC].levelUpgrade[_level].upgradeClass[_indexDescript].upgradeType == DataNPC.UpgradeType.None)
			return;
		
		iconUpgrade[_indexDescript].gameObject.SetActive(true);
		
		iconUpgrade[_indexDescript].spriteName = 
			DataNPC.Instance.IconUpgrade(
				DataNPC.Instance.npcData[indexNPC].levelUpgrade[_level].upgradeClass[_indexDescript].upgradeType,
				DataNPC.Instance.npcData[indexNPC].levelUpgrade[_level].upgradeClass[_indexDescript].valueUpgrade);
		
		descriptUpgrade[_indexDescript].text = 
			DataNPC.Instance.DetailUpgrade(
				DataNPC.Instance.npcData[indexNPC].levelUpgrade[_level].upgradeClass[_indexDescript].upgradeType,
				DataNPC.Instance.npcData[indexNPC].levelUpgrade[_level].upgradeClass[_indexDescript].valueUpgrade);
	}
	
	public void UpdateHeart()
    {
        // All five hearts are reset to empty first, so a lower value never keeps hearts from an
        // earlier NPC.
        for (int i = 0; i < 5; i++)
        {
            heart[i].spriteName = "Heart-None";
        }
        
        // Friendship is matched exactly in half steps; for example 2.5 fills hearts 0 and 1 and
        // half-fills heart 2. A value outside the listed ones, such as 4.5, leaves every heart
        // empty.
        if (DataNPC.Instance.npcData[indexNPC].friendShip == 1.0f)
        {
            heart[0].spriteName = "Heart-Full";
        }
        else if (DataNPC.Instance.npcData[indexNPC].friendShip == 1.5f)
        {
            heart[0].spriteName = "Heart-Full";
            heart[1].spriteName = "Heart-Half";
        }
        else if (DataNPC.Instance.npcData[indexNPC].friendShip == 2.0f)
        {
            heart[0].spriteName = "Heart-Full";
            heart[1].spriteName = "Heart-Full";
        }
        else if (DataNPC.Instance.npcData[indexNPC].friendShip == 2.5f)
        {
            heart[0].spriteName = "Heart-Full";
            heart[1].spriteName = "Heart-Full";
            heart[2].spriteName = "Heart-Half";
        }
        else if (DataNPC.Instance.npcData[indexNPC].friendShip == 3.0f)
        {
            heart[0].spriteName = "Heart-Full";
            heart[1].spriteName = "Heart-Full";
            heart[2].spriteName = "Heart-Full";
        }
        else if (DataNPC.Instance.npcData[indexNPC].friendShip == 3.5f)
        {
            heart[0].spriteName = "Heart-Full";
            heart[1].spriteName = "Heart-Full";
            heart[2].spriteName = "Heart-Full";
            heart[3].spriteName = "Heart-Half";
        }
        else if (DataNPC.Instance.npcData[indexNPC].friendShip == 4.0f)
        {
            heart[0].spriteName = "Heart-Full";
            heart[1].spriteName = "Heart-Full";
            heart[2].spriteName = "Heart-Full";
            heart[3].spriteName = "Heart-Full";
        }
        else if (DataNPC.Instance.npcData[indexNPC].friendShip == 5.0f)
        {
            heart[0].spriteName = "Heart-Full";
            heart[1].spriteName = "Heart-Full";
            heart[2].spriteName = "Heart-Full";
            heart[3].spriteName = "Heart-Full";
            heart[4].spriteName = "Heart-Full";
        }     
    }
	
	//Function Upgrade
	public void Upgrade()
	{
		// Blocks a second upgrade from starting until UpgradeHeart clears the flag.
		if (disablePress)
			return;
		disablePress = true;
		
		SoundManagerA.Instance.PlayingSound("Touch");
		// Deducts the amounts chosen by the last SetMaterialRequireMat call and skips empty slots;
		// stock is checked only in SetMaterialToText, which hides the button when anything is
		// short.
		if (requireMat1 != string.Empty)
		{
			DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat1)].ItemAmount -= amountMat1;	
		}
		if (requireMat2 != string.Empty)
		{
			DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat2)].ItemAmount -= amountMat2;
		}
		if (requireMat3 != string.Empty)
		{
			DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat3)].ItemAmount -= amountMat3;
		}
		
		StartCoroutine(UpgradeHeart());
	}
	
	/// <summary>
	/// Raises friendship by one step, plays the level-up banner on whole values, waits,
	/// recalculates NPC stats and refreshes the panel. The step is half a heart below 4 and a full
	/// heart from 4, so 3.5 goes to 4.0 and 4.0 goes to 5.0.
	/// </summary>
	IEnumerator UpgradeHeart()
	{
		Instantiate(effectUpgrade, npcAvatar.transform.position, Quaternion.identity);
		SoundManagerA.Instance.PlayingSound("Enhance");
		
		if (DataNPC.Instance.npcData[indexNPC].friendShip < 4.0f)
		{
			DataNPC.Instance.npcData[indexNPC].friendShip += 0.5f;
		}
		else
		{
			DataNPC.Instance.npcData[indexNPC].friendShip += 1;
		}
			
		// Only whole-heart results (2, 3, 4, 5) replay the banner; each tween is reset before
		// playing so it starts from the beginning. A half result such as 2.5 skips the banner and
		// the 0.2 s wait.
		if (DataNPC.Instance.npcData[indexNPC].friendShip == 2 || DataNPC.Instance.npcData[indexNPC].friendShip == 3
			|| DataNPC.Instance.npcData[indexNPC].friendShip == 4 || DataNPC.Instance.npcData[indexNPC].friendShip == 5)
		{
			textLevelup.GetComponent<TweenAlpha>().ResetToBeginning();
			textLevelup.GetComponent<TweenScale>().ResetToBeginning();
			textLevelup.GetComponent<TweenPosition>().ResetToBeginning();
			
			textLevelup.GetComponent<TweenAlpha>().PlayForward();
			textLevelup.GetComponent<TweenScale>().PlayForward();
			textLevelup.GetComponent<TweenPosition>().PlayForward();
			yield return new WaitForSeconds(0.2f);
			
			SoundManagerA.Instance.PlayingSound("LevelUP");
		}
	
		yield return new WaitForSeconds(0.3f);
		// NPC stats are recalculated from the new friendship before the panel refresh below.
		DataNPC.Instance.SettingNPCStat();	
		
		UpdateHeart();
		DetailUpgrade();
		UpdateProfile();
		SetMaterialRequireMat(DataNPC.Instance.npcData[indexNPC].friendShip, DataNPC.Instance.npcData[indexNPC].element);
		SetMaterialToText();
		UpdateIconMagic();
		// Each upgrade also restarts the message box through SetGiveMessage.
		SetGiveMessage();
		
		yield return new WaitForSeconds(0.3f);
		// Input is released 0.3 s after the refresh, so one upgrade blocks taps for 0.6 s, or 0.8
		// s on a whole-heart step.
		disablePress = false;
	}
	
	/// <summary>
	/// Chooses the material costs for the step after heart value _heart. The slot 1 stone name is
	/// built from the element: element E at 2.5 needs 3 of E + " Stone II". Each call clears
	/// everything first, so values outside 1.0 to 4.0, such as 5.0, leave all slots empty.
	/// </summary>
	public void SetMaterialRequireMat(float _heart, string element)
	{
		ResetRequire();
		
		// 1.0 and 1.5 share the same cost.
		if (_heart == 1.0f) //1
		{
			requireMat1 = element + " Stone I";
			amountMat1 = 5;
			requireMat2 = "Lover Stone I";
			amountMat2 = 3;
			requireMat3 = string.Empty;
			amountMat3 = 0;
		}
		else if (_heart == 1.5f) //1.5
		{
			requireMat1 = element + " Stone I";
			amountMat1 = 5;
			requireMat2 = "Lover Stone I";
			amountMat2 = 3;
			requireMat3 = string.Empty;
			amountMat3 = 0;
		}
		else if (_heart == 2.0f) //2
		{
			requireMat1 =  element + " Stone I";
			amountMat1 = 7;
			requireMat2 = "Lover Stone I";
			amountMat2 = 5;
			requireMat3 = "Magic Stone I";
			amountMat3 = 3;
		}
		else if (_heart == 2.5f) //2.5
		{
			requireMat1 = element + " Stone II";
			amountMat1 = 3;
			requireMat2 = "Lover Stone I";
			amountMat2 = 10;
			requireMat3 = "Magic Stone I";
			amountMat3 = 5;
		}
		else if (_heart == 3.0f) //3
		{
			requireMat1 = element + " Stone II";
			amountMat1 = 5;
			requireMat2 = "Lover Stone II";
			amountMat2 = 3;
			requireMat3 = "Magic Stone II";
			amountMat3 = 3;
		}
		else if (_heart == 3.5f) //3.5
		{
			requireMat1 = element + " Stone II";
			amountMat1 = 10;
			requireMat2 = "Lover Stone II";
			amountMat2 = 5;
			requireMat3 = "Magic Stone II";
			amountMat3 = 5;
		}
		else if (_heart == 4.0f)
		{
			// At four hearts the next step needs a single Heart Stone and nothing else.
			requireMat1 = "Heart Stone";
			amountMat1 = 1;
			requireMat2 = string.Empty;
			amountMat2 = 0;
			requireMat3 = string.Empty;
			amountMat3 = 0;
		}
	}
	
	public void SetMaterialToText()
	{
		
		// A capped NPC at four hearts or more has nothing left to buy, so costs are cleared;
		// ResetRequire also sets every canLearn false, which keeps the button hidden below.
		if (limitUpgrade && DataNPC.Instance.npcData[indexNPC].friendShip >= 4.0f)
		{
			ResetRequire();
		}
		else
		{
			// Each slot shows its name and owned/required count, so 3 owned of 5 reads (3/5) in
			// incomColor. An empty slot is blanked and counts as satisfied.
			if (requireMat1 != string.Empty)
			{
				materialReqLabel1.text = requireMat1 + "    (" + DataMaterial.Instance.ConvertNameToAmout(requireMat1) +"/"+ amountMat1 + ")";
				
				if (DataMaterial.Instance.ConvertNameToAmout(requireMat1) >= amountMat1)
				{
					materialReqLabel1.color = comColor;
					canLearn1 = true;
				}
				else
				{
					materialReqLabel1.color = incomColor;
					canLearn1 = false;
				}
				
				matIcon1.sprite2D = DataMaterial.Instance.ConvertNameToIcon(requireMat1);	
			}
			else
			{
				materialReqLabel1.text = string.Empty;
				matIcon1.sprite2D = null;
				canLearn1 = true;
			}
			
			if (requireMat2 != string.Empty)
			{
				materialReqLabel2.text = requireMat2 + "    (" + DataMaterial.Instance.ConvertNameToAmout(requireMat2) +"/"+ amountMat2 + ")";
				
				if (DataMaterial.Instance.ConvertNameToAmout(requireMat2) >= amountMat2)
				{
					materialReqLabel2.color = comColor;
					canLearn2 = true;
				}
				else
				{
					materialReqLabel2.color = incomColor;
					canLearn2 = false;
				}
				
				matIcon2.sprite2D = DataMaterial.Instance.ConvertNameToIcon(requireMat2);
			}
			else
			{
				materialReqLabel2.text = string.Empty;
				matIcon2.sprite2D = null;
				canLearn2 = true;
			}
			
			if (requireMat3 != string.Empty)
			{
				materialReqLabel3.text = requireMat3 + "    (" + DataMaterial.Instance.ConvertNameToAmout(requireMat3) +"/"+ amountMat3 + ")";
				
				if (DataMaterial.Instance.ConvertNameToAmout(requireMat3) >= amountMat3)
				{
					materialReqLabel3.color = comColor;
					canLearn3 = true;
				}
				else
				{
					materialReqLabel3.color = incomColor;
					canLearn3 = false;
				}
				
				matIcon3.sprite2D = DataMaterial.Instance.ConvertNameToIcon(requireMat3);	
			}
			else
			{
				materialReqLabel3.text = string.Empty;
				matIcon3.sprite2D = null;
				canLearn3 = true;
			}
		}

		// The button needs all three slots satisfied and friendship under the cap, 4 when limited
		// and 5 otherwise. At 5 hearts the costs are empty and every canLearn is true, so the cap
		// check alone hides it.
		if (limitUpgrade)
		{
			if (canLearn1 && canLearn2 && canLearn3 && DataNPC.Instance.npcData[indexNPC].friendShip < 4.0f)
			{
				upgradeButton.SetActive(true);
			}
			else
			{
				upgradeButton.SetActive(false);
			}
		}
		else
		{
			if (canLearn1 && canLearn2 && canLearn3 && DataNPC.Instance.npcData[indexNPC].friendShip < 5.0f)
			{
				upgradeButton.SetActive(true);
			}
			else
			{
				upgradeButton.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Empties every cost, label and icon and marks all slots unsatisfied; blank slots count as
	/// satisfied only after SetMaterialToText sets canLearn back to true.
	/// </summary>
	public void ResetRequire()
	{
		canLearn1 = false;
		canLearn2 = false;
		canLearn3 = false;
		
		requireMat1 = string.Empty;
		requireMat2 = string.Empty;
		requireMat3 = string.Empty;
		amountMat1 = 0;
		amountMat2 = 0;
		amountMat3 = 0;
		
		materialReqLabel1.text = string.Empty;
		materialReqLabel2.text = string.Empty;
		materialReqLabel3.text = string.Empty;
		matIcon1.sprite2D = null;
		matIcon2.sprite2D = null;
		matIcon3.sprite2D = null;
	}
	
	/********************************************************************************************************************/
    public void UpdateIconMagic()
	{
		// DataNPC.magicSlot holds magic IDs, with 0 for an empty slot. A non-zero ID uses that
		// active magic's name as both sprite name and label and stores its ID and type on
		// SetReplaceMagic. An empty slot n is shown open when npcData's magicSlot count is at
		// least n, otherwise locked, and both cases clear the ID and type.
		if (DataNPC.Instance.magicSlot[0] != 0)
		{		
			active01.spriteName = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[0], "Active")].magicName;		
			active01.GetComponentInChildren<UILabel>().text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[0], "Active")].magicName;
			active01.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[0], "Active")].magicID;
			active01.GetComponent<SetReplaceMagic>().magicType = "Active";
		}
		else if(DataNPC.Instance.magicSlot[0] == 0)
		{
			//Set unlock slot
			if (DataNPC.Instance.npcData[indexNPC].magicSlot >= 1)
			{
				active01.spriteName = "Slot-Active";					
				active01.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
				active01.GetComponent<SetReplaceMagic>().magicID = 0;
				active01.GetComponent<SetReplaceMagic>().magicType = string.Empty;
			}
			//Set lock slot
			else
			{
				active01.spriteName = "Slot-Active-Lock";					
				active01.GetComponentInChildren<UILabel>().text = "[656565FF]-Lock-[-]";
				active01.GetComponent<SetReplaceMagic>().magicID = 0;
				active01.GetComponent<SetReplaceMagic>().magicType = string.Empty;
			}
		}
		
		// Same rules for slot 2, which is open from a count of 2.
		if (DataNPC.Instance.magicSlot[1] != 0)
		{
			active02.spriteName = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[1], "Active")].magicName;		
			active02.GetComponentInChildren<UILabel>().text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[1], "Active")].magicName;
			active02.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[1], "Active")].magicID;
			active02.GetComponent<SetReplaceMagic>().magicType = "Active";
		}
		else if(DataNPC.Instance.magicSlot[1] == 0)
		{
			//Set unlock slot
			if (DataNPC.Instance.npcData[indexNPC].magicSlot >= 2)
			{
				active02.spriteName = "Slot-Active";					
				active02.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
				active02.GetComponent<SetReplaceMagic>().magicID = 0;
				active02.GetComponent<SetReplaceMagic>().magicType = string.Empty;
			}
			//Set lock slot
			else
			{
				active02.spriteName = "Slot-Active-Lock";					
				active02.GetComponentInChildren<UILabel>().text = "[656565FF]-Lock-[-]";
				active02.GetComponent<SetReplaceMagic>().magicID = 0;
				active02.GetComponent<SetReplaceMagic>().magicType = string.Empty;
			}
		}
		
		// Same rules for slot 3, which is open from a count of 3.
		if (DataNPC.Instance.magicSlot[2] != 0)
		{
			active03.spriteName = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[2], "Active")].magicName;		
			active03.GetComponentInChildren<UILabel>().text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[2], "Active")].magicName;
			active03.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataNPC.Instance.magicSlot[2], "Active")].magicID;
			active03.GetComponent<SetReplaceMagic>().magicType = "Active";
		}
		else if(DataNPC.Instance.magicSlot[2] == 0)
		{
			//Set unlock slot
			if (DataNPC.Instance.npcData[indexNPC].magicSlot >= 3)
			{
				active03.spriteName = "Slot-Active";					
				active03.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
				active03.GetComponent<SetReplaceMagic>().magicID = 0;
				active03.GetComponent<SetReplaceMagic>().magicType = string.Empty;
			}
			//Set lock slot
			else
			{
				active03.spriteName = "Slot-Active-Lock";					
				active03.GetComponentInChildren<UILabel>().text = "[656565FF]-Lock-[-]";
				active03.GetComponent<SetReplaceMagic>().magicID = 0;
				active03.GetComponent<SetReplaceMagic>().magicType = string.Empty;
			}
		}
	}
		
	private void SetGiveMessage()
	{
		// Maps the NPC index to the lock number passed to NpcMessage. The mapping is not
		// one-to-one with the index: 2 gives 3, 3 gives 2, 4 gives 5, 5 gives 4. Each case clears
		// the message box, sets the lock, flags clearMessage and restarts the box; other indexes
		// do nothing.
		switch (DataNPC.Instance.npcIndex)
		{
			//Anon
			case 0:
				ControlMessageBox.Instance.ClearMessage();
				_npcMessage.SetMessageLock(0);
				ControlMessageBox.Instance.clearMessage = true;
				ControlMessageBox.Instance.StartMessage();
			break;
			//Lawrence
			case 1:
				ControlMessageBox.Instance.ClearMessage();
				_npcMessage.SetMessageLock(1);
				ControlMessageBox.Instance.clearMessage = true;
				ControlMessageBox.Instance.StartMessage();
			break;
			//Apothe
			case 2:
				ControlMessageBox.Instance.ClearMessage();
				_npcMessage.SetMessageLock(3);
				ControlMessageBox.Instance.clearMessage = true;
				ControlMessageBox.Instance.StartMessage();
			break;
			//Mira
			case 3:
				ControlMessageBox.Instance.ClearMessage();
				_npcMessage.SetMessageLock(2);
				ControlMessageBox.Instance.clearMessage = true;
				ControlMessageBox.Instance.StartMessage();
			break;
			//Lori
			case 4:
				ControlMessageBox.Instance.ClearMessage();
				_npcMessage.SetMessageLock(5);
				ControlMessageBox.Instance.clearMessage = true;
				ControlMessageBox.Instance.StartMessage();
			break;
			//Runa
			case 5:
				ControlMessageBox.Instance.ClearMessage();
				_npcMessage.SetMessageLock(4);
				ControlMessageBox.Instance.clearMessage = true;
				ControlMessageBox.Instance.StartMessage();
			break;
		}
	}
}
