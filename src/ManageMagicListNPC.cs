/*
 * Same replace popup for a partner NPC. It lists the current NPC's spells, writes the choice into
 * DataNPC.magicSlot and re-enables presses 0.3 seconds later through Invoke.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManageMagicListNPC : MonoBehaviour 
{
	public static ManageMagicListNPC Instance;
    public TweenAlpha windowAlpha;
    public MenuPartner menu;
    public List<SetReplaceMagic> magicList = new List<SetReplaceMagic>();

	public GameObject selectMagic;
	public UILabel textDescription;

	public int replaceID;
	public int selectID;
	public int chooseSlot;
	public string magicType;
	
	public bool disablePress;

    void Start()
    {
        Instance = this;
    }
    
    public void SettingMagicNPC(int _slot, int _replaceID)
	{
		chooseSlot = _slot;
		magicType = "Active";
		replaceID = _replaceID;
		selectMagic.SetActive(true);
		for(int i=0;i<DataNPC.Instance.npcData[DataNPC.Instance.npcIndex].magicList.Count;i++)
		{
			magicList[i].magicID = DataNPC.Instance.npcData[DataNPC.Instance.npcIndex].magicList[i];
			magicList[i].magicType = "Active";
			magicList[i].UpdateIcon();
		}
		// Auto-selection runs after the entries are filled.
		magicList[0].AutoSelectMagicNPC();
	}
	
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
	/// Any slot already holding selectID gets replaceID, then chooseSlot, used directly as the list
	/// index, gets selectID. Example: [5,7] with chooseSlot 0, replaceID 5 and selectID 7 becomes
	/// [5,5], then [7,5].
	/// </summary>
	public void ReplaceMagic()
	{
		if(disablePress == true)
			return;
		SoundManagerA.Instance.PlayingSoundTimeScale("Equip");
		disablePress = true;

		for(int i=0;i<DataNPC.Instance.magicSlot.Count;i++)
		{
			if(DataNPC.Instance.magicSlot[i] == selectID)
			{
				DataNPC.Instance.magicSlot[i] = replaceID;
			}
		}
		DataNPC.Instance.magicSlot[chooseSlot] = selectID;

		selectMagic.SetActive(false);
		ResetMagicList();
		menu.UpdateIconMagic();
		windowAlpha.PlayReverse();
		Invoke("EnablePress",0.3f);
	}
	
	public void EnablePress()
	{
		disablePress = false;
	}
}
