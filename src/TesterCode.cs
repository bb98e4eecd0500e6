/*
 * Lets a typed code change saved game data. OpenCode shows the entry panel, and ConfirmCode runs
 * the label's text and hides the panel. RunCode matches the text against a fixed set of codes.
 * Each code plays a sound, shows a floating caption at the player, then edits materials, the
 * avatar, status points or quest progress. An empty or unlisted code does nothing.
 */
using UnityEngine;

public class TesterCode : MonoBehaviour {

	public static TesterCode Instance;

	public UILabel labelCode;
	public TweenAlpha codeAlpha;

	void Awake(){
		Instance = this;
	}

	public void OpenCode(){
		codeAlpha.PlayForward ();
	}

	public void ConfirmCode(){
		RunCode (labelCode.text);
		codeAlpha.PlayReverse ();
	}

	public void RunCode(string code){
		// Matching is exact and case-sensitive, so any text outside the listed cases falls through
		// the switch with no effect.
		if (code == string.Empty) {
			return;	
		}
		
		switch(code){
		
		// Add 100 Fairy Dust
		case "dust":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "FairyDust Add",GameObject.FindGameObjectWithTag("Player").transform.position);
			DataMaterial.Instance.material[34].ItemAmount += 100;
			break;

		// Male -> Female , Female -> Male
		case "sex":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Gendar Change",GameObject.FindGameObjectWithTag("Player").transform.position);
			// Flips between the two genders, then rebuilds the avatar and refreshes the face
			// sprite so the new look shows at once.
			if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>().gender == PlayerSex.Male){
				GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>().gender = PlayerSex.Female;
			}else{
				GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>().gender = PlayerSex.Male;
			}
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>().SetupAvatar();
			UpdateFace.Instance.FaceUpdate();
			break;

		// Add 100 Point
		case "powerup":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Power Up",GameObject.FindGameObjectWithTag("Player").transform.position);
			GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>().statusPoint += 100;
			break;

		// Add 100 each Item
		case "fullitem":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Unlock Item",GameObject.FindGameObjectWithTag("Player").transform.position);
			// Starts at index 2 and stops before the last entry, so entries 0, 1 and the final one
			// are not raised.
			for(int i = 2 ; i < DataMaterial.Instance.material.Count -1; i++){
				DataMaterial.Instance.material[i].ItemAmount += 100;
			}
			break;

		case "gold":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Add Gold",GameObject.FindGameObjectWithTag("Player").transform.position);
			DataMaterial.Instance.material[0].ItemAmount += 100000;
			break;

		// Unlock Rank 5 and clear All quest at rank5
		case "r5unlock":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Rank5 Clear",GameObject.FindGameObjectWithTag("Player").transform.position);
			// Each rank case marks quests from a fixed start (0, 10, 20, 30, 40) up to the quest
			// count minus an offset that is ten lower for each case, so every range holds Count -
			// 41 entries. With 51 quests, each case covers ten indices and index 50 is never
			// touched. Every marked quest gets 3 stars and is unlocked.
			for(int i = 0 ; i < DataQuest.Instance.dataQuest.Count-41 ; i++){
				DataQuest.Instance.dataQuest[i].starGet = 3;
				DataQuest.Instance.dataQuest[i].isUnlock = true;
			}
			// Material entry 1 is then set to ten above the score of the first entry in that
			// rank's ranking list.
			DataMaterial.Instance.material[1].ItemAmount = RankingBoard.Instance.rank5[0].score + 10;
			break;

		// Unlock Rank 4 and clear All quest at rank4
		case "r4unlock":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Rank4 Clear",GameObject.FindGameObjectWithTag("Player").transform.position);
			for(int i = 10 ; i < DataQuest.Instance.dataQuest.Count-31 ; i++){
				DataQuest.Instance.dataQuest[i].starGet = 3;
				DataQuest.Instance.dataQuest[i].isUnlock = true;
			}
			DataMaterial.Instance.material[1].ItemAmount = RankingBoard.Instance.rank4[0].score + 10;
			break;

		// Unlock Rank 3 and clear All quest at rank3
		case "r3unlock":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Rank3 Clear",GameObject.FindGameObjectWithTag("Player").transform.position);
			for(int i = 20 ; i < DataQuest.Instance.dataQuest.Count-21 ; i++){
				DataQuest.Instance.dataQuest[i].starGet = 3;
				DataQuest.Instance.dataQuest[i].isUnlock = true;
			}
			DataMaterial.Instance.material[1].ItemAmount = RankingBoard.Instance.rank3[0].score + 10;
			break;

		// Unlock Rank 2 and clear All quest at rank2
		case "r2unlock":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Rank2 Clear",GameObject.FindGameObjectWithTag("Player").transform.position);
			for(int i = 30 ; i < DataQuest.Instance.dataQuest.Count-11 ; i++){
				DataQuest.Instance.dataQuest[i].starGet = 3;
				DataQuest.Instance.dataQuest[i].isUnlock = true;
			}
			DataMaterial.Instance.material[1].ItemAmount = RankingBoard.Instance.rank2[0].score + 10;
			break;

		// Unlock Rank 1 and clear All quest at rank1
		case "r1unlock":
			SoundManagerA.Instance.PlayingSound("Ping");
			TextDamage.Instance.SpawnText("Caution", "Rank1 Clear",GameObject.FindGameObjectWithTag("Player").transform.position);
			for(int i = 40 ; i < DataQuest.Instance.dataQuest.Count-1 ; i++){
				DataQuest.Instance.dataQuest[i].starGet = 3;
				DataQuest.Instance.dataQuest[i].isUnlock = true;
			}
			// Unlike the other rank cases, this one sets the value to one below the first rank1
			// score.
			DataMaterial.Instance.material[1].ItemAmount = RankingBoard.Instance.rank1[0].score - 1;
			break;
		}
	}
}
