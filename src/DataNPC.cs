/*
 * Holds the roster of summonable NPCs and the one currently selected, in an instance reachable
 * through Instance that survives scene loads. Start rebuilds every NPC's cooldown, spell damage,
 * magic slots and magic list from its default values and its friendship level. It then copies the
 * selected NPC's damage and cooldown into attack and cooldown. AddNpc switches the selection to
 * replaceID. SummonPartner spawns a gate beside the player that carries the selected NPC's prefab.
 * IconUpgrade and DetailUpgrade turn an upgrade entry into a key or display text.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataNPC : MonoBehaviour {

	public static DataNPC Instance;
	[System.Serializable]
	public class UpgradeClass
	{
		public UpgradeType upgradeType;
		public int valueUpgrade; 
	}
	[System.Serializable]
	public class LevelUpgrade
	{
		public List<UpgradeClass> upgradeClass = new List<UpgradeClass>();
	}

	/// <summary>
	/// Id of the selected NPC, where 0 means none: Start skips selection for 0, and ClearData sets
	/// it back to 0.
	/// </summary>
	public int npcID;
	/// <summary>
	/// Id to switch to on the next AddNpc call; AddNpc resets it to 0 afterwards.
	/// </summary>
	public int replaceID;
	 
	/// <summary>
	/// Position of npcID in npcData. ConvertIDtoIndex returns -1 for an unknown id, and that value
	/// would be stored here.
	/// </summary>
	public int npcIndex;
	
	public float attack;
	public float currentCooldown;
	public float cooldown;
	public enum UpgradeType {
		Cooldown,
		SpellDamage,
		UnlockSpace,
		NewMagic,
		None,
	}
	[System.Serializable]
	public class NPCData
	{
		public int id;
		public string name;
		public GameObject npc;
		public Sprite menuPose;
		public string element;
		public float friendShip;
		public float cooldown;
		public float defCooldown;
		public float spellDamage;
		public float defSpellDamage;
		public int magicSlot;
		public List<int> magicList =  new List<int>();
		public List<LevelUpgrade> levelUpgrade = new List<LevelUpgrade>();
	}

	/// <summary>
	/// ClearData writes entries 0, 1 and 2, so this list needs at least three entries. AddNpc fills
	/// entry 0 with the new NPC's first magic.
	/// </summary>
	public List<int> magicSlot = new List<int>();

	public GameObject summonGate;
	public List<NPCData> npcData = new List<NPCData>();

	private CharacterBehavior charBehavior;
	private Vector3 _playerPos;
	private float plusPos;
	void Awake () {
		DontDestroyOnLoad(this);
		Instance = this;
	}
	/// <summary>
	/// SettingNPCStat has to run before UpdateSelectNPC so that attack and cooldown take the values
	/// after upgrades, not the raw serialized ones.
	/// </summary>
	void Start () {
		currentCooldown = 0;
		SettingNPCStat();

		if(npcID != 0) { 
			UpdateSelectNPC(ConvertIDtoIndex(npcID));
			npcIndex = ConvertIDtoIndex(npcID);
		}
	}
	/// <summary>
	/// GUISummonNPC.CheckSummon runs after npcID already holds the new id but before replaceID is
	/// cleared. Entry 0 of magicList must exist, and that list is filled only by NewMagic upgrades
	/// in SettingNPCStat.
	/// </summary>
	public void AddNpc () {

		UpdateSelectNPC(ConvertIDtoIndex(replaceID));
		npcIndex = ConvertIDtoIndex(replaceID);
		npcID = replaceID;
		GUISummonNPC.Instance.CheckSummon();
		replaceID = 0;
		magicSlot[0] = npcData[npcIndex].magicList[0];
	}
	public void ClearData () {
		npcID = 0;
		npcIndex = 0;
		attack = 0;
		currentCooldown = 0;
		cooldown = 0;

		magicSlot[0] = 0;
		magicSlot[1] = 0;
		magicSlot[2] = 0;
	}
	/// <summary>
	/// Copies only damage and cooldown; currentCooldown keeps its value.
	/// </summary>
	public void UpdateSelectNPC (int _index) {
		
		attack = npcData[_index].spellDamage;
		cooldown = npcData[_index].cooldown;
		
	}
	/// <summary>
	/// Nothing happens when npcID matches no entry. The gate goes 1.5 units ahead of the way the
	/// player faces and 0.5 units up. For example, a player at (10, 2, 0) facing left gets a gate
	/// at (8.5, 2.5, 0). The gate also receives the facing flag.
	/// </summary>
	public void SummonPartner () {
		
		if(ConvertIDtoNPC(npcID) != null) {
			_playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position;
			charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
			if(charBehavior._isFacingRight) {
				plusPos = 1.5f;
			} else {
				plusPos = -1.5f;
			}
			GameObject gateGO = Instantiate(summonGate, new Vector3(_playerPos.x + plusPos, _playerPos.y + 0.5f, _playerPos.z), Quaternion.identity) as GameObject;
			gateGO.GetComponent<DetectSummon>()._npc = ConvertIDtoNPC(npcID);
			gateGO.GetComponent<DetectSummon>().isRight = charBehavior._isFacingRight;
		}
	}
	public GameObject ConvertIDtoNPC (int _ID) {
		for(int i = 0; i < npcData.Count; i++) {
			if(_ID == npcData[i].id) {
				return npcData[i].npc;
			}
		}
		return null;
	}
	
	public int ConvertIDtoIndex (int _ID) {
		for(int i = 0; i < npcData.Count; i++) {
			if(_ID == npcData[i].id) {
				return i;
			}
		}
		return -1;
	}
    /// <summary>
    /// For NewMagic, _value is a magic id looked up in DataMagic's "Active" list, and the result is
    /// that magic's name. None returns an empty string.
    /// </summary>
    public string IconUpgrade (UpgradeType _upgradeType, int _value)
    {
        if (_upgradeType == UpgradeType.Cooldown)
        {
            return "Slot-Cooldown";
        }
        else if (_upgradeType == UpgradeType.SpellDamage)
        {
            return "Slot-SpellDamage";
        }
        else if (_upgradeType == UpgradeType.NewMagic)
        {
            return DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(_value, "Active")].magicName;
        }
        else if (_upgradeType == UpgradeType.UnlockSpace)
        {
            return "Slot-Unlock";
        }
        return string.Empty;
    }
    /// <summary>
    /// A languageSet of 0 selects the first set of strings, and any other value selects the English
    /// ones. _value is inserted as it is: seconds for Cooldown, a percent for SpellDamage, a magic
    /// id resolved to a name for NewMagic.
    /// </summary>
    public string DetailUpgrade(UpgradeType _upgradeType, int _value)
    {
        if (_upgradeType == UpgradeType.Cooldown) //0
        {  
            if(VariableStatic.languageSet == 0)
            {
                return "ลดคูลดาวในการเรียก " + _value + " วินาที";
            } else {
                return "Decrease summon cooldown " + _value + " Second"; 
            }
        }
        else if (_upgradeType == UpgradeType.SpellDamage) //1
        {
            if(VariableStatic.languageSet == 0)
            {
                return "เพิ่มพลังโจมตีเวทย์ " + _value + "%";
            } else {
                return "Increase spell damage " + _value + "%"; 
            }
        }
        else if (_upgradeType == UpgradeType.NewMagic)
        {
            if (VariableStatic.languageSet == 0)
            {
                return "ปลดล็อคเวทย์ " + DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(_value, "Active")].magicName;
            } else {
                return "Unlock magic " + DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(_value, "Active")].magicName;
            }
        }
        else if (_upgradeType == UpgradeType.UnlockSpace)
        {
            if (VariableStatic.languageSet == 0)
            {
                return "ปลดล็อคช่องใส่เวทย์มนต์";
            } else {
                return "Unlock magic slot ";
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Upgrade level k, counting from 0, applies when friendShip is at least k + 1, and the levels
    /// add up. For example, friendShip 2.5 applies levels 0 and 1. levelUpgrade needs an entry for
    /// every level reached, up to five. Resetting first keeps repeated calls from stacking.
    /// </summary>
    public void SettingNPCStat()
    {
        for (int i = 0; i < npcData.Count; i++ )
        {
            ResetSummaryStat(i);
            if (npcData[i].friendShip >= 1)
            {
                UpgradeStatNpc(0, i);
            }
            if (npcData[i].friendShip >= 2)
            {
                UpgradeStatNpc(1, i);
            }
            if (npcData[i].friendShip >= 3)
            {
                UpgradeStatNpc(2, i);
            }
            if (npcData[i].friendShip >= 4)
            {
                UpgradeStatNpc(3, i);
            }
            if (npcData[i].friendShip >= 5)
            {
                UpgradeStatNpc(4, i);
            }
        }
    }
    public void ResetSummaryStat(int _index) {

        npcData[_index].cooldown = npcData[_index].defCooldown;
        npcData[_index].spellDamage = npcData[_index].defSpellDamage;
        npcData[_index].magicSlot = 0;
        npcData[_index].magicList.Clear();
    }

    /// <summary>
    /// Cooldown subtracts the value directly. SpellDamage adds the floored percentage of the
    /// current damage, so boosts compound: at 50 damage, 10% adds 5 to reach 55, then another 10%
    /// adds floor(5.5) = 5 to reach 60. UnlockSpace adds one slot and ignores the value. NewMagic
    /// appends the value as a magic id.
    /// </summary>
    public void UpgradeStatNpc(int _level, int _index)
    {
        for (int i = 0; i < npcData[_index].levelUpgrade[_level].upgradeClass.Count;i++ )
        {
            if (npcData[_index].levelUpgrade[_level].upgradeClass[i].upgradeType == UpgradeType.Cooldown) //0
            {
                npcData[_index].cooldown -= npcData[_index].levelUpgrade[_level].upgradeClass[i].valueUpgrade;
            }
            else if (npcData[_index].levelUpgrade[_level].upgradeClass[i].upgradeType == UpgradeType.SpellDamage) //1
            {
                npcData[_index].spellDamage += Mathf.FloorToInt(npcData[_index].spellDamage * (npcData[_index].levelUpgrade[_level].upgradeClass[i].valueUpgrade * 0.01f));
            }
            else if (npcData[_index].levelUpgrade[_level].upgradeClass[i].upgradeType == UpgradeType.NewMagic)
            {
                npcData[_index].magicList.Add(npcData[_index].levelUpgrade[_level].upgradeClass[i].valueUpgrade);
            }
            else if (npcData[_index].levelUpgrade[_level].upgradeClass[i].upgradeType == UpgradeType.UnlockSpace)
            {
                npcData[_index].magicSlot += 1;
            }
        }
    }
}
