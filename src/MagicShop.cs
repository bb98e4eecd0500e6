/*
 * Runs the spell-learning shop panel. OpenMagicShop disables the normal controller once, fades the
 * panel in, shows the gold count and has every board in magicBoard recheck its entries. When a
 * spell is picked, SettingSelect fills in its name and localized description,
 * SetMaterialRequireMat fills four requirement slots from a fixed cost table, and
 * SetMaterialToText compares them with owned amounts and sets the canLearn flags. LearnMagic
 * spends the materials only when all four flags are true, then CallLearnMagic plays an effect,
 * marks the spell learned, refreshes that element's board and starts an NPC message.
 * SetMaterialRequireMat and SetMaterialToText must both run before LearnMagic, because
 * ResetRequire sets every flag to false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicShop : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened shop is the one other code reaches.
	/// </summary>
	public static MagicShop Instance;
	public MPageMagic _mPage;
	public TweenAlpha magicAlpha;
	public UILabel currentGold;
	public GameObject learnButton;
	public Transform gridPos;
	public UISprite selectMagicIcon;
	public BoxCollider checkMagicRay;
	public GameObject selectParticle;
	public GameObject backButton;
	/// <summary>
	/// Records whether OpenMagicShop turned the controller off. BackButton uses it to turn the
	/// controller back on only once. ForceClose clears it but does not turn the controller back on.
	/// </summary>
	private bool manualOpen;

    [Header("Tutorial")]
    [SpaceAttribute(10)]
    public GameObject arrowGuide;

    [ HideInInspector]
	public bool disablePress;

	public int selectMagicID;	
    public ConditionLearn conditionLearn;

    public UILabel skillName;
	public string magicType;
	public UILabel descriptionMagic;
	public UILabel descriptionReq;
	/// <summary>
	/// Up to four required material names, each paired with the matching amountMat field. An empty
	/// string marks an unused slot.
	/// </summary>
	public string requireMat1;
	public string requireMat2;
	public string requireMat3;
	public string requireMat4;
	public int amountMat1;
	public int amountMat2;
	public int amountMat3;
	public int amountMat4;
	/// <summary>
	/// Requirement label colours: incomColor when the player owns too few, comColor when the player
	/// owns enough.
	/// </summary>
	public Color incomColor;
	public Color comColor;
	public Vector3 selectPos;

	public UILabel materialReqLabel1;
	public UILabel materialReqLabel2;
	public UILabel materialReqLabel3;
	public UILabel materialReqLabel4;

	/// <summary>
	/// One flag per requirement slot. A flag is true when the owned amount reaches the required
	/// amount or when the slot is unused. LearnMagic needs all four to be true.
	/// </summary>
	private bool canLearn1 = false;
	private bool canLearn2 = false;
	private bool canLearn3 = false;
	private bool canLearn4 = false;

	public UI2DSprite matIcon1;
	public UI2DSprite matIcon2;
	public UI2DSprite matIcon3;
	public UI2DSprite matIcon4;

    [System.Serializable]
    public class CautionText
    {
        [MultilineAttribute]
        public string textTH;
        [MultilineAttribute]
        public string textEN;
    }

    /// <summary>
    /// SetDescriptionReq reads entries 0, 1 and 2, so this list needs at least three entries.
    /// </summary>
    public List<CautionText> cautionText = new List<CautionText>();
    /// <summary>
    /// RecheckMagic maps the elements Fire through Power to indexes 0 to 6, so this list needs
    /// seven boards in that order.
    /// </summary>
    public List<ManageMagicBoard> magicBoard = new List<ManageMagicBoard>();

	private NpcMessage npcMessage;

	/// <summary>
	/// Same element order as the magicBoard indexes used by RecheckMagic.
	/// </summary>
	public enum RequireMatType
	{
		Fire,
		Water,
		Earth,
		Wind,
		Holy,
		Dark,
        Power
	}

	void Awake()
	{
		Instance = this;
		// Taken from the same GameObject. LearnMagic and CallLearnMagic call SetMessageLock on it
		// before starting a message.
		npcMessage = GetComponent<NpcMessage>();
	}

	public void UpdateGold()
	{
		// Finds the "Gold" entry's index in the material list and shows its current amount.
		currentGold.text = DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount.ToString ();
	}

	/// <summary>
	/// Stores the selection for CallLearnMagic and fills the name label using colour markup tags. A
	/// type other than "Passive" or "Active" leaves the labels unchanged. languageSet 0 picks the
	/// TH description; any other value picks EN.
	/// </summary>
	public void SettingSelect(int _magicID, string _magicType, bool isSpecial)
	{
		selectMagicID = _magicID;
		magicType = _magicType;
		if(_magicType == "Passive")
		{
			skillName.text = "[E1BE6AFF]"+DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Passive")].magicName+"[-][D7CEC1FF]" +
				"  (Passive)[-]";
			if(VariableStatic.languageSet == 0)
			{
				descriptionMagic.text = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Passive")].descriptionTH;
			}
			else
			{
				descriptionMagic.text = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Passive")].descriptionEN;
			}
		}
		else if(_magicType == "Active")
		{
			// Normal actives show their MP cost. Special ones are labelled Ultimate and show no MP
			// cost.
			if(isSpecial == false)
			{
				skillName.text = "[E1BE6AFF]"+DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Active")].magicName+"[-][5DC833FF]" +
					"  (Active)[-]"+
					" (MP:"+DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Active")].mpUse.ToString()+")";
			}
			else
			{
				skillName.text = "[E1BE6AFF]"+DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Active")].magicName+"[-][FF913DFF]" +
					"  (Ultimate)[-]";
			}
			if(VariableStatic.languageSet == 0)
			{
				descriptionMagic.text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Active")].descriptionTH;
			}
			else
			{
				descriptionMagic.text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Active")].descriptionEN;
			}
		}
	}

	/// <summary>
	/// Clears everything first, so slots a tier does not set stay empty. The element is prefixed to
	/// the stone name; for example, "Fire" with Lv1 needs 4 "Fire Stone I" and 200 Gold. A
	/// condition value not listed here leaves every slot empty, and SetMaterialToText then marks
	/// every flag true.
	/// </summary>
	public void SetMaterialRequireMat(ConditionLearn con, string element)
	{
		ResetRequire();
		if(con == ConditionLearn.Lv1)
		{
			requireMat1 = element+" Stone I";
			amountMat1 = 4;
			requireMat2 = "Gold";
			amountMat2 = 200;
			requireMat3 = string.Empty;
			amountMat3 = 0;
			requireMat4 = string.Empty;
			amountMat4 = 0;
		}
		else if(con == ConditionLearn.Lv2)
		{
			requireMat1 = element+" Stone I";
			amountMat1 = 7;
			requireMat2 = "Magic Stone I";
			amountMat2 = 4;
			requireMat3 = "Gold";
			amountMat3 = 300;
			requireMat4 = string.Empty;
			amountMat4 = 0;
		}
		else if(con == ConditionLearn.Lv3)
		{
			requireMat1 = element+" Stone II";
			amountMat1 = 3;
			requireMat2 = "Magic Stone II";
			amountMat2 = 3;
			requireMat3 = "Gold";
			amountMat3 = 500;
			requireMat4 = string.Empty;
			amountMat4 = 0;
		}
		else if(con == ConditionLearn.Lv4)
		{
			requireMat1 = element+" Stone III";
			amountMat1 = 5;
			requireMat2 = "Magic Stone II";
			amountMat2 = 5;
			requireMat3 = "Gold";
			amountMat3 = 1000;
			requireMat4 = string.Empty;
			amountMat4 = 0;
		}
		else if(con == ConditionLearn.Lv5)
		{
			requireMat1 = element+" Stone III";
			amountMat1 = 8;
			requireMat2 = "Magic Stone III";
			amountMat2 = 5;
			requireMat3 = "Gold";
			amountMat3 = 3000;
			requireMat4 = string.Empty;
			amountMat4 = 0;
		}
		else if(con == ConditionLearn.Special1)
		{
			// The Special tiers are the only ones that fill all four slots, with Gold last.
			requireMat1 = element+" Stone II";
			amountMat1 = 10;
			requireMat2 = "Magic Stone II";
			amountMat2 = 10;
			requireMat3 = "Special Stone I";
			amountMat3 = 1;
			requireMat4 = "Gold";
			amountMat4 = 1500;
		}
		else if(con == ConditionLearn.Special2)
		{
			requireMat1 = element+" Stone III";
			amountMat1 = 10;
			requireMat2 = "Magic Stone III";
			amountMat2 = 10;
			requireMat3 = "Special Stone II";
			amountMat3 = 1;
			requireMat4 = "Gold";
			amountMat4 = 5000;

		}
	}

	/// <summary>
	/// For each slot, shows "name    (owned/required)", colours the label and sets the icon. For
	/// example, owning 3 of 4 "Fire Stone I" shows "(3/4)" in incomColor and sets canLearn1 to
	/// false. An unused slot clears its label and icon and counts as met, so it never blocks
	/// learning.
	/// </summary>
	public void SetMaterialToText()
	{
		if(requireMat1 != string.Empty)
		{
		materialReqLabel1.text = requireMat1+"    ("+DataMaterial.Instance.ConvertNameToAmout(requireMat1)+"/"+amountMat1+")";
		if(DataMaterial.Instance.ConvertNameToAmout(requireMat1) >= amountMat1)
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

		if(requireMat2 != string.Empty)
		{		
		materialReqLabel2.text = requireMat2+"    ("+DataMaterial.Instance.ConvertNameToAmout(requireMat2)+"/"+amountMat2+")";
		if(DataMaterial.Instance.ConvertNameToAmout(requireMat2) >= amountMat2)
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
			materialReqLabel2.text= string.Empty;
			matIcon2.sprite2D = null;
			canLearn2 = true;

        }

		if(requireMat3 != string.Empty)
		{		
		materialReqLabel3.text = requireMat3+"    ("+DataMaterial.Instance.ConvertNameToAmout(requireMat3)+"/"+amountMat3+")";
		if(DataMaterial.Instance.ConvertNameToAmout(requireMat3) >= amountMat3)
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

		if(requireMat4 != string.Empty)
		{
		materialReqLabel4.text = requireMat4+"    ("+DataMaterial.Instance.ConvertNameToAmout(requireMat4)+"/"+amountMat4+")";
		if(DataMaterial.Instance.ConvertNameToAmout(requireMat4) >= amountMat4)
		{
			materialReqLabel4.color = comColor;
			canLearn4 = true;
		}
		else
		{
			materialReqLabel4.color = incomColor;
			canLearn4 = false;
		}
			matIcon4.sprite2D = DataMaterial.Instance.ConvertNameToIcon(requireMat4);
		}
		else
		{		
			materialReqLabel4.text = string.Empty;
			matIcon4.sprite2D = null;
			canLearn4 = true;
		}
	}

	/// <summary>
	/// Also calls ResetRequire, so afterwards every canLearn flag is false and LearnMagic fails
	/// until SetMaterialToText runs again. "Already" shows caution entry 2. "Cant" joins entry 0,
	/// the required spell name, a line break and entry 1. Any other type leaves descriptionReq
	/// empty.
	/// </summary>
	public void SetDescriptionReq(string _type, string _magicReq)
	{
		ResetRequire();
		if(_type == "Already")
		{
            if (VariableStatic.languageSet == 0)
                descriptionReq.text = cautionText[2].textTH;
            else
                descriptionReq.text = cautionText[2].textEN;
        }
		else if(_type == "Cant")
		{            
            if (VariableStatic.languageSet == 0)
                descriptionReq.text = cautionText[0].textTH + " " + _magicReq + " \n" + cautionText[1].textTH;
            else
                descriptionReq.text = cautionText[0].textEN + " " + _magicReq + " \n" + cautionText[1].textEN;


        }
	}

	/// <summary>
	/// Returns all four slots, labels, icons and flags to empty or false. With nothing set
	/// afterwards, LearnMagic takes its failure path.
	/// </summary>
	public void ResetRequire()
	{
		canLearn1 = false;
		canLearn2 = false;
		canLearn3 = false;
		canLearn4 = false;
		descriptionReq.text = string.Empty;
		requireMat1 = string.Empty;
		requireMat2 = string.Empty;
		requireMat3 = string.Empty;
		requireMat4 = string.Empty;
		amountMat1 = 0;
		amountMat2 = 0;
		amountMat3 = 0;
		amountMat4 = 0;
		materialReqLabel1.text = string.Empty;
		materialReqLabel2.text = string.Empty;
		materialReqLabel3.text = string.Empty;
		materialReqLabel4.text = string.Empty;
		matIcon1.sprite2D = null;
		matIcon2.sprite2D = null;
		matIcon3.sprite2D = null;
		matIcon4.sprite2D = null;
	}

	/// <summary>
	/// Relies on the flags set by the most recent SetMaterialToText. It subtracts each used slot's
	/// amount from the inventory entry found by name.
	/// </summary>
	public void LearnMagic()
	{
		if(disablePress == true)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");

		if( canLearn1 == true &&
			canLearn2 == true &&
			canLearn3 == true &&
			canLearn4 == true)
		{
			if(requireMat1 != string.Empty)
            DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat1)].ItemAmount -= amountMat1;
			
			if(requireMat2 != string.Empty)
            DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat2)].ItemAmount -= amountMat2;
			
			if(requireMat3 != string.Empty)
            DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat3)].ItemAmount -= amountMat3;

            if (requireMat4 != string.Empty)
                DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat4)].ItemAmount -= amountMat4;

            // Gold is one of the deducted slots in every tier, so the label is refreshed here.
            UpdateGold();

			StartCoroutine(CallLearnMagic());
		}
		else
		{
			// Failure path: stops the selection particles, sets the message box code, uses message
			// lock 2 and starts the message.
			EnableEffectSelect(false);
            ControlMessageBox.Instance.specialCode = "EnableSelectMagic";
            ControlMessageBox.Instance.ClearMessage();
			npcMessage.SetMessageLock (2);
			ControlMessageBox.Instance.clearMessage = true;
			ControlMessageBox.Instance.StartMessage();
		}
	}

	/// <summary>
	/// Blocks presses and hides learnButton, then plays an effect named "Learn" plus the element,
	/// for example "LearnFire", at the icon. After one second it marks the spell learned and
	/// refreshes that element's board.
	/// </summary>
	private IEnumerator CallLearnMagic()
	{
		disablePress = true;
		learnButton.SetActive(false);
		if(magicType == "Passive")
		{
			EffectManager.Instance.PlayingEffect("Learn"+DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Passive")].element.ToString(),selectMagicIcon.transform.position);
		}
		else if(magicType == "Active")
		{
			EffectManager.Instance.PlayingEffect("Learn"+DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Active")].element.ToString(),selectMagicIcon.transform.position);
		}
		yield return new WaitForSeconds(1f);
		if(magicType == "Passive")
		{
			DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Passive")].isLearn = true;

			RecheckMagic(DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Passive")].element.ToString(),selectMagicID);
		}
		else if(magicType == "Active")
		{
			DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Active")].isLearn = true;

			RecheckMagic(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectMagicID,"Active")].element.ToString(),selectMagicID);
		}
		EnableEffectSelect(false);
        ControlMessageBox.Instance.specialCode = "EnableSelectMagic";
        ControlMessageBox.Instance.ClearMessage();
		npcMessage.SetMessageLock (1);
		ControlMessageBox.Instance.clearMessage = true;
		ControlMessageBox.Instance.StartMessage();
		// In tutorial part 2, specialCode is replaced with "SchoolT09" after the message starts,
		// and the part advances to 3. ManageMagicList.ReplaceMagic checks for part 3.
		if(VariableStatic.tutorialPart == 2)
        {
            ControlMessageBox.Instance.specialCode = "SchoolT09";
            VariableStatic.tutorialPart = 3;
		}
		disablePress = false;
	}
	
	/// <summary>
	/// Plays or stops the first ParticleSystem found under selectMagicIcon.
	/// </summary>
	public void EnableEffectSelect(bool _type)
	{
		if(_type == true)
		{
			selectMagicIcon.GetComponentInChildren<ParticleSystem>().Play();
		}
		else if(_type == false)
		{
			selectMagicIcon.GetComponentInChildren<ParticleSystem>().Stop();
		}
	}

	/// <summary>
	/// Maps the element name to its board index. An unmatched name does nothing.
	/// </summary>
	public void RecheckMagic(string _element, int _magicID)
	{
		if(_element == "Fire")
		{
			magicBoard[0].ReCheckMagic(_magicID);
		}
		else if(_element == "Water")
		{
			magicBoard[1].ReCheckMagic(_magicID);
		}
		else if(_element == "Earth")
		{
			magicBoard[2].ReCheckMagic(_magicID);
		}
		else if(_element == "Wind")
		{
			magicBoard[3].ReCheckMagic(_magicID);
		}
		else if(_element == "Holy")
		{
			magicBoard[4].ReCheckMagic(_magicID);
		}
		else if(_element == "Dark")
		{
			magicBoard[5].ReCheckMagic(_magicID);
		}
        else if (_element == "Power")
        {
            magicBoard[6].ReCheckMagic(_magicID);
        }
    }

	/// <summary>
	/// Repeat calls while open do not disable the controller again, because manualOpen is already
	/// true.
	/// </summary>
	public void OpenMagicShop()
	{
		if(manualOpen == false)
		{
			ControlGUI.Instance.ManageController(false);
			manualOpen = true;
		}
		magicAlpha.PlayForward();
		UpdateGold();
		selectParticle.SetActive(true);
		checkMagicRay.enabled = true;
		for(int i=0;i<magicBoard.Count;i++)
		{
            magicBoard[i].CheckConditionMagic();
        }
	}

	/// <summary>
	/// Ignored while a learn effect runs. It closes the panel and has the NPC found by tag refresh
	/// its message.
	/// </summary>
	public void BackButton()
	{
		if(disablePress == true)
			return;
		if(manualOpen == true)
		{
			ControlGUI.Instance.ManageController(true);
			manualOpen = false;
		}
		SoundManagerA.Instance.PlayingSound("Cancel");
		magicAlpha.PlayReverse();
		selectParticle.SetActive(false);
		checkMagicRay.enabled = false;
		GameObject npc = GameObject.FindGameObjectWithTag("NPC-Viola");
		npc.GetComponent<NpcMessage>().SetMessage();
	}

	/// <summary>
	/// Closes without checking disablePress, playing a sound or turning the controller back on. It
	/// also shows backButton and clears the press lock.
	/// </summary>
	public void ForceClose()
	{
		manualOpen = false;
		magicAlpha.PlayReverse();
		selectParticle.SetActive(false);
		checkMagicRay.enabled = false;
		backButton.SetActive(true);
		disablePress = false;
	}
}
