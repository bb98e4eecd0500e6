/*
 * Defines the serialized data for quests, which covers objectives, rewards, unlock state, stars
 * and rank fields. It also holds every quest in an instance reachable through Instance that
 * survives scene loads. GenerateQuest loads the prefab "Quest/<id>" from Resources, instantiates
 * it and hands it the matching QuestStruct. Clearmap destroys that map and frees unused assets.
 * Helper methods build objective descriptions in two string sets, chosen by
 * VariableStatic.languageSet. Unlocking depends on the star count of the previous quest in the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RewardStruct
{
	public string itemName = string.Empty;
	public int amount = 1;
}
[System.Serializable]
public class ObjectiveStruct {

	/// <summary>
	/// The meaning of objectiveID depends on objective: an item id for CollectItem, or an enemy id
	/// for SlayMonster and SlayBoss. For ClearTime, amount holds seconds.
	/// </summary>
	public Objective objective = Objective.None;
	public int objectiveID = 0; 
	public int amount = 0; 

	/// <summary>
	/// These hold progress made at run time, and ResetQuest zeroes them for the selected quest.
	/// </summary>
	public int amountCurrent = 0;
	public bool isClear = false;

}
[System.Serializable]
public class QuestStruct
{
	public int questID;
	public string questName;
	public bool prepareLoad = false;
	public string musicTheme;
	public ObjectiveStruct mainObjective;
	/// <summary>
	/// ResetQuest writes entries 0 and 1, so the selected quest needs at least two sub-objectives.
	/// </summary>
	public List<ObjectiveStruct> subObjective = new List<ObjectiveStruct>();
	public List<RewardStruct> reward = new List<RewardStruct>();
	public bool isUnlock = false;
	/// <summary>
	/// CheckUnlockQuest treats any value above 0 on the previous quest as cleared.
	/// </summary>
	public int starGet = 0;

	 
	public int requireRank = 0;
	public bool upRankQuest = false;
	public int upReqRank = 0;
}

public class DataQuest : MonoBehaviour {
	public static DataQuest Instance;
	public int selectIndexQuest;
	public List<QuestStruct> dataQuest = new List<QuestStruct>();
	/// <summary>
	/// Only the most recently generated map is tracked here, and Clearmap destroys only that one.
	/// </summary>
	private GameObject saveMap;
	void Awake () {
		DontDestroyOnLoad(this);
		Instance = this;
	}
	/// <summary>
	/// Unloading unused assets and forcing a collection after the destroy releases memory held by
	/// the loaded map. The call does nothing when no map exists.
	/// </summary>
	public void Clearmap () {
		if(saveMap != null) { 
			Destroy(saveMap.gameObject);
			saveMap = null;
			Resources.UnloadUnusedAssets();
            System.GC.Collect();
		}
	}
	/// <summary>
	/// Every entry whose questID matches creates a map, so saveMap ends at the last match. With no
	/// match, nothing is created. For example, id 12 loads "Quest/12". QuestStruct is a class, so
	/// QuestManage shares the same object, and progress it writes shows up in dataQuest.
	/// </summary>
	public void GenerateQuest (int _questID) {
		
		for(int i = 0; i < dataQuest.Count; i++) {
			if(_questID == dataQuest[i].questID) {
				
				saveMap = Instantiate(Resources.Load("Quest/" + _questID), transform.position, Quaternion.identity) as GameObject;
				saveMap.GetComponent<QuestManage>().questData = dataQuest[i];
				saveMap.name = saveMap.GetComponent<QuestManage>().questData.questName;	
			}
		}
	}
	/// <summary>
	/// A languageSet of 0 selects the first set of strings, and any other value selects English.
	/// ClearTime uses integer division, so 150 seconds shows as 2 minutes. An objective with no
	/// branch returns an empty string.
	/// </summary>
	public string ConvertObjectiveToDescription(Objective _objective, int _ID, int _amount) {
		if(VariableStatic.languageSet == 0 ) {
			if(_objective == Objective.CollectItem) { 
				return "ค้นหา " + ConvertItemID(_ID) + " จำนวน " + _amount + " ชิ้น";
			} else if (_objective == Objective.SlayMonster) { 
				return "กำจัด " + ConvertEnemyID(_ID) + " จำนวน " + _amount + " ตัว";
			} else if (_objective == Objective.ToGoal) { 
				return "เคลื่อนที่ไปยังจุดสิ้นสุดของด่าน";
			} else if (_objective == Objective.ClearTime) { 
				return "ทำภารกิจให้สำเร็จภายในเวลา " + _amount/60 + " นาที";
			} else if (_objective == Objective.NoStatusEffectClear) { 
				return "ทำภารกิจให้สำเร็จโดยไม่ติดสถานะผิดปกติ";
			} else if (_objective == Objective.OpenAllChest) { 
				return "เปิดหีบสมบัติทั้งหมดในฉาก";
			} else if (_objective == Objective.PerfectClear) { 
				return "ทำภารกิจให้สำเร็จโดยไม่เสีย HP";
			} else if (_objective == Objective.PreventMagic) { 
				return "ทำภารกิจให้สำเร็จโดยไม่ใช้เวทย์มนต์";
			} else if (_objective == Objective.SlayAllMonster) { 
				return "กำจัดมอนสเตอร์ทั้งหมดในฉาก";
			} else if (_objective == Objective.None) { 
				return "ไม่มีภารกิจรอง";
			} else if (_objective == Objective.SlayBoss) { 
				
				return "กำจัดบอส " + ConvertEnemyID(_ID);
			}
		} else {
			if(_objective == Objective.CollectItem) { 
				return "Collect " + ConvertItemID(_ID) + " " + _amount + " ea";
			} else if (_objective == Objective.SlayMonster) { 
				// The English form appends "s" directly to the enemy name, for example "Slay 3
				// Wolfs".
				return "Slay " + _amount + " " + ConvertEnemyID(_ID) + "s";
			} else if (_objective == Objective.ToGoal) { 
				return "Move to goal";
			} else if (_objective == Objective.ClearTime) { 
				return "Clear with in " + _amount/60 + " Minutes";
			} else if (_objective == Objective.NoStatusEffectClear) { 
				return "Clear with no status effect";
			} else if (_objective == Objective.OpenAllChest) { 
				return "Open all chests in stage";
			} else if (_objective == Objective.PerfectClear) { 
				return "Clear with no damage";
			} else if (_objective == Objective.PreventMagic) { 
				return "Clear with no use magic";
			} else if (_objective == Objective.SlayAllMonster) { 
				return "Slay all monsters in stage";
			} else if (_objective == Objective.None) { 
				return "None Subquest";
			} else if (_objective == Objective.SlayBoss) { 
				
				return "Slay Boss " + ConvertEnemyID(_ID);
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Maps a fixed set of enemy ids to display names; any id not listed returns an empty string.
	/// </summary>
	public string ConvertEnemyID(int enemyID) {
		if(enemyID == 3001) {
			return "Earth Jelly";
		} else if(enemyID == 3002) {
			return "Shellder";
		} else if(enemyID == 3003) {
			return "Wolf";
		} else if(enemyID == 3004) {
			return "King Jelly";
		} else if(enemyID == 3005) {
			return "Skeleton";
		} else if(enemyID == 3006) {
			return "Dark Spirit";
		} else if(enemyID == 3007) {
			return "Skeleton Archer";
		} else if(enemyID == 3008) {
			return "Boar";
		} else if(enemyID == 3010) {
			return "Skeleton King";
		} else if(enemyID == 3011) {
			return "Santa Jelly";
		} else if(enemyID == 3012) {
			return "Wing Jelly";
		} else if(enemyID == 3013) {
			return "Garuda Warrior";
		} else if(enemyID == 3014) {
			return "Yeti";
		} else if(enemyID == 3015) {
			return "Wendigo";
		} else if(enemyID == 3016) {
			return "Garuda Archer";
		} else if(enemyID == 3017) {
			return "Snowman";
		} else if(enemyID == 3018) {
			return "Gryphon";
		} else if(enemyID == 3019) {
			return "Holy Jelly";
		} else if(enemyID == 3020) {
			return "Holy Archer";
		} else if(enemyID == 3021) {
			return "Holy Knight";
		} else if(enemyID == 3022) {
			return "Fire Jelly";
		} else if(enemyID == 3023) {
			return "Holy Guardian";
		} else if(enemyID == 3024) {
			return "Golem";
		} else if(enemyID == 3025) {
			return "Imp";
		} else if(enemyID == 3026) {
			return "Flame Imp";
		} else if(enemyID == 3027) {
			return "Lavalon";
		} else if(enemyID == 3028) {
			return "Heaven Knight";
		} else if(enemyID == 3029) {
			return "High Earth Jelly";
		} else if(enemyID == 3030) {
			return "High Boar";
		} else if(enemyID == 3031) {
			return "High Earth Yeti";
		} else if(enemyID == 3032) {
			return "High Shellder";
		} else if(enemyID == 3033) {
			return "High Wing Jelly";
		} else if(enemyID == 3034) {
			return "High Garuda Warrior";
		} else if(enemyID == 3035) {
			return "High Garuda Archer";
		} else if(enemyID == 3036) {
			return "High Santa Jelly";
		} else if(enemyID == 3037) {
			return "High Ice Wolf";
		} else if(enemyID == 3038) {
			return "High Snowman";
		} else if(enemyID == 3039) {
			return "High Yeti";
		} else if(enemyID == 3040) {
			return "High Fire Jelly";
		} else if(enemyID == 3041) {
			return "High Imp";
		} else if(enemyID == 3042) {
			return "High Flame Imp";
		} else if(enemyID == 3043) {
			return "High Golem";
		} else if(enemyID == 3044) {
			return "High Skeleton";
		} else if(enemyID == 3045) {
			return "High Archer Skeleton";
		} else if(enemyID == 3046) {
			return "High Devil Jelly";
		} else if(enemyID == 3047) {
			return "High Dark Guardian";
		} else if(enemyID == 3048) {
			return "High Holy Jelly";
		} else if(enemyID == 3049) {
			return "High Holy Jelly";
		} else if(enemyID == 3050) {
			return "High Holy Knight";
		} else if(enemyID == 3051) {
			return "High Holy Archer";
		} else if(enemyID == 3052) {
			return "High Holy Guardian";
		} else if(enemyID == 3053) {
			return "Golden Gryphon";
		} else if(enemyID == 3054) {
			return "Freezalon";
		} else if(enemyID == 3055) {
			return "Dark Knight";
		} else if(enemyID == 3056) {
			return "Roven";
		}
		return string.Empty;
	}
	/// <summary>
	/// Only ids 5001 to 5006 have names; any other id returns an empty string.
	/// </summary>
	public string ConvertItemID(int itemID) {
		if(itemID == 5001) {
			return "Mushroom";
		} else if(itemID == 5002) {
			return "Ore";
		} else if(itemID == 5003) {
			return "Ice Ore";
		} else if(itemID == 5004) {
			return "Feather";
		} else if(itemID == 5005) {
			return "Lava Stone";
		} else if(itemID == 5006) {
			return "Light Crystal";
		}
		return string.Empty;
	}
	/// <summary>
	/// _stage is a position in dataQuest, not a questID. Stage 0 is always unlocked. Stage n
	/// unlocks when entry n-1 has at least one star, so stage 3 checks dataQuest[2].
	/// </summary>
	public bool CheckUnlockQuest (int _stage) {
		if(_stage == 0) {
			return true;
		} else {
			if(dataQuest[_stage - 1].starGet > 0) {
				return true;
			} else {
				return false;
			}
		}
	}
	/// <summary>
	/// _stage is a position in the list, and an index outside the list throws.
	/// </summary>
	public int GetStar (int _stage) {
		return dataQuest[_stage].starGet;
	}
	/// <summary>
	/// Clears progress for the quest at selectIndexQuest only. starGet and isUnlock keep their
	/// values.
	/// </summary>
	public void ResetQuest () {
		dataQuest[selectIndexQuest].mainObjective.amountCurrent = 0;
		dataQuest[selectIndexQuest].subObjective[0].amountCurrent = 0;
		dataQuest[selectIndexQuest].subObjective[1].amountCurrent = 0;

		dataQuest[selectIndexQuest].mainObjective.isClear = false;
		dataQuest[selectIndexQuest].subObjective[0].isClear = false;
		dataQuest[selectIndexQuest].subObjective[1].isClear = false;
	}
}
