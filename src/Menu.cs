/*
 * Runs an NGUI character menu window that shows the player's stats, gold, level, rank, equipment
 * and equipped magic, and lets the player spend status points. OpenMenu fades the window in, turns
 * the game controller off once, and refreshes every panel. It reads the Player-tagged object's
 * CharacterBehavior and PlayerAvatar and the DataMaterial, DataMagic and RankingBoard singletons.
 * The stat buttons edit a draft copy kept in defaultStat, and ApplyStatus writes that draft back
 * to the character. CloseMenu then has the character recompute its attributes and HUD before
 * fading out. The description buttons fill and move one shared label, picking strings by
 * VariableStatic.languageSet, and ResetHelpText hides it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake so other scripts can reach the menu through Menu.Instance from their own Start.
	/// If a scene held a second Menu, whichever Awake ran last would own this reference.
	/// </summary>
	public static Menu Instance;

    /// <summary>
    /// Played forward by OpenMenu and in reverse by CloseMenu and ForceCloseMenu to show and hide
    /// the window.
    /// </summary>
    public TweenAlpha windowTween;

	[Space (10)]
	[Header("Status")]
	public GameObject applyButton;
	public GameObject backButton;
	/// <summary>
	/// The working draft of the stats that the upgrade and decrease buttons change. Its point field
	/// counts the points still unspent in the draft, which can be fewer than
	/// charBehavior.statusPoint until Apply is pressed.
	/// </summary>
	public Status defaultStat;


	public UILabel hpText;
	public UILabel mpText;
	public UILabel atText;
	public UILabel dfText;
	public UILabel mgText;
	public UILabel pointRemain;
	/// <summary>
	/// colUpgrade marks a stat label whose draft value is above the committed value. colDefault is
	/// used for every other label.
	/// </summary>
	public Color colUpgrade;
	public Color colDefault;

	[Space (10)]
	[Header("Equipment")]
	public UILabel nameText;
	public UILabel levelText;
	public UILabel rankText;
	public UILabel currentGold;
	public UI2DSprite playerAvatar;
	public UISprite weaponIcon;
	public UISprite armorIcon;
	public UILabel descriptionText;
	/// <summary>
	/// Read at fixed positions. Entries 0 to 14 label the weapon lines in DetailWeapon and entries
	/// 15 to 34 label the armor lines in DetailArmor, so the list needs at least 35 entries.
	/// </summary>
	public List<EquipDescription> equipDescription;
	/// <summary>
	/// Anchor transforms at indices 0 to 4 that DetailStatus moves the description label to, in the
	/// order hp, mp, at, df, mg used by the Select methods.
	/// </summary>
	public List<Transform> statDescription;
	[Header("Tutorial")]
	[Space (10)]
	public GameObject arrowGuide;

	[Space (10)]
	[Header("Magic")]
	public UISprite passive01;
	public UISprite passive02;
	public UISprite passive03;
	public UISprite active01;
	public UISprite active02;
	public UISprite active03;
	public UISprite special;
	public UI2DSprite magicCircle;
	/// <summary>
	/// Read by UpdateMagicCircleColor. Entry 0 is for no special magic and entries 1 to 7 are for
	/// Fire, Water, Earth, Wind, Holy, Dark and Power, so the list needs eight entries.
	/// </summary>
	public List<Color> magicCircleColor;

	[System.Serializable]
	public class Status
	{
		public int hp;
		public int mp;
		public int at;
		public int df;
		public int mg;
		public int point;
	}

	[System.Serializable]
	public class EquipDescription
	{
		public string en;
		public string th;
	}

	/// <summary>
	/// Public, but Start overwrites it with the component found on the Player-tagged object.
	/// </summary>
	public CharacterBehavior charBehavior; 
	private PlayerAvatar _pAvatar;

	void Awake()
	{
		Instance = this;
	}

	void Start () 
	{
		// Both lookups search for the Player tag. Every method that reads charBehavior or _pAvatar
		// needs Start to have run first. A scene with no Player-tagged object would throw a
		// NullReferenceException here.
		charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
		_pAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
	}

	/// <summary>
	/// Records that OpenMenu turned the controller off. Repeated OpenMenu calls then turn it off
	/// only once, and CloseMenu turns it back on only if this menu turned it off.
	/// </summary>
	private bool manualOpen = false;

    public void OpenMenu()
    {
		if (manualOpen == false)
		{
			ControlGUI.Instance.ManageController(false);
			manualOpen = true;
		}
        // GetDefaultStat resets the draft to the committed stats, so any points spent but never
        // applied before the last close are thrown away here.
        UpdateIcon();
		SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
        windowTween.PlayForward();
		UpdateGold();
		GetDefaultStat();
		UpdateIconMagic();
		UpdateText();
		// The bracketed hex codes are NGUI colour tags, and [-] ends the most recent one, so the
		// word Rank and the rank value are tinted separately.
		rankText.text = "[E1BE6AFF]Rank[-] [b7b0a0]"+RankingBoard.Instance.SummaryRank()+"[-]";
		// The avatar sprite is fetched from the character on every open, so the menu follows any
		// change made since the last open.
		playerAvatar.sprite2D = charBehavior.GetAvatar();
		
    }

    public void CloseMenu()
    {
		if (manualOpen == true)
		{
			ControlGUI.Instance.ManageController(true);
			manualOpen = false;
		}
		// These run even if Apply was never pressed. Unapplied draft changes stay only in
		// defaultStat and are overwritten on the next OpenMenu.
		charBehavior.UpdateAttribute();
		charBehavior.UpdateHUD();
		SoundManagerA.Instance.PlayingSoundTimeScale("Cancel");
        windowTween.PlayReverse();
    }

	/// <summary>
	/// Hides the window with no sound, no controller change and no character refresh. Because it
	/// clears manualOpen, a later CloseMenu skips ManageController(true), and the next OpenMenu
	/// calls ManageController(false) again.
	/// </summary>
	public void ForceCloseMenu()
	{
		manualOpen = false;
		windowTween.PlayReverse();
	}

	public void UpdateGold()
	{
		// ConvertNameToIndex finds the material entry named "Gold", and its ItemAmount is shown as
		// plain digits.
		currentGold.text = DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount.ToString();
	}

	public void UpdateText()
	{
		nameText.text = charBehavior.playerName;
		// Uses the same NGUI colour tags as the rank line in OpenMenu.
		levelText.text = "[E1BE6AFF]Level[-] [b7b0a0]"+charBehavior.level.ToString()+"[-]";
	}

	/// <summary>
	/// This copies the committed stats into defaultStat as a working draft, and the upgrade and
	/// decrease buttons edit only this draft. The draft is reset on every OpenMenu, so changes that
	/// were never applied are dropped when the menu is reopened, with their colours and the apply
	/// button.
	/// </summary>
	private void GetDefaultStat()
	{
		defaultStat.hp = charBehavior.mainStat.hp;
		defaultStat.mp = charBehavior.mainStat.mp;
		defaultStat.at = charBehavior.mainStat.at;
		defaultStat.df = charBehavior.mainStat.df;
		defaultStat.mg = charBehavior.mainStat.mg;
		defaultStat.point = charBehavior.statusPoint;
		UpdateStatToText();
		// The draft now equals the committed stats, so each of the five labels goes back to
		// colDefault.
		foreach (string _stat in new[] { "HP", "MP", "AT", "DF", "MG" }) UpdateColorText(_stat);
		applyButton.SetActive (false);
	}

	/// <summary>
	/// Rewrites all six labels from the draft after every change, even when only one stat moved.
	/// </summary>
	private void UpdateStatToText()
	{
		hpText.text = defaultStat.hp.ToString();
		mpText.text = defaultStat.mp.ToString();
		atText.text = defaultStat.at.ToString();
		dfText.text = defaultStat.df.ToString();
		mgText.text = defaultStat.mg.ToString();
		pointRemain.text = defaultStat.point.ToString();
	}

	/// <summary>
	/// A label gets colUpgrade only while its draft value is strictly above the committed one, and
	/// colDefault when the two are equal. Any name other than the five handled strings changes
	/// nothing.
	/// </summary>
	private void UpdateColorText(string _stat)
	{
		if (_stat == "HP")
		{
			if (defaultStat.hp > charBehavior.mainStat.hp)
			{
				hpText.color = colUpgrade;
			}
			else
			{
				hpText.color = colDefault;
			}
		}
		else if (_stat == "MP")
		{
			if (defaultStat.mp > charBehavior.mainStat.mp)
			{
				mpText.color = colUpgrade;
			}
			else
			{
				mpText.color = colDefault;
			}
		}
		else if (_stat == "AT")
		{
			if (defaultStat.at > charBehavior.mainStat.at)
			{
				atText.color = colUpgrade;
			}
			else
			{
				atText.color = colDefault;
			}
		}
		else if (_stat == "DF")
		{
			if (defaultStat.df > charBehavior.mainStat.df)
			{
				dfText.color = colUpgrade;
			}
			else
			{
				dfText.color = colDefault;
			}
		}
		else if (_stat == "MG")
		{
			if (defaultStat.mg > charBehavior.mainStat.mg)
			{
				mgText.color = colUpgrade;
			}
			else
			{
				mgText.color = colDefault;
			}
		}
	}

	/// <summary>
	/// Each point adds 5 hp to the draft. For example, with committed hp 100 and 2 points, two
	/// presses give draft hp 110 and 0 points, show the apply button and turn hpText to colUpgrade.
	/// A third press does nothing because no points remain.
	/// </summary>
	public void UpgradeHP()
	{
		if (defaultStat.point > 0)
		{
			defaultStat.hp += 5;
			defaultStat.point--;
			// Activates the button on the first point spent; later presses find it already active.
			if (applyButton.activeSelf == false)
			{
				applyButton.SetActive (true);
			}
			UpdateStatToText ();
			UpdateColorText("HP");
		}
	}

	public void DecreaseHP()
	{
		// This only undoes draft steps. The guard stops at the committed value, and since each
		// upgrade adds exactly 5, the draft stays at the committed value plus a multiple of 5. In
		// the example above, two presses take 110 back to 100 and the points back to 2.
		if (defaultStat.hp > charBehavior.mainStat.hp)
		{
			defaultStat.hp -= 5;
			defaultStat.point++;
			// Each upgrade costs one point and each decrease returns one. The points reach
			// statusPoint again only when no stat has a pending increase, and only then is the
			// apply button hidden.
			if (defaultStat.point == charBehavior.statusPoint)
			{
				applyButton.SetActive (false);
			}
			UpdateStatToText ();
			UpdateColorText("HP");
		}
	}

	/// <summary>
	/// Each point adds 3 mp to the draft, so committed mp 50 with one point spent shows 53.
	/// </summary>
	public void UpgradeMP()
	{
		if (defaultStat.point > 0)
		{
			defaultStat.mp += 3;
			defaultStat.point--;
			if (applyButton.activeSelf == false)
			{
				applyButton.SetActive (true);
			}
			UpdateStatToText ();
			UpdateColorText("MP");
		}
	}

	public void DecreaseMP()
	{
		// Can only return mp to its committed value, refunding one point per 3 removed.
		if (defaultStat.mp > charBehavior.mainStat.mp)
		{
			defaultStat.mp -= 3;
			defaultStat.point++;
			if (defaultStat.point == charBehavior.statusPoint)
			{
				applyButton.SetActive (false);
			}
			UpdateStatToText ();
			UpdateColorText("MP");
		}
	}

	/// <summary>
	/// Each point adds 1 at to the draft.
	/// </summary>
	public void UpgradeAT()
	{
		if (defaultStat.point > 0)
		{
			defaultStat.at += 1;
			defaultStat.point--;
			if (applyButton.activeSelf == false)
			{
				applyButton.SetActive (true);
			}
			UpdateStatToText ();
			UpdateColorText("AT");
		}
	}

	public void DecreaseAT()
	{
		// Stops at the committed at value, refunding one point per step.
		if (defaultStat.at > charBehavior.mainStat.at)
		{
			defaultStat.at -= 1;
			defaultStat.point++;
			if (defaultStat.point == charBehavior.statusPoint)
			{
				applyButton.SetActive (false);
			}
			UpdateStatToText ();
			UpdateColorText("AT");
		}
	}

	/// <summary>
	/// Each point adds 1 df to the draft.
	/// </summary>
	public void UpgradeDF()
	{
		if (defaultStat.point > 0)
		{
			defaultStat.df += 1;
			defaultStat.point--;
			if (applyButton.activeSelf == false)
			{
				applyButton.SetActive (true);
			}
			UpdateStatToText ();
			UpdateColorText("DF");
		}
	}

	public void DecreaseDF()
	{
		// Stops at the committed df value, refunding one point per step.
		if (defaultStat.df > charBehavior.mainStat.df)
		{
			defaultStat.df -= 1;
			defaultStat.point++;
			if (defaultStat.point == charBehavior.statusPoint)
			{
				applyButton.SetActive (false);
			}
			UpdateStatToText ();
			UpdateColorText("DF");
		}
	}

	/// <summary>
	/// Each point adds 1 mg to the draft.
	/// </summary>
	public void UpgradeMG()
	{
		if (defaultStat.point > 0)
		{
			defaultStat.mg += 1;
			defaultStat.point--;
			if (applyButton.activeSelf == false)
			{
				applyButton.SetActive (true);
			}
			UpdateStatToText ();
			UpdateColorText("MG");
		}
	}

	public void DecreaseMG()
	{
		// Stops at the committed mg value, refunding one point per step.
		if (defaultStat.mg > charBehavior.mainStat.mg)
		{
			defaultStat.mg -= 1;
			defaultStat.point++;
			if (defaultStat.point == charBehavior.statusPoint)
			{
				applyButton.SetActive (false);
			}
			UpdateStatToText ();
			UpdateColorText("MG");
		}
	}

	/// <summary>
	/// Commits the whole draft to charBehavior, including the remaining point count. The draft and
	/// committed values are then equal, so the colour updates below set every label back to
	/// colDefault. Recomputing attributes and the HUD is left to CloseMenu.
	/// </summary>
	public void ApplyStatus()
	{
		SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
		charBehavior.mainStat.hp = defaultStat.hp;
		charBehavior.mainStat.mp = defaultStat.mp;
		charBehavior.mainStat.at = defaultStat.at;
		charBehavior.mainStat.df = defaultStat.df;
		charBehavior.mainStat.mg = defaultStat.mg;
		charBehavior.statusPoint = defaultStat.point;
		UpdateColorText("HP");
		UpdateColorText("MP");
		UpdateColorText("AT");
		UpdateColorText("DF");
		UpdateColorText("MG");
		applyButton.SetActive (false);
	}

	/// <summary>
	/// Clears and hides the shared label that DetailStatus, DetailWeapon and DetailArmor fill.
	/// </summary>
	public void ResetHelpText()
	{
		descriptionText.text = string.Empty;
		descriptionText.gameObject.SetActive(false);
	}

	/// <summary>
	/// The indices 0 to 4 passed by the Select methods match both the statDescription anchors and
	/// the switch cases in DetailStatus.
	/// </summary>
	public void SelectHP()
	{
		DetailStatus(0);
	}

	public void SelectMP()
	{
		DetailStatus(1);
	}

	public void SelectAT()
	{
		DetailStatus(2);
	}

	public void SelectDF()
	{
		DetailStatus(3);
	}

	public void SelectMG()
	{
		DetailStatus(4);
	}

	/// <summary>
	/// Puts a one-line description of the chosen stat in the shared label and moves the label onto
	/// that stat's anchor. The text is cleared first, so an index outside 0 to 4 leaves an empty
	/// label that is still shown.
	/// </summary>
	public void DetailStatus(int _index)
	{
		descriptionText.text = string.Empty;
		// A languageSet of 0 picks the first set of strings, and any other value picks the English
		// set.
		if (VariableStatic.languageSet == 0)
		{
			switch (_index) {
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
			switch (_index) {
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
			default:
				break;
			}
		}
			
		descriptionText.gameObject.SetActive(true);
	}

	/// <summary>
	/// Builds the weapon text by adding one line for each weapon bonus above zero, with each line
	/// starting with a newline. The at bonus is printed as a whole number. The fractional element
	/// values are scaled by 100 and truncated, so 0.25 shows as +25% and 0.129 as +12%. The label
	/// is moved onto the weapon icon first.
	/// </summary>
	public void DetailWeapon()
	{
		SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
		descriptionText.text = string.Empty;
		descriptionText.gameObject.transform.position = weaponIcon.transform.position;
		if (VariableStatic.languageSet == 0)
		{
			// Entry 0 labels the at bonus, entries 1 to 7 the Enchance values and entries 8 to 14
			// the CastDec values, each in fire, water, wind, earth, power, holy, dark order.
			if (charBehavior.equipStat.at > 0)
				descriptionText.text += "\n" + equipDescription[0].th + " +" + charBehavior.equipStat.at.ToString();
			if (charBehavior.equipStat.elementEnchance.fireEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[1].th + " +" + (int)(charBehavior.equipStat.elementEnchance.fireEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.waterEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[2].th + " +" + (int)(charBehavior.equipStat.elementEnchance.waterEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.windEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[3].th + " +" + (int)(charBehavior.equipStat.elementEnchance.windEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.earthEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[4].th + " +" + (int)(charBehavior.equipStat.elementEnchance.earthEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.powerEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[5].th + " +" + (int)(charBehavior.equipStat.elementEnchance.powerEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.holyEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[6].th + " +" + (int)(charBehavior.equipStat.elementEnchance.holyEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.darkEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[7].th + " +" + (int)(charBehavior.equipStat.elementEnchance.darkEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.fireCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[8].th + " +" + (int)(charBehavior.equipStat.elementEnchance.fireCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.waterCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[9].th + " +" + (int)(charBehavior.equipStat.elementEnchance.waterCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.windCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[10].th + " +" + (int)(charBehavior.equipStat.elementEnchance.windCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.earthCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[11].th + " +" + (int)(charBehavior.equipStat.elementEnchance.earthCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.powerCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[12].th + " +" + (int)(charBehavior.equipStat.elementEnchance.powerCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.holyCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[13].th + " +" + (int)(charBehavior.equipStat.elementEnchance.holyCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.darkCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[14].th + " +" + (int)(charBehavior.equipStat.elementEnchance.darkCastDec*100)+"%";
		}
		else
		{
			if (charBehavior.equipStat.at > 0)
				descriptionText.text += "\n" + equipDescription[0].en + " +" + charBehavior.equipStat.at.ToString();
			if (charBehavior.equipStat.elementEnchance.fireEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[1].en + " +" + (int)(charBehavior.equipStat.elementEnchance.fireEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.waterEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[2].en + " +" + (int)(charBehavior.equipStat.elementEnchance.waterEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.windEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[3].en + " +" + (int)(charBehavior.equipStat.elementEnchance.windEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.earthEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[4].en + " +" + (int)(charBehavior.equipStat.elementEnchance.earthEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.powerEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[5].en + " +" + (int)(charBehavior.equipStat.elementEnchance.powerEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.holyEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[6].en + " +" + (int)(charBehavior.equipStat.elementEnchance.holyEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.darkEnchance > 0f)
				descriptionText.text += "\n" + equipDescription[7].en + " +" + (int)(charBehavior.equipStat.elementEnchance.darkEnchance*100)+"%";
			if (charBehavior.equipStat.elementEnchance.fireCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[8].en + " +" + (int)(charBehavior.equipStat.elementEnchance.fireCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.waterCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[9].en + " +" + (int)(charBehavior.equipStat.elementEnchance.waterCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.windCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[10].en + " +" + (int)(charBehavior.equipStat.elementEnchance.windCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.earthCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[11].en + " +" + (int)(charBehavior.equipStat.elementEnchance.earthCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.powerCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[12].en + " +" + (int)(charBehavior.equipStat.elementEnchance.powerCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.holyCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[13].en + " +" + (int)(charBehavior.equipStat.elementEnchance.holyCastDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.darkCastDec > 0f)
				descriptionText.text += "\n" + equipDescription[14].en + " +" + (int)(charBehavior.equipStat.elementEnchance.darkCastDec*100)+"%";
		}
		
		// If no bonus line was added, the text is still empty and becomes "No effect". Otherwise a
		// newline is added at the end, so the bonuses sit between a leading and a trailing
		// newline.
		if (descriptionText.text == string.Empty)
			descriptionText.text = "No effect";
		else
			descriptionText.text+="\n";
		
		descriptionText.gameObject.SetActive(true);
	}

	/// <summary>
	/// Uses the same scheme as DetailWeapon but places the label on the armor icon and uses entries
	/// 15 to 34. The hp, mp and df bonuses are whole numbers, and the Cooldown and MpDec values are
	/// scaled by 100 and truncated. The three resist values are printed without scaling.
	/// </summary>
	public void DetailArmor()
	{
		SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
		descriptionText.text = string.Empty;
		descriptionText.gameObject.transform.position = armorIcon.transform.position;
		if (VariableStatic.languageSet == 0)
		{
			// Entries 15 to 17 label hp, mp and df. Entries 18 to 24 label Cooldown and 25 to 31
			// label MpDec, each in fire, water, wind, earth, power, holy, dark order. Entries 32
			// to 34 label the resists.
			if (charBehavior.equipStat.hp > 0)
				descriptionText.text += "\n" + equipDescription[15].th + " +" + charBehavior.equipStat.hp.ToString();
			if (charBehavior.equipStat.mp > 0)
				descriptionText.text += "\n" + equipDescription[16].th + " +" + charBehavior.equipStat.mp.ToString();
			if (charBehavior.equipStat.df > 0)
				descriptionText.text += "\n" + equipDescription[17].th + " +" + charBehavior.equipStat.df.ToString();
			if (charBehavior.equipStat.elementEnchance.fireCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[18].th + " +" + (int)(charBehavior.equipStat.elementEnchance.fireCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.waterCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[19].th + " +" + (int)(charBehavior.equipStat.elementEnchance.waterCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.windCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[20].th + " +" + (int)(charBehavior.equipStat.elementEnchance.windCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.earthCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[21].th + " +" + (int)(charBehavior.equipStat.elementEnchance.earthCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.powerCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[22].th + " +" + (int)(charBehavior.equipStat.elementEnchance.powerCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.holyCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[23].th + " +" + (int)(charBehavior.equipStat.elementEnchance.holyCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.darkCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[24].th + " +" + (int)(charBehavior.equipStat.elementEnchance.darkCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.fireMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[25].th + " +" + (int)(charBehavior.equipStat.elementEnchance.fireMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.waterMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[26].th + " +" + (int)(charBehavior.equipStat.elementEnchance.waterMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.windMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[27].th + " +" + (int)(charBehavior.equipStat.elementEnchance.windMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.earthMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[28].th + " +" + (int)(charBehavior.equipStat.elementEnchance.earthMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.powerMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[29].th + " +" + (int)(charBehavior.equipStat.elementEnchance.powerMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.holyMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[30].th + " +" + (int)(charBehavior.equipStat.elementEnchance.holyMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.darkMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[31].th + " +" + (int)(charBehavior.equipStat.elementEnchance.darkMpDec*100)+"%";
			// The resist values are printed as stored, truncated to int, so a burnResist of 15
			// shows as +15% and 15.8 as +15%.
			if(charBehavior.equipStat.elementEnchance.burnResist > 0f)
				descriptionText.text += "\n" + equipDescription[32].th + " +" + (int)(charBehavior.equipStat.elementEnchance.burnResist)+"%";
			if(charBehavior.equipStat.elementEnchance.freezeResist > 0f)
				descriptionText.text += "\n" + equipDescription[33].th + " +" + (int)(charBehavior.equipStat.elementEnchance.freezeResist)+"%";
			if(charBehavior.equipStat.elementEnchance.stunResist > 0f)
				descriptionText.text += "\n" + equipDescription[34].th + " +" + (int)(charBehavior.equipStat.elementEnchance.stunResist)+"%";
		}
		else
		{
			if (charBehavior.equipStat.hp > 0)
				descriptionText.text += "\n" + equipDescription[15].en + " +" + charBehavior.equipStat.hp.ToString();
			if (charBehavior.equipStat.mp > 0)
				descriptionText.text += "\n" + equipDescription[16].en + " +" + charBehavior.equipStat.mp.ToString();
			if (charBehavior.equipStat.df > 0)
				descriptionText.text += "\n" + equipDescription[17].en + " +" + charBehavior.equipStat.df.ToString();
			if (charBehavior.equipStat.elementEnchance.fireCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[18].en + " +" + (int)(charBehavior.equipStat.elementEnchance.fireCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.waterCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[19].en + " +" + (int)(charBehavior.equipStat.elementEnchance.waterCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.windCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[20].en + " +" + (int)(charBehavior.equipStat.elementEnchance.windCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.earthCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[21].en + " +" + (int)(charBehavior.equipStat.elementEnchance.earthCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.powerCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[22].en + " +" + (int)(charBehavior.equipStat.elementEnchance.powerCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.holyCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[23].en + " +" + (int)(charBehavior.equipStat.elementEnchance.holyCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.darkCooldown > 0f)
				descriptionText.text += "\n" + equipDescription[24].en + " +" + (int)(charBehavior.equipStat.elementEnchance.darkCooldown*100)+"%";
			if (charBehavior.equipStat.elementEnchance.fireMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[25].en + " +" + (int)(charBehavior.equipStat.elementEnchance.fireMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.waterMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[26].en + " +" + (int)(charBehavior.equipStat.elementEnchance.waterMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.windMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[27].en + " +" + (int)(charBehavior.equipStat.elementEnchance.windMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.earthMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[28].en + " +" + (int)(charBehavior.equipStat.elementEnchance.earthMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.powerMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[29].en + " +" + (int)(charBehavior.equipStat.elementEnchance.powerMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.holyMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[30].en + " +" + (int)(charBehavior.equipStat.elementEnchance.holyMpDec*100)+"%";
			if (charBehavior.equipStat.elementEnchance.darkMpDec > 0f)
				descriptionText.text += "\n" + equipDescription[31].en + " +" + (int)(charBehavior.equipStat.elementEnchance.darkMpDec*100)+"%";
			if(charBehavior.equipStat.elementEnchance.burnResist > 0f)
				descriptionText.text += "\n" + equipDescription[32].en + " +" + (int)(charBehavior.equipStat.elementEnchance.burnResist)+"%";
			if(charBehavior.equipStat.elementEnchance.freezeResist > 0f)
				descriptionText.text += "\n" + equipDescription[33].en + " +" + (int)(charBehavior.equipStat.elementEnchance.freezeResist)+"%";
			if(charBehavior.equipStat.elementEnchance.stunResist > 0f)
				descriptionText.text += "\n" + equipDescription[34].en + " +" + (int)(charBehavior.equipStat.elementEnchance.stunResist)+"%";
		}
		
		// "No effect" when nothing was added, otherwise a trailing newline, as in DetailWeapon.
		if (descriptionText.text == string.Empty)
			descriptionText.text = "No effect";
		else
			descriptionText.text+="\n";
		
		descriptionText.gameObject.SetActive(true);
	}

	/// <summary>
	/// Fills seven slots: passive slots 1 to 3, active slots 1 to 3, and active slot 4 as the
	/// special slot. FindSelectID gives the magic ID chosen for a slot, with 0 meaning an empty
	/// slot. ConvertIDToIndex turns that ID into an index in passiveMagic or activeMagic, and the
	/// same lookup is repeated for each field set.
	/// </summary>
	public void UpdateIconMagic()
	{
		
		if (DataMagic.Instance.FindSelectID(1,"Passive") != 0)
		{
			// The sprite and the label both take the magic's name, so the atlas needs a sprite
			// named after each magic.
			passive01.spriteName = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(1,"Passive"),"Passive")].magicName;
			passive01.GetComponentInChildren<UILabel>().text = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(1,"Passive"),"Passive")].magicName;
			// The slot's SetReplaceMagic holds the ID and type of the magic it shows.
			passive01.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(1,"Passive"),"Passive")].magicID;
			passive01.GetComponent<SetReplaceMagic>().magicType = "Passive";
		}
		else if (DataMagic.Instance.FindSelectID(1,"Passive") == 0)
		{
			// An empty slot shows the placeholder sprite and a grey "-None-" label, and its
			// SetReplaceMagic is cleared to ID 0 and an empty type.
			passive01.spriteName = "Slot-Passive";
			passive01.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
			passive01.GetComponent<SetReplaceMagic>().magicID = 0;
			passive01.GetComponent<SetReplaceMagic>().magicType = string.Empty;
		}

		if (DataMagic.Instance.FindSelectID(2,"Passive") != 0)
		{
			passive02.spriteName = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(2,"Passive"),"Passive")].magicName;
			passive02.GetComponentInChildren<UILabel>().text = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(2,"Passive"),"Passive")].magicName;
			passive02.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(2,"Passive"),"Passive")].magicID;
			passive02.GetComponent<SetReplaceMagic>().magicType = "Passive";
		}
		else if (DataMagic.Instance.FindSelectID(2,"Passive") == 0)
		{
			passive02.spriteName = "Slot-Passive";
			passive02.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
			passive02.GetComponent<SetReplaceMagic>().magicID = 0;
			passive02.GetComponent<SetReplaceMagic>().magicType = string.Empty;
		}

		if (DataMagic.Instance.FindSelectID(3,"Passive") != 0)
		{
			passive03.spriteName = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(3,"Passive"),"Passive")].magicName;
			passive03.GetComponentInChildren<UILabel>().text = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(3,"Passive"),"Passive")].magicName;
			passive03.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(3,"Passive"),"Passive")].magicID;
			passive03.GetComponent<SetReplaceMagic>().magicType = "Passive";
		}
		else if (DataMagic.Instance.FindSelectID(3,"Passive") == 0)
		{
			passive03.spriteName = "Slot-Passive";
			passive03.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
			passive03.GetComponent<SetReplaceMagic>().magicID = 0;
			passive03.GetComponent<SetReplaceMagic>().magicType = string.Empty;
		}

		if (DataMagic.Instance.FindSelectID(1,"Active") != 0)
		{
			active01.spriteName = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(1,"Active"),"Active")].magicName;
			active01.GetComponentInChildren<UILabel>().text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(1,"Active"),"Active")].magicName;
			active01.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(1,"Active"),"Active")].magicID;
			active01.GetComponent<SetReplaceMagic>().magicType = "Active";
		}
		else if (DataMagic.Instance.FindSelectID(1,"Active") == 0)
		{
			active01.spriteName = "Slot-Active";
			active01.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
			active01.GetComponent<SetReplaceMagic>().magicID = 0;
			active01.GetComponent<SetReplaceMagic>().magicType = string.Empty;
		}

		if (DataMagic.Instance.FindSelectID(2,"Active") != 0)
		{
			active02.spriteName = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(2,"Active"),"Active")].magicName;
			active02.GetComponentInChildren<UILabel>().text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(2,"Active"),"Active")].magicName;
			active02.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(2,"Active"),"Active")].magicID;
			active02.GetComponent<SetReplaceMagic>().magicType = "Active";
		}
		else if (DataMagic.Instance.FindSelectID(2,"Active") == 0)
		{
			active02.spriteName = "Slot-Active";
			active02.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
			active02.GetComponent<SetReplaceMagic>().magicID = 0;
			active02.GetComponent<SetReplaceMagic>().magicType = string.Empty;
		}

		if (DataMagic.Instance.FindSelectID(3,"Active") != 0)
		{
			active03.spriteName = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(3,"Active"),"Active")].magicName;
			active03.GetComponentInChildren<UILabel>().text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(3,"Active"),"Active")].magicName;
			active03.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(3,"Active"),"Active")].magicID;
			active03.GetComponent<SetReplaceMagic>().magicType = "Active";
		}
		else if (DataMagic.Instance.FindSelectID(3,"Active") == 0)
		{
			active03.spriteName = "Slot-Active";
			active03.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
			active03.GetComponent<SetReplaceMagic>().magicID = 0;
			active03.GetComponent<SetReplaceMagic>().magicType = string.Empty;
		}
		
		// The special slot reads from activeMagic but tags its SetReplaceMagic with "Special". It
		// also tints the magic circle by the name of the magic's element.
		if (DataMagic.Instance.FindSelectID(4, "Active") != 0)
		{
			special.spriteName = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(4,"Active"),"Active")].magicName;
			special.GetComponentInChildren<UILabel>().text = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(4,"Active"),"Active")].magicName;
			special.GetComponent<SetReplaceMagic>().magicID = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(4,"Active"),"Active")].magicID;
			special.GetComponent<SetReplaceMagic>().magicType = "Special";
			UpdateMagicCircleColor(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(4,"Active"),"Active")].element.ToString());
		}
		else if (DataMagic.Instance.FindSelectID(4, "Active") == 0)
		{
			special.spriteName = "Slot-Special";
			special.GetComponentInChildren<UILabel>().text = "[A6A6A6FF]-None-[-]";
			special.GetComponent<SetReplaceMagic>().magicID = 0;
			special.GetComponent<SetReplaceMagic>().magicType = string.Empty;
			// "None" selects entry 0 and stops the circle's alpha tween.
			UpdateMagicCircleColor("None");
		}
	}

	/// <summary>
	/// Calls CheckBurstMagic on every refresh, including when the special slot is empty, and then
	/// recolours the circle. Any element name other than those listed leaves the circle's colour
	/// and tween as they were.
	/// </summary>
	private void UpdateMagicCircleColor(string _type)
	{
		ControlDrawMagic.Instance.CheckBurstMagic();
		
		if (_type == "None")
		{
			magicCircle.color = magicCircleColor[0];
			// The alpha tween runs only while a special magic is equipped, as each element branch
			// below turns it back on.
			magicCircle.GetComponent<TweenAlpha>().enabled = false;
		}
		else if (_type == "Fire")
		{
			magicCircle.color = magicCircleColor[1];
			magicCircle.GetComponent<TweenAlpha>().enabled = true;
		}
		else if (_type == "Water")
		{
			magicCircle.color = magicCircleColor[2];
			magicCircle.GetComponent<TweenAlpha>().enabled = true;
		}
		else if (_type == "Earth")
		{
			magicCircle.color = magicCircleColor[3];
			magicCircle.GetComponent<TweenAlpha>().enabled = true;
		}
		else if (_type == "Wind")
		{
			magicCircle.color = magicCircleColor[4];
			magicCircle.GetComponent<TweenAlpha>().enabled = true;
		}
		else if (_type == "Holy")
		{
			magicCircle.color = magicCircleColor[5];
			magicCircle.GetComponent<TweenAlpha>().enabled = true;
		}
		else if (_type == "Dark")
		{
			magicCircle.color = magicCircleColor[6];
			magicCircle.GetComponent<TweenAlpha>().enabled = true;
		}
		else if (_type == "Power")
		{
			magicCircle.color = magicCircleColor[7];
			magicCircle.GetComponent<TweenAlpha>().enabled = true;
		}
	}

    /// <summary>
    /// The weapon and armor icons take their sprite names from the codes PlayerAvatar returns.
    /// OpenMenu calls this first, so the icons follow any equipment change made while the menu was
    /// closed.
    /// </summary>
    public void UpdateIcon()
    {
        weaponIcon.spriteName = _pAvatar.GetCodeWeapon();
        armorIcon.spriteName = _pAvatar.GetCodeArmor();
    }
}
