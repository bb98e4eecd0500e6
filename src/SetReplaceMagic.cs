/*
 * Each instance is one magic slot icon in the player or NPC magic menu, holding a magic ID and a
 * type string of "Passive", "Active" or "Ultimate". UpdateIcon picks the sprite from DataMagic.
 * The Select methods move the shared selection marker of ManageMagicList or ManageMagicListNPC
 * onto this slot and write the description. The Choose methods pass this slot's magicID to the
 * list manager together with a fixed slot number. An ID of 0 is an empty slot: its icon is hidden
 * and selecting it does nothing. An ID of -99 is the unequip entry, which has its own sprite and a
 * fixed description.
 */
using UnityEngine;

public class SetReplaceMagic : MonoBehaviour {
	/// <summary>
	/// 0 means empty and -99 means unequip; any other value is turned into a list index through
	/// DataMagic.ConvertIDToIndex.
	/// </summary>
	public int magicID;
	public string magicType;

	/// <summary>
	/// The sprite name is set to the magic's magicName, so the atlas needs a sprite under each
	/// magic name. A type string other than the three known ones enables the sprite but leaves its
	/// name unchanged.
	/// </summary>
	public void UpdateIcon(){
		if (magicID != 0) {
			GetComponent<UISprite>().enabled = true;
			if(magicID == -99){
				if (magicType == "Passive") {
					GetComponent<UISprite> ().spriteName = "Passive-unequip";
				} else if (magicType == "Active") {
					GetComponent<UISprite> ().spriteName = "Active-unequip";
				} else if (magicType == "Ultimate") {
					// Ultimate uses the "Special" sprite prefix, in line with the specialColor
					// that SettingRingColor uses for Ultimate.
					GetComponent<UISprite> ().spriteName = "Special-unequip";
				}
			} else {
				if (magicType == "Passive") {
					GetComponent<UISprite> ().spriteName = DataMagic.Instance.passiveMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Passive")].magicName;
				} else if (magicType == "Active") {
					GetComponent<UISprite> ().spriteName = DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].magicName;
				} else if (magicType == "Ultimate") {
					GetComponent<UISprite> ().spriteName = DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].magicName;
				}
			}
		} else if (magicID == 0) {
			GetComponent<UISprite>().enabled = false;
				}
	}

	/// <summary>
	/// Plays the touch sound, records this ID as selectID, then reparents the shared marker so it
	/// follows this slot.
	/// </summary>
	public void SelectMagic(){
		if (magicID == 0)
						return;
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");
		ManageMagicList.Instance.selectID = magicID;

		ManageMagicList.Instance.selectMagic.GetComponent<UISprite> ().enabled = true;

		ManageMagicList.Instance.selectMagic.transform.parent = this.transform;
		// The offset is relative to the new parent, so the marker sits on whichever slot was
		// selected last.
		ManageMagicList.Instance.selectMagic.transform.localPosition = new Vector3 (1f, -3f, 0f);

		// Tints the marker's ring particles to match this slot's type.
		ManageMagicList.Instance.selectMagic.GetComponentInChildren<SettingRingColor> ().SetRingColorType (magicType);

		SettingDescription ();
	}

	public void SelectMagicNPC(){
		if (magicID == 0)
			return;
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");
		ManageMagicListNPC.Instance.selectID = magicID;
		
		ManageMagicListNPC.Instance.selectMagic.GetComponent<UISprite> ().enabled = true;
		
		ManageMagicListNPC.Instance.selectMagic.transform.parent = this.transform;
		ManageMagicListNPC.Instance.selectMagic.transform.localPosition = new Vector3 (1f, -3f, 0f);
		
		ManageMagicListNPC.Instance.selectMagic.GetComponentInChildren<SettingRingColor> ().SetRingColorType (magicType);

		SettingDescriptionNPC ();
	}

	/// <summary>
	/// Same as SelectMagic but without the sound, for selecting a slot from code rather than from a
	/// press.
	/// </summary>
	public void AutoSelectMagic(){
		if (magicID == 0)
						return;
		ManageMagicList.Instance.selectID = magicID;
		
		ManageMagicList.Instance.selectMagic.GetComponent<UISprite> ().enabled = true;
		
		ManageMagicList.Instance.selectMagic.transform.parent = this.transform;
		ManageMagicList.Instance.selectMagic.transform.localPosition = new Vector3 (1f, -3f, 0f);
		
		ManageMagicList.Instance.selectMagic.GetComponentInChildren<SettingRingColor> ().SetRingColorType (magicType);
		
		SettingDescription ();
				}

	/// <summary>
	/// NPC counterpart of AutoSelectMagic, also silent.
	/// </summary>
	public void AutoSelectMagicNPC(){
		if (magicID == 0)
			return;
		ManageMagicListNPC.Instance.selectID = magicID;
		
		ManageMagicListNPC.Instance.selectMagic.GetComponent<UISprite> ().enabled = true;
		
		ManageMagicListNPC.Instance.selectMagic.transform.parent = this.transform;
		ManageMagicListNPC.Instance.selectMagic.transform.localPosition = new Vector3 (1f, -3f, 0f);
		
		ManageMagicListNPC.Instance.selectMagic.GetComponentInChildren<SettingRingColor> ().SetRingColorType (magicType);
		
		SettingDescriptionNPC ();
	}

	/// <summary>
	/// Writes NGUI color-tagged text, with the name on the first line and the description on the
	/// second. languageSet 0 selects descriptionTH and any other value selects descriptionEN.
	/// </summary>
	public void SettingDescription(){
		if (magicID == -99) {
			if(VariableStatic.languageSet == 0){
				ManageMagicList.Instance.textDescription.text = "[D7CEC1FF]"+"ถอดเวทย์มนต์"+"[-]";
			}
			else{
				ManageMagicList.Instance.textDescription.text = "[D7CEC1FF]"+"Unequip magic"+"[-]";
			}
		}
		else{
		if (VariableStatic.languageSet == 0) {
			if (magicType == "Passive") {
				ManageMagicList.Instance.textDescription.text = "[E1BE6AFF]" + DataMagic.Instance.passiveMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Passive")].magicName + "[-]";
				ManageMagicList.Instance.textDescription.text += "\n"+"[D7CEC1FF]" + DataMagic.Instance.passiveMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Passive")].descriptionTH+"[-]";
			} else if (magicType == "Active" || magicType == "Ultimate") {
				// Active and Ultimate add the MP cost after the name; a magic with mpUse 12 gives
				// "...[-] (MP:12)".
				ManageMagicList.Instance.textDescription.text = "[E1BE6AFF]" + DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].magicName + "[-] (MP:" + DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].mpUse.ToString () + ")";
				ManageMagicList.Instance.textDescription.text += "\n"+"[D7CEC1FF]" +DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].descriptionTH+"[-]";
			}
				} else {
			if (magicType == "Passive") {
				ManageMagicList.Instance.textDescription.text = "[E1BE6AFF]" + DataMagic.Instance.passiveMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Passive")].magicName + "[-]";
				ManageMagicList.Instance.textDescription.text += "\n"+"[D7CEC1FF]" +DataMagic.Instance.passiveMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Passive")].descriptionEN+"[-]";
			} else if (magicType == "Active" || magicType == "Ultimate") {
				ManageMagicList.Instance.textDescription.text = "[E1BE6AFF]" + DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].magicName + "[-] (MP:" + DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].mpUse.ToString () + ")";
				ManageMagicList.Instance.textDescription.text += "\n"+"[D7CEC1FF]" +DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].descriptionEN+"[-]";
			}
				}
		}
	}

	/// <summary>
	/// Every ID other than -99 is looked up in activeMagic, and no MP cost is shown here.
	/// </summary>
	public void SettingDescriptionNPC(){
		if (magicID == -99) {
			if(VariableStatic.languageSet == 0){
				ManageMagicListNPC.Instance.textDescription.text = "[D7CEC1FF]"+"ถอดเวทย์มนต์"+"[-]";
			}
			else{
				ManageMagicListNPC.Instance.textDescription.text = "[D7CEC1FF]"+"Unequip magic"+"[-]";
			}
		}else{
			if (VariableStatic.languageSet == 0) {
				ManageMagicListNPC.Instance.textDescription.text = "[E1BE6AFF]" + DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].magicName + "[-]";
				ManageMagicListNPC.Instance.textDescription.text += "\n"+"[D7CEC1FF]" +DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].descriptionTH+"[-]";
			} else {
				ManageMagicListNPC.Instance.textDescription.text = "[E1BE6AFF]" + DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].magicName + "[-]";
				ManageMagicListNPC.Instance.textDescription.text += "\n"+"[D7CEC1FF]" +DataMagic.Instance.activeMagic [DataMagic.Instance.ConvertIDToIndex (magicID, "Active")].descriptionEN+"[-]";
				}
		}
	}

	/// <summary>
	/// The Passive and Active choosers use slot numbers 1 to 3 and ChooseUltimate uses slot 1 of
	/// "Ultimate", while the NPC choosers pass 0 to 2.
	/// </summary>
	public void ChoosePassive1(){
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicList.Instance.windowAlpha.PlayForward ();
		ManageMagicList.Instance.SettingMagic ("Passive", 1, magicID);
				}

	public void ChoosePassive2(){
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicList.Instance.windowAlpha.PlayForward ();
		ManageMagicList.Instance.SettingMagic ("Passive", 2, magicID);
				}

	public void ChoosePassive3(){
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicList.Instance.windowAlpha.PlayForward ();
		ManageMagicList.Instance.SettingMagic ("Passive", 3, magicID);
				}

	public void ChooseActive1(){
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicList.Instance.windowAlpha.PlayForward ();
		ManageMagicList.Instance.SettingMagic ("Active", 1, magicID);
	}

	public void ChooseActive2(){
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicList.Instance.windowAlpha.PlayForward ();
		ManageMagicList.Instance.SettingMagic ("Active", 2, magicID);
	}

	public void ChooseActive3(){
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicList.Instance.windowAlpha.PlayForward ();
		ManageMagicList.Instance.SettingMagic ("Active", 3, magicID);
	}

	public void ChooseActiveNPC1(){
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicListNPC.Instance.windowAlpha.PlayForward ();
		ManageMagicListNPC.Instance.SettingMagicNPC (0, magicID);
	}

	public void ChooseActiveNPC2(){
		// Presses on slots beyond the NPC's magicSlot count are ignored. With magicSlot 2,
		// ChooseActiveNPC2 goes ahead because 2 < 2 is false, and ChooseActiveNPC3 returns because
		// 2 < 3.
		if (DataNPC.Instance.npcData [DataNPC.Instance.npcIndex].magicSlot < 2)
						return;
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicListNPC.Instance.windowAlpha.PlayForward ();
		ManageMagicListNPC.Instance.SettingMagicNPC (1, magicID);
	}
	
	public void ChooseActiveNPC3(){
		if (DataNPC.Instance.npcData [DataNPC.Instance.npcIndex].magicSlot < 3)
			return;
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicListNPC.Instance.windowAlpha.PlayForward ();
		ManageMagicListNPC.Instance.SettingMagicNPC (2, magicID);
	}

	public void ChooseUltimate(){
		SoundManagerA.Instance.PlayingSoundTimeScale ("Touch");	
		ManageMagicList.Instance.windowAlpha.PlayForward ();
		ManageMagicList.Instance.SettingMagic ("Ultimate", 1, magicID);
	}
}
