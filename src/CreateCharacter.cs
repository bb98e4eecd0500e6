/*
 * Drives a character creation screen: gender and hair buttons rebuild the avatar preview, a
 * point-buy panel spends five points on five stats, and a two-step confirm saves the result. Stat
 * state lives in the upgrade fields, with the def fields as floors and pointRemain as the pool,
 * and labels and colours are rewritten after each change. ConfirmCreate opens the confirm window
 * only when every point is spent, and ConfirmCreate2 then overwrites the current save slot and
 * starts loading the intro scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateCharacter : MonoBehaviour
{
	public LoadDataMenu loadMenu;
	public int indexHair;
	public int indexGendar;
	public UpdateFace faceScript;
	public PlayerAvatar pAvatar;

	/// <summary>
	/// Working stat values; each upgrade button spends one point for a fixed step (HP 5, MP 3, the
	/// other three 1) and each decrease refunds one.
	/// </summary>
	[HideInInspector]
	public int upgradeHP;
	[HideInInspector]
	public int upgradeMP;
	[HideInInspector]
	public int upgradeAT;
	[HideInInspector]
	public int upgradeDF;
	[HideInInspector]
	public int upgradeMG;
	[HideInInspector]
	public int pointRemain;
	
	/// <summary>
	/// Floors for the decrease buttons, set equal to the base values, so only points added on this
	/// screen can be taken back.
	/// </summary>
	[HideInInspector]
	public int defHP;
	[HideInInspector]
	public int defMP;
	[HideInInspector]
	public int defAT;
	[HideInInspector]
	public int defDF;
	[HideInInspector]
	public int defMG;

	[Header("Game OBJ")]
	[Space(10)]
	public GameObject playerOBJ;
	public GameObject warningWindow;
	public GameObject confirmWindow;
	[Header("UI Label")]
	[Space(10)]
	public UILabel playerName;
	public UILabel desGendar;
	public UILabel desHair;
	public UILabel statHP;
	public UILabel statMP;
	public UILabel statAT;
	public UILabel statDF;
	public UILabel statMG;
	public UILabel pointRemainText;
	public UILabel waringText;
	public UILabel confirmText;

	[Header("Color")]
	[Space(10)]
	public Color defColor;
	public Color upColor;

	public UILabel descriptionText;
	public List<Transform> statDescription;
	/// <summary>
	/// Button handlers that check this return at once while it is true; the help-text and
	/// point-label methods do not check it.
	/// </summary>
	private bool disablePress=false;
	
	/// <summary>
	/// Sets only the numeric state to the base values and five points; ResetDefault also rewrites
	/// labels, colours, name and looks.
	/// </summary>
	void Start()
	{
		upgradeHP = 50;
		upgradeMP = 25;
		upgradeAT =  5;
		upgradeDF =  5;
		upgradeMG =  5;
		pointRemain =  5;
		defHP = upgradeHP;
		defMP = upgradeMP;
		defAT = upgradeAT;
		defDF = upgradeDF;
		defMG = upgradeMG;
	}
	
	/// <summary>
	/// Returns the whole screen to its starting state, including the name "Hero", male gender and
	/// hair "01", then refreshes the avatar so the preview matches the reset indices.
	/// </summary>
	public void ResetDefault()
	{
		statHP.text = "50";
		statHP.color = defColor;
		statMP.text = "25";
		statMP.color = defColor;
		statAT.text = "5";
		statAT.color = defColor;
		statMG.text = "5";
		statMG.color = defColor;
		statDF.text = "5";
		statDF.color = defColor;
		pointRemainText.text = "5";
		upgradeHP = 50;
		upgradeMP = 25;
		upgradeAT =  5;
		upgradeDF =  5;
		upgradeMG =  5;
		pointRemain =  5;
		defHP = upgradeHP;
		defMP = upgradeMP;
		defAT = upgradeAT;
		defDF = upgradeDF;
		defMG = upgradeMG;
		playerName.text = "Hero";
		indexGendar = 0;
		indexHair = 0;
		desGendar.text = "Male";
		desHair.text = "01";
		UpdateAvatar();
	}
	/// <summary>
	/// Toggles between two genders: index 0 shows Male and 1 shows Female.
	/// </summary>
	public void NextGendar()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(indexGendar==0)
		{
			indexGendar = 1;
			desGendar.text = "Female";
		}
		else
		{
			indexGendar = 0;
			desGendar.text = "Male";
		}
		UpdateAvatar();
	}
	
	public void NextHair()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		// Hair cycles through four styles 0 to 3; from 3 the next press wraps to 0 and the label
		// shows "01", since the label is the index plus one after a leading zero.
		indexHair += 1;
		
		if(indexHair > 3) indexHair = 0;
		
		desHair.text = "0"+(indexHair+1).ToString();
		UpdateAvatar();
	}
	
	public void PrevHair()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		indexHair -= 1;
		
		// From 0 the previous press wraps to 3, shown as "04".
		if(indexHair < 0) indexHair = 3;
		
		desHair.text = "0"+(indexHair+1).ToString();
		UpdateAvatar();
	}
	
	/// <summary>
	/// Pushes gender and hair into the avatar, rebuilds it, and only after that refreshes the face.
	/// </summary>
	void UpdateAvatar()
	{
		if(indexGendar == 0) pAvatar.gender = PlayerSex.Male;
		else pAvatar.gender = PlayerSex.Female;
		
		pAvatar.hairNumber = indexHair;
		pAvatar.SetupAvatar();
		faceScript.FaceUpdate();
	}
	
	public void CheckPointRemain()
	{
		pointRemainText.text = pointRemain.ToString();
	}
	
	/// <summary>
	/// The touch sound plays even when no point is left and nothing changes. Example: HP 50 with 5
	/// points, two presses give 60 and 3 points, and the label turns upColor.
	/// </summary>
	public void UpgradeHP()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(pointRemain > 0)
		{
			upgradeHP = upgradeHP + 5;
			pointRemain = pointRemain - 1;
			statHP.text = upgradeHP.ToString();
			if(upgradeHP > defHP)
			{
				statHP.color = upColor;
			}
			CheckPointRemain();
		}
	}
	public void DecreaseHP()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		// Only values above the floor can be lowered. Example: from 60, one press gives 55 and
		// refunds a point; the colour stays upColor until the value is back at 50.
		if(upgradeHP > defHP)
		{
			upgradeHP = upgradeHP - 5;
			pointRemain = pointRemain + 1;
			statHP.text = upgradeHP.ToString();
			if(upgradeHP <= defHP)
			{
				statHP.color = defColor;
			}
			CheckPointRemain();
		}
	}
	
	public void UpgradeMP()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(pointRemain > 0)
		{
			// MP moves in steps of 3, so five points take it from 25 to at most 40.
			upgradeMP = upgradeMP + 3;
			pointRemain = pointRemain - 1;
			statMP.text = upgradeMP.ToString();
			if(upgradeMP > defMP)
			{
				statMP.color = upColor;
			}
			CheckPointRemain();
		}
	}
	public void DecreaseMP()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(upgradeMP > defMP)
		{
			upgradeMP = upgradeMP - 3;
			pointRemain = pointRemain + 1;
			statMP.text = upgradeMP.ToString();
			if(upgradeMP <= defMP)
			{
				statMP.color = defColor;
			}
			CheckPointRemain();
		}
	}
	
	public void UpgradeAT()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(pointRemain > 0)
		{
			// Attack, defense and magic move by 1 per point, so each can reach at most 10.
			upgradeAT = upgradeAT + 1;
			pointRemain = pointRemain - 1;
			statAT.text = upgradeAT.ToString();
			if(upgradeAT > defAT)
			{
				statAT.color = upColor;
			}
			CheckPointRemain();
		}
	}
	public void DecreaseAT()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(upgradeAT > defAT)
		{
			upgradeAT = upgradeAT - 1;
			pointRemain = pointRemain + 1;
			statAT.text = upgradeAT.ToString();
			if(upgradeAT <= defAT)
			{
				statAT.color = defColor;
			}
			CheckPointRemain();
		}
	}
	
	public void UpgradeDF()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(pointRemain > 0)
		{
			upgradeDF = upgradeDF + 1;
			pointRemain = pointRemain - 1;
			statDF.text = upgradeDF.ToString();
			if(upgradeDF > defDF)
			{
				statDF.color = upColor;
			}
			CheckPointRemain();
		}
	}
	public void DecreaseDF()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(upgradeDF > defDF)
		{
			upgradeDF = upgradeDF - 1;
			pointRemain = pointRemain + 1;
			statDF.text = upgradeDF.ToString();
			if(upgradeDF <= defDF)
			{
				statDF.color = defColor;
			}
			CheckPointRemain();
		}
	}
	
	public void UpgradeMG()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(pointRemain > 0)
		{
			upgradeMG = upgradeMG + 1;
			pointRemain = pointRemain - 1;
			statMG.text = upgradeMG.ToString();
			if(upgradeMG > defMG)
			{
				statMG.color = upColor;
			}
			CheckPointRemain();
		}
	}
	public void DecreaseMG()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		if(upgradeMG > defMG)
		{
			upgradeMG = upgradeMG - 1;
			pointRemain = pointRemain + 1;
			statMG.text = upgradeMG.ToString();
			if(upgradeMG <= defMG)
			{
				statMG.color = defColor;
			}
			CheckPointRemain();
		}
	}

	/// <summary>
	/// All five points must be spent: with any left, the warning window opens instead of the
	/// confirm window. Both paths hide the player preview until ConfirmWarning or CancelConfirm
	/// shows it again.
	/// </summary>
	public void ConfirmCreate()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Confirm");
		if(pointRemain > 0)
		{
			playerOBJ.SetActive(false);
			warningWindow.SetActive(true);
			
			if(VariableStatic.languageSet==0)waringText.text = "กรุณาอัพ Status";
			else waringText.text = "Please setting your status";
		}
		else
		{
			playerOBJ.SetActive(false);
			confirmWindow.SetActive(true);
			if(VariableStatic.languageSet==0)confirmText.text = "ยืนยันการ\nสร้างตัวละคร ?";
			else confirmText.text = "Confirm create \ncharacter ?";
		}
	}
	public void ConfirmCreate2()
	{
		if(disablePress)
			return;

		confirmWindow.SetActive(false);
		playerOBJ.SetActive(false);

		// The slot is cleared before the mini save writes the name, gender index, hair index and
		// five stats into it.
		SaveData.Instance.DeleteData(VariableStatic.currentSlot);
		SaveData.Instance.MiniSave(playerName.text,indexGendar,indexHair,upgradeHP,upgradeMP,upgradeAT,upgradeDF,upgradeMG);
		// The music fade and the scene load run as separate coroutines on this object, started in
		// this order.
		StartCoroutine(SoundManagerA.Instance.FadeOutBGM());
		StartCoroutine(loadMenu.SetLoad(1,"Intro"));
	}
	
	public void ConfirmWarning()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		warningWindow.SetActive(false);
		playerOBJ.SetActive(true);
	}
	public void CancelConfirm()
	{
		if(disablePress)
			return;
		
		SoundManagerA.Instance.PlayingSound("Cancel");
		confirmWindow.SetActive(false);
		playerOBJ.SetActive(true);
	}
	
	/// <summary>
	/// Hides the help label that DetailStatus fills and shows.
	/// </summary>
	public void ResetHelpText()
	{
		descriptionText.text = string.Empty;
		descriptionText.gameObject.SetActive(false);
	}
	
	public void SelectHP(){DetailStatus(0);}
	public void SelectMP(){DetailStatus(1);}
	public void SelectAT(){DetailStatus(2);}
	public void SelectDF(){DetailStatus(3);}
	public void SelectMG(){DetailStatus(4);}
	
	/// <summary>
	/// Index 0 to 4 picks HP, MP, attack, defense or magic, matching the Select methods, and the
	/// same index picks the anchor in statDescription, which needs five entries. Language 0 uses
	/// the Thai strings, any other value English. An index outside 0 to 4 leaves the text empty yet
	/// still shows the label.
	/// </summary>
	public void DetailStatus(int _index)
	{
		descriptionText.text = string.Empty;
		if(VariableStatic.languageSet==0)
		{
			switch(_index)
			{
			case 0:
				descriptionText.text = "เพิ่มพลังชีวิต";
				descriptionText.gameObject.transform.position = statDescription[0].position;
				
				break;
			case 1:
				descriptionText.text = "เพิ่มพลังเวทย์มนต์";
				descriptionText.gameObject.transform.position = statDescription[1].position;
				
				break;
			case 2:
				descriptionText.text = "เพิ่มพลังโจมตี";
				descriptionText.gameObject.transform.position = statDescription[2].position;
				
				break;
			case 3:
				descriptionText.text = "เพิ่มพลังป้องกัน";
				descriptionText.gameObject.transform.position = statDescription[3].position;
				
				break;
			case 4:
				descriptionText.text = "เพิ่มพลังโจมตีเวทย์มนต์";
				descriptionText.gameObject.transform.position = statDescription[4].position;
				
				break;
			
			}
		}
		else
		{
			switch(_index)
			{
			case 0:
				descriptionText.text = "Increase hit point";
				descriptionText.gameObject.transform.position = statDescription[0].position;
				
				break;
			case 1:
				descriptionText.text = "Increasse magic point";
				descriptionText.gameObject.transform.position = statDescription[1].position;
				
				break;
			case 2:
				descriptionText.text = "Increase attack power";
				descriptionText.gameObject.transform.position = statDescription[2].position;
				
				break;
			case 3:
				descriptionText.text = "Increase defense";
				descriptionText.gameObject.transform.position = statDescription[3].position;
				
				break;
			case 4:
				descriptionText.text = "Increase magic attack power";
				descriptionText.gameObject.transform.position = statDescription[4].position;
				
				break;
			
			}
		}
		descriptionText.gameObject.SetActive(true);
	}
}
