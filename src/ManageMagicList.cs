/*
 * Fills a popup of SetReplaceMagic icons with the spells that may go into one equip slot, then
 * writes the choice back to DataMagic. SettingMagic stores the slot, type and replaceID, puts an
 * empty choice with ID -99 in position 0, fills the next entries with learned spells of that type
 * not already in the slot, and sizes the window by the count. ReplaceMagic reads selectID, which
 * this class does not set, reassigns slots (swapping when the chosen spell is already equipped
 * elsewhere) and refreshes the menu. It leaves disablePress true until EnablePress is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManageMagicList : MonoBehaviour 
{
	public static ManageMagicList Instance;
    public TweenAlpha windowAlpha;
    public Menu menu;
	public List<SetReplaceMagic> magicList = new List<SetReplaceMagic>();

	public GameObject selectMagic;
	public UILabel textDescription;

	/// <summary>
	/// ID of the spell currently in the chosen slot. ReplaceMagic treats 0 as an empty slot, and
	/// skips the swap when the value is 0 or -99.
	/// </summary>
	public int replaceID;
	/// <summary>
	/// -99 means the empty first entry was chosen. In that case the old spell is unequipped and
	/// nothing is equipped.
	/// </summary>
	public int selectID;
	/// <summary>
	/// Slot number from 1 to 3. The Ultimate type only acts on slot 1.
	/// </summary>
	public int chooseSlot;
	public string magicType;

	public bool disablePress;

    void Start()
    {
        Instance = this;
    }


    /// <summary>
    /// Example: for passive slot 2, with learned A in Slot1, B in Slot2 and C unequipped, entry 0
    /// is -99, entries 1 and 2 are A and C, and iMag ends at 3, giving a 400x160 window. Spells in
    /// other slots stay listed so ReplaceMagic can swap them. magicList needs at least the listed
    /// count plus one entries.
    /// </summary>
    public void SettingMagic(string _type, int _slot, int _replaceID)
	{
		chooseSlot = _slot;
		magicType = _type;
		replaceID = _replaceID;
		selectMagic.SetActive(true);
		if(_type == "Passive")
		{
			magicList[0].magicID = -99;
			magicList[0].magicType = "Passive";
			magicList[0].UpdateIcon();
			// Pre-selects the empty choice.
			magicList[0].AutoSelectMagic();
			int iMag = 1;
			for(int i=0;i<DataMagic.Instance.passiveMagic.Count;i++)
			{
				if(DataMagic.Instance.passiveMagic[i].isLearn == true)
				{
					if(_slot == 1 && DataMagic.Instance.passiveMagic[i].selectMagic == DataMagic.SelectMagic.Slot1)
					{
						continue;
					}
					else if(_slot == 2 && DataMagic.Instance.passiveMagic[i].selectMagic == DataMagic.SelectMagic.Slot2)
					{
						continue;
					}
					else if(_slot == 3 && DataMagic.Instance.passiveMagic[i].selectMagic == DataMagic.SelectMagic.Slot3)
					{
						continue;
					}
					magicList[iMag].magicID = DataMagic.Instance.passiveMagic[i].magicID;
					magicList[iMag].magicType = "Passive";
					magicList[iMag].UpdateIcon();
					iMag += 1;

				}
			}

            UpdateWindowSize(iMag);
        }
		else if(_type == "Active")
		{
			magicList[0].magicID = -99;
			magicList[0].magicType = "Active";
			magicList[0].UpdateIcon();
			magicList[0].AutoSelectMagic();
			int iMag = 1;
			for(int i=0;i<DataMagic.Instance.activeMagic.Count;i++)
			{
				// Active lists exclude ultimates. The Ultimate branch below lists only ultimates.
				if(DataMagic.Instance.activeMagic[i].isLearn == true && DataMagic.Instance.activeMagic[i].isUltimate == false)
				{
					if(_slot == 1 && DataMagic.Instance.activeMagic[i].selectMagic == DataMagic.SelectMagic.Slot1)
					{
						continue;
					}
					else if(_slot == 2 && DataMagic.Instance.activeMagic[i].selectMagic == DataMagic.SelectMagic.Slot2)
					{
						continue;
					}
					else if(_slot == 3 && DataMagic.Instance.activeMagic[i].selectMagic == DataMagic.SelectMagic.Slot3)
					{
						continue;
					}
					magicList[iMag].magicID = DataMagic.Instance.activeMagic[i].magicID;
					magicList[iMag].magicType = "Active";
					magicList[iMag].UpdateIcon();
					iMag += 1;
				}
			}

            UpdateWindowSize(iMag);
        }
		else if(_type == "Ultimate")
		{
			magicList[0].magicID = -99;
			magicList[0].magicType = "Ultimate";
			magicList[0].UpdateIcon();
			magicList[0].AutoSelectMagic();
			int iMag = 1;
			for(int i=0;i<DataMagic.Instance.activeMagic.Count;i++)
			{
				if(DataMagic.Instance.activeMagic[i].isLearn == true && DataMagic.Instance.activeMagic[i].isUltimate == true)
				{
					// Ultimates skip only the spell already in SlotSpecial, and only when the slot
					// is 1.
					if(_slot == 1 && DataMagic.Instance.activeMagic[i].selectMagic == DataMagic.SelectMagic.SlotSpecial)
					{
						continue;
					}
					magicList[iMag].magicID = DataMagic.Instance.activeMagic[i].magicID;
					magicList[iMag].magicType = "Ultimate";
					magicList[iMag].UpdateIcon();
					iMag += 1;
				}
			}

            UpdateWindowSize(iMag);
        }
	}

	/// <summary>
	/// Lists the current NPC's spells from index 0 with no empty -99 choice. Entry 0 is
	/// auto-selected before the entries are filled.
	/// </summary>
	public void SettingMagicNPC(int _slot, int _replaceID)
	{
		chooseSlot = _slot;
		magicType = "Active";
		replaceID = _replaceID;
		selectMagic.SetActive(true);
		magicList[0].AutoSelectMagic();
        int iMag = 0;
		for(int i=0;i<DataNPC.Instance.npcData[DataNPC.Instance.npcIndex].magicList.Count;i++)
		{
			magicList[i].magicID = DataNPC.Instance.npcData[DataNPC.Instance.npcIndex].magicList[i];
			magicList[i].magicType = "Active";
			magicList[i].UpdateIcon();
			iMag += 1;
		}

        UpdateWindowSize(iMag);
    }

	/// <summary>
	/// Sets every entry to ID 0 with an empty type so stale icons are cleared.
	/// </summary>
	public void ResetMagicList()
	{
		for(int i=0;i<magicList.Count;i++)
		{
			magicList[i].magicID = 0;
			magicList[i].magicType = string.Empty;
			magicList[i].UpdateIcon();
		}
	}

	/// <summary>
	/// Passive example: slot 1 holds X and the player picks Y from Slot2. The steps are Remove(1)
	/// and X set to None, then Remove(2) and Y set to None, then X set to Slot2 and Add(2), then Y
	/// set to Slot1 and Add(1). The two spells end up swapped.
	/// </summary>
	public void ReplaceMagic()
	{
		if(disablePress == true)
			return;
		SoundManagerA.Instance.PlayingSoundTimeScale("Equip");
		disablePress = true;
		if(magicType == "Passive")
		{
			if(replaceID != 0)
			{
				DataMagic.Instance.ManagePassiveMagic(chooseSlot,"Remove");
			DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Passive")].selectMagic = DataMagic.SelectMagic.None;
			}

			if(selectID != -99)
			{

			if(DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic != DataMagic.SelectMagic.None)
			{
				// A swap needs a real spell to move; with replaceID 0 or -99 the chosen spell just
				// leaves its old slot, and its bonus is removed from that slot first. In a swap it
				// leaves that slot before the replaced spell's bonus is added there.
				if(replaceID != 0 && replaceID != -99)
				{
				if(DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic == DataMagic.SelectMagic.Slot1)
				{
					DataMagic.Instance.ManagePassiveMagic(1,"Remove");
					DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic = DataMagic.SelectMagic.None;
					DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Passive")].selectMagic = DataMagic.SelectMagic.Slot1;
					DataMagic.Instance.ManagePassiveMagic(1,"Add");
				}
				else if(DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic == DataMagic.SelectMagic.Slot2)
				{
					DataMagic.Instance.ManagePassiveMagic(2,"Remove");
					DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic = DataMagic.SelectMagic.None;
					DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Passive")].selectMagic = DataMagic.SelectMagic.Slot2;
					DataMagic.Instance.ManagePassiveMagic(2,"Add");
				}
				else if(DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic == DataMagic.SelectMagic.Slot3)
				{
					DataMagic.Instance.ManagePassiveMagic(3,"Remove");
					DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic = DataMagic.SelectMagic.None;
					DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Passive")].selectMagic = DataMagic.SelectMagic.Slot3;
					DataMagic.Instance.ManagePassiveMagic(3,"Add");
				}
				}
				else
				{
					// The enum's integer value is passed as the slot number.
					DataMagic.Instance.ManagePassiveMagic((int)DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic,"Remove");
				}
			}

			if(chooseSlot == 1)
			{
				DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic = DataMagic.SelectMagic.Slot1;
				DataMagic.Instance.ManagePassiveMagic(1,"Add");
			}
			else if(chooseSlot == 2)
			{
				DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic = DataMagic.SelectMagic.Slot2;
				DataMagic.Instance.ManagePassiveMagic(2,"Add");
			}
			else if(chooseSlot == 3)
			{
				DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Passive")].selectMagic = DataMagic.SelectMagic.Slot3;
				DataMagic.Instance.ManagePassiveMagic(3,"Add");
			}
			}
		}
		else if(magicType == "Active")
		{
			// Same slot logic as the passive branch, without the ManagePassiveMagic calls.
			if(replaceID != 0)
			{
			DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Active")].selectMagic = DataMagic.SelectMagic.None;
			}

			if(selectID != -99)
			{

			if(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Active")].selectMagic != DataMagic.SelectMagic.None)
			{
				if(replaceID != 0 && replaceID != -99)
				{
				if(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Active")].selectMagic == DataMagic.SelectMagic.Slot1)
				{
					DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Active")].selectMagic = DataMagic.SelectMagic.Slot1;
				}
				else if(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Active")].selectMagic == DataMagic.SelectMagic.Slot2)
				{
					DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Active")].selectMagic = DataMagic.SelectMagic.Slot2;
				}
				else if(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Active")].selectMagic == DataMagic.SelectMagic.Slot3)
				{
					DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Active")].selectMagic = DataMagic.SelectMagic.Slot3;
				}
				}
			}

            if (chooseSlot == 1)
                DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID, "Active")].selectMagic = DataMagic.SelectMagic.Slot1;
            else if (chooseSlot == 2)
                DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID, "Active")].selectMagic = DataMagic.SelectMagic.Slot2;
            else if (chooseSlot == 3)
                DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID, "Active")].selectMagic = DataMagic.SelectMagic.Slot3;

            // Reads the selected spell after its new slot is set. In tutorial part 3, equipping
            // "Earth Stamp" closes the menu and advances the tutorial to part 4.
            if (VariableStatic.tutorialPart == 3 && selectID != -99 && DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID, "Active")].magicName == "Earth Stamp")
            {
                TutorSchool.Instance.StartCloseMenu();
                VariableStatic.tutorialPart = 4;
            }
			}   

        }
		else if(magicType == "Ultimate")
		{
			// Ultimates use only slot 1, which maps to SlotSpecial.
			if(replaceID != 0)
			{
			DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(replaceID,"Active")].selectMagic = DataMagic.SelectMagic.None;
			}

			if(selectID != -99)
			{

			if(chooseSlot == 1)
			{
				DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(selectID,"Active")].selectMagic = DataMagic.SelectMagic.SlotSpecial;
			}
			}
		}
		// Closes the popup, clears icons and refreshes the menu's icons. disablePress stays true
		// until EnablePress.
		selectMagic.SetActive(false);
		ResetMagicList();
		menu.UpdateIconMagic();
		windowAlpha.PlayReverse();
	}

	public void EnablePress()
	{
		disablePress = false;
	}

    /// <summary>
    /// Widens to 800 past 5 entries, then adds 80 height for each further 11. For example, 12
    /// entries gives 800x240. A count above 55 leaves the size unchanged.
    /// </summary>
    private void UpdateWindowSize(int index)
    {
        if (index <= 5)
        {
            GetComponent<UISprite>().width = 400;
            GetComponent<UISprite>().height = 160;
        }
        else if (index <= 11)
        {
            GetComponent<UISprite>().width = 800;
            GetComponent<UISprite>().height = 160;
        }
        else if (index <= 22)
        {
            GetComponent<UISprite>().width = 800;
            GetComponent<UISprite>().height = 240;
        }
        else if (index <= 33)
        {
            GetComponent<UISprite>().width = 800;
            GetComponent<UISprite>().height = 320;
        }
        else if (index <= 44)
        {
            GetComponent<UISprite>().width = 800;
            GetComponent<UISprite>().height = 400;
        }
        else if (index <= 55)
        {
            GetComponent<UISprite>().width = 800;
            GetComponent<UISprite>().height = 480;
        }

    }

}
