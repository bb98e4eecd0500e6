/*
 * Tracks one quest run as a singleton component: a coroutine adds up elapsed time until the quest
 * clears, and kill, collect and gate events advance the main objective and call QuestClear when it
 * is met. Sub-objectives are judged from flags, tagged objects left in the scene, counters and the
 * timer. Materials picked up during the run collect in materialGet and, with the quest's reward
 * entries, go into DataMaterial through AddMaterialToBag. Failure plays a timed sequence and,
 * unless the quest was abandoned, takes a penalty from material slot 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestManage : MonoBehaviour {
	 /// <summary>
	 /// Assigned in Awake without a check, so the last QuestManage to wake is the one every caller
	 /// reaches.
	 /// </summary>
	 public static  QuestManage Instance;
	 public QuestStruct questData;
	 public float   	timerQuest;
	 public int			expGet;
	 public List<MaterialGet> materialGet;
	/// <summary>
	/// These flags start true in Awake, and CheckSubObjective treats true as the matching
	/// sub-objective being met.
	/// </summary>
	[HideInInspector]public bool clearWithStatus;
	[HideInInspector]public bool clearWithHP;
	[HideInInspector]public bool preventSpell;
	 public bool countTimer;
	[HideInInspector] public bool setDescription;
	 /// <summary>
	 /// Index that AddMaterial writes a new entry through; it goes up by one for each entry
	 /// appended.
	 /// </summary>
	 int indexMaterialList;
	 CharacterBehavior _charBehavior;
	[HideInInspector] public bool isClear;
	[HideInInspector] public bool isAbandon;
	public bool lastQuest;

	void Awake () {
		Instance  = this;
		setDescription = false;
		clearWithStatus = true;
		clearWithHP = true;
		preventSpell = true;
		// Must be true before Start launches CountQuestTime, because the loop ends at the first
		// check that finds it false.
		countTimer = true;
	}
	void Start () {
		
		StartCoroutine(CountQuestTime());
		// Needs an object tagged Player that carries a CharacterBehavior; QuestFailed and
		// QuestClear use this reference.
		_charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
		DataItem.Instance.SetItemDef();
		isClear =  false;
	}
	


	public void ShowQuestName(float _waitTime){
		Invoke("MainShowQuestName",_waitTime);
	}
	public void MainShowQuestName(){
		DescriptionText.Instance.SetQuestText(questData.questName);
	}








	
	public void QuestFailed(){
		// Once the quest is cleared it can no longer fail.
		if (isClear) return;
		StartCoroutine(QuestFailedFlow());
		if (!isAbandon) {
			// Half of the first reward's amount, floored, so an amount of 7 removes 3; slot 1 is
			// then held at no less than zero.
			float penalty = questData.reward[0].amount/2;
			DataMaterial.Instance.material[1].ItemAmount -= Mathf.FloorToInt(penalty);
			if (DataMaterial.Instance.material[1].ItemAmount <= 0) {
				DataMaterial.Instance.material[1].ItemAmount = 0;
			}
		} else isAbandon = false;
	}
	IEnumerator QuestFailedFlow(){
		// The player stays immune through the 4.5 second sequence and is released only after the
		// rank update.
		_charBehavior.immuneQuest = true;
		SoundManagerA.Instance.PlayingBGM("6016");
		yield return new WaitForSeconds(3);
		DescriptionText.Instance.PlayMissionFailed();
		yield return new WaitForSeconds(1.5f);
		DataItem.Instance.GetItemDef();

		SummaryScreen.Instance.QuestFailedUpdateRank();
		_charBehavior.immuneQuest = false;

	}	
	



	public void QuestClear(){
		// isClear is set before any other effect, so repeated calls, and a later QuestFailed,
		// return at once.
		if (_charBehavior.BehaviorState.IsDead)	return;
		if (isClear) return;
		isClear = true;
		_charBehavior.immuneQuest = true;
		_charBehavior.ResetBurstGuage();	//ReBurstGuage
		SoundManagerA.Instance.PlayingBGM("6015");
		DescriptionText.Instance.PlayMissionClear();
		// Stops CountQuestTime at its next check, which freezes timerQuest for the ClearTime
		// sub-objective.
		countTimer = false;
		// The rank check runs only for quests flagged upRankQuest.
		if (questData.upRankQuest && CheckUpRank() ) {
			VariableStatic.upgradeRank = true;
		}
	}

	/// <summary>
	/// True only when upReqRank is 2 to 5 and equals the player's rank, e.g. upReqRank 3 with
	/// Rank3; any other value gives false.
	/// </summary>
	public bool CheckUpRank(){
		PlayerRank playerRank = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>().playerRank;
		if (questData.upReqRank == 5
			&&playerRank == PlayerRank.Rank5) {
			return true;
		}
		if(questData.upReqRank == 4
			&&playerRank == PlayerRank.Rank4){
			return true;
		}
		if(questData.upReqRank == 3
			&&playerRank == PlayerRank.Rank3){
			return true;
		}
		if(questData.upReqRank == 2
			&&playerRank == PlayerRank.Rank2){
			return true;
		}
		return false;
	}






	/// <summary>
	/// reward[0] is always granted, reward[1] and reward[2] only for cleared sub-objectives 0 and
	/// 1, then every picked-up material; an empty reward list grants nothing.
	/// </summary>
	public void AddMaterialToBag(){
		if (questData.reward.Count>0) {
			DataMaterial.Instance.AddItem(questData.reward[0].itemName,questData.reward[0].amount);
			if (questData.subObjective[0].isClear) {
				DataMaterial.Instance.AddItem(questData.reward[1].itemName,questData.reward[1].amount);
			}
			if (questData.subObjective[1].isClear) {
				DataMaterial.Instance.AddItem(questData.reward[2].itemName,questData.reward[2].amount);
			}
			for (int i=0; i<materialGet.Count; i++) {
				DataMaterial.Instance.AddItem(materialGet[i].materialName,materialGet[i].amount);
			}
		}
	}
	IEnumerator CountQuestTime(){
		while (countTimer) {
			timerQuest +=Time.deltaTime;
			// Adds one frame's deltaTime per end of frame, so timerQuest holds seconds since
			// Start.
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}
	public void AddExp(int _exp){
		expGet += _exp;
	}

	/// <summary>
	/// Chest and Enemy checks pass only when no active object with that tag remains; ClearTime
	/// passes when timerQuest is within the amount, e.g. 280 against 300; unlisted objectives give
	/// false.
	/// </summary>
	public bool CheckSubObjective(Objective _objective,int _index){
		if (_objective == Objective.NoStatusEffectClear) {
			if(clearWithStatus)	return true;
		}else if (_objective == Objective.PerfectClear) {
			if(clearWithHP)	return true;	
		}else if (_objective == Objective.PreventMagic) {
			if (preventSpell) return true;
		}else if (_objective == Objective.OpenAllChest) {
			//find Chest
			if (GameObject.FindGameObjectWithTag("Chest")==null) {
				return true;
			}
		}else if (_objective == Objective.SlayAllMonster) {
			if (GameObject.FindGameObjectWithTag("Enemy")==null) {
				return true;
			}
		}else if (_objective == Objective.SlayMonster || _objective == Objective.CollectItem) {
			if (questData.subObjective[_index].amountCurrent >= questData.subObjective[_index].amount) {
				return true;
			}
		}else if (_objective == Objective.ClearTime) {
			if (timerQuest <= questData.subObjective[_index].amount ){
				return true;
			}
		} else if (_objective == Objective.None) {
			return true;
		}
		return false;
	}
	
	public void AddMaterial(string _materialName, int _amount){
		// The pickup popup is shown for every call, before the amount is merged below.
		DisplayItemGet.Instance.AddItemToList(_materialName,_amount,DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(_materialName)].materialIcon);
		// player get meterial name->ask material index->showitemgetdisplay
		for (int i = 0; i < materialGet.Count; i++) {
			if (_materialName == materialGet[i].materialName) {
				materialGet[i].amount +=_amount;
				return;
			}
		}
		
		// A name not yet in the list gets a new entry.
		materialGet.Add(new MaterialGet());
		materialGet[indexMaterialList].materialName = _materialName;
		materialGet[indexMaterialList].amount = _amount;
		indexMaterialList++;
	}

	public void SlayBoss(){
		QuestClear();
		// Marked cleared even if QuestClear returned early.
		questData.mainObjective.isClear = true;
	}

	public void SlayMonster(int _monsterID){
		// A match on the main objective stops here, and only the first matching sub-objective is
		// counted.
		if (questData.mainObjective.objective == Objective.SlayMonster 
		    && _monsterID == questData.mainObjective.objectiveID) {
			questData.mainObjective.amountCurrent++;
			//Check if clear
			if (questData.mainObjective.amountCurrent >= questData.mainObjective.amount) {
				QuestClear();
				questData.mainObjective.isClear = true;
			}
		}else {
			for (int i = 0; i < questData.subObjective.Count; i++) {
				if (				questData.subObjective[i].objective == Objective.SlayMonster 
				    && _monsterID == questData.subObjective[i].objectiveID) {
					questData.subObjective[i].amountCurrent++;
					return;
				}
			}
		}
	}

	public void ToGate(){
		if (questData.mainObjective.objective == Objective.ToGoal) {
			QuestClear();
			questData.mainObjective.isClear = true;
		}
	}
	public void DeleyCollect(){
		Invoke("Collecting",0.5f);
	}
	public void Collecting(){
		if (questData.mainObjective.objective == Objective.CollectItem) {
			questData.mainObjective.amountCurrent++;
			if (questData.mainObjective.amountCurrent >= questData.mainObjective.amount) {
				QuestClear();
				questData.mainObjective.isClear = true;
			}
			// The progress note also appears for the pickup that completes the objective.
			TextDamage.Instance.SpawnText("QuestNote","Collect("+questData.mainObjective.amountCurrent+"/"+ questData.mainObjective.amount+")",GameObject.FindGameObjectWithTag("Player").transform.position);
		}else {
			// Only the first CollectItem sub-objective advances.
			for (int i = 0; i < questData.subObjective.Count;i++ ) {
				if (questData.subObjective[i].objective == Objective.CollectItem) {
					questData.subObjective[i].amountCurrent++;
					TextDamage.Instance.SpawnText("QuestNote","Collect("+questData.subObjective[i].amountCurrent+"/"+ questData.subObjective[i].amount+")",GameObject.FindGameObjectWithTag("Player").transform.position);
					return;
				}
			}
		}
	}

	public void DisableCodeAllEnemy(){
		Invoke("StartDisableCode",1f);
	}
	/// <summary>
	/// Runs one second after DisableCodeAllEnemy, halts updates on every enemy with AIMovement, and
	/// empties the boss HP bar.
	/// </summary>
	public void StartDisableCode () {
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < monsters.Length; i++) {
			if (monsters[i] != null) {
				if(monsters[i].GetComponent<AIMovement>()!=null)
					monsters[i].GetComponent<AIMovement>().DisableUpdateAll();
			}	
		}
		BossHPBar.Instance.SetHpCurrent(0);
	}
	public void CheckSubCondtion(){
		for (int i = 0; i < questData.subObjective.Count; i++) {
			// AddMaterialToBag reads the isClear values written here for sub-objectives 0 and 1.
			questData.subObjective[i].isClear =  CheckSubObjective(questData.subObjective[i].objective,i);
		}
	}


	/// <summary>
	/// Serializable so the materialGet list can be shown and edited in the Inspector.
	/// </summary>
	[System.Serializable]
	public class MaterialGet{
		public string materialName;
		public int amount;
	}
}
