/*
 * Drives an NPC's spellcasting in two steps. SettingMagic looks up a spell by ID in DataMagic,
 * sets the NPC's cast pose and busy flag, and starts a coroutine that clears both after the pose
 * timer. ActiveMagic, called separately, then produces the effect of the entry stored in
 * indexActive. Attack spells spawn a prefab and configure its bullet component. Buff spells add a
 * buff through PlayerBuff. Recover spells spawn an effect and heal the player's character, with
 * amounts from CalculateMagicDamage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CastingNPC : MonoBehaviour {

	//Game Object
	public GameObject magicOBJ;

	/// <summary>
	/// Spawn points indexed by a spell's spawnNumber; Recover spells always use index 1, so that
	/// case needs at least two entries.
	/// </summary>
	public Transform[] tranformBullet;

	//Object reference
	private NPCBehavior _npcBehavior;
	private CharacterBehavior _characterBehavior;
	/// <summary>
	/// Index into DataMagic.Instance.activeMagic, written by SettingMagic and read by ActiveMagic;
	/// it keeps its last value after the cast ends.
	/// </summary>
	public int indexActive;

	void Start () {
		// Needs an object tagged "Player" with a CharacterBehavior when the scene starts; buff
		// effects spawn at it and Recover spells heal it.
		_characterBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
        _npcBehavior = GetComponent<NPCBehavior>();	
	}	

	public void SettingMagic(int _magicID){
		
        // Requests during an active cast are ignored, so indexActive cannot change mid-pose.
        if (_npcBehavior.activeMagic)
            return;

		indexActive = DataMagic.Instance.ConvertIDToIndex(_magicID, "Active");
		_npcBehavior.castType = DataMagic.Instance.activeMagic[indexActive].pose;
		_npcBehavior.activeMagic = true;
		// The busy flag stays set until this coroutine finishes, blocking further casts for
		// poseTimer seconds.
		StartCoroutine(WaitActiveMagic(DataMagic.Instance.activeMagic[indexActive].poseTimer));
	}

    public void ActiveMagic() {
        TextDamage.Instance.SpawnText("Magic", DataMagic.Instance.activeMagic[indexActive].magicName, transform.position);

        if (DataMagic.Instance.activeMagic[indexActive].magicType == DataMagic.MagicType.Attack) {
            //casting effect character
            magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
            // spawnNumber selects which spawn point in tranformBullet the prefab appears at.
            GameObject go = Instantiate(magicOBJ, tranformBullet[DataMagic.Instance.activeMagic[indexActive].spawnNumber].position, Quaternion.identity) as GameObject;
            //Pass value
            if (go.gameObject.GetComponent<GroupMagicBullet>() != null) {
                // Components are checked in order: GroupMagicBullet on the root, then MagicBullet
                // on the root, then MagicBullet in children. Only the first match is configured;
                // with none, the object spawns unconfigured.
                go.gameObject.GetComponent<GroupMagicBullet>().isRight = _npcBehavior._isFacingRight;
                go.gameObject.GetComponent<GroupMagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                go.gameObject.GetComponent<GroupMagicBullet>().ownAttack = PlayerBuff.Instance.gameObject;
                // Buff fields are copied only when the entry names a buff.
                if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty) {
                    go.gameObject.GetComponent<GroupMagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                    go.gameObject.GetComponent<GroupMagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                    // The percent is floored, so 12.9 becomes 12.
                    go.gameObject.GetComponent<GroupMagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff);
                }
                 // Damage is rolled once here, so every hit from this bullet shares one random
                 // value.
                 go.gameObject.GetComponent<GroupMagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage,DataMagic.Instance.activeMagic[indexActive].multipleDamage);                
            } else if (go.gameObject.GetComponent<MagicBullet>() != null) {
                go.gameObject.GetComponent<MagicBullet>().isRight = _npcBehavior._isFacingRight;
                go.gameObject.GetComponent<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                go.gameObject.GetComponent<MagicBullet>().ownAttack = PlayerBuff.Instance.gameObject;
                if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty) {
                    go.gameObject.GetComponent<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                    go.gameObject.GetComponent<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                    go.gameObject.GetComponent<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff);
                }
                 go.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage,DataMagic.Instance.activeMagic[indexActive].multipleDamage);                
            } else if (go.gameObject.GetComponentInChildren<MagicBullet>() != null) {
                go.gameObject.GetComponentInChildren<MagicBullet>().isRight = _npcBehavior._isFacingRight;
                go.gameObject.GetComponentInChildren<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                go.gameObject.GetComponentInChildren<MagicBullet>().ownAttack = PlayerBuff.Instance.gameObject;
                if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty) {
                    go.gameObject.GetComponentInChildren<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                    go.gameObject.GetComponentInChildren<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                    go.gameObject.GetComponentInChildren<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff);
                }
                 go.gameObject.GetComponentInChildren<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage,DataMagic.Instance.activeMagic[indexActive].multipleDamage);                
            }
        } else if(DataMagic.Instance.activeMagic[indexActive].magicType == DataMagic.MagicType.Buff) {
            // Buff spells act only when spawnNumber is 1; any other value does nothing.
            if (DataMagic.Instance.activeMagic[indexActive].spawnNumber == 1) {
                if (DataMagic.Instance.activeMagic[indexActive].magicOBJ != null) {
                    magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
                    Instantiate(magicOBJ, _characterBehavior.transform.position, Quaternion.identity);
                }

                // A new buff is added only when FindOldBuff returns false.
                if (PlayerBuff.Instance.FindOldBuff(DataMagic.Instance.activeMagic[indexActive].magicName, DataMagic.Instance.activeMagic[indexActive].buffDuration)) {
                    //do nothing
                } else {
                    PlayerBuff.Instance.AddBuff(DataMagic.Instance.activeMagic[indexActive].magicName, DataMagic.Instance.activeMagic[indexActive].buffDuration, indexActive);                    
                }
            }
        } else if(DataMagic.Instance.activeMagic[indexActive].magicType == DataMagic.MagicType.Recover) {
            if (DataMagic.Instance.activeMagic[indexActive].spawnNumber == 1) {
                //SpawnMagic
                magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
                // Always spawns at tranformBullet[1], whatever spawnNumber is set to.
                Instantiate(magicOBJ, tranformBullet[1].position, Quaternion.identity);
                 //Apply HP recovery
                if (DataMagic.Instance.activeMagic[indexActive].buffStat.hp > 0) {
                    // buffStat.hp only gates the heal; the amount uses the damage formula with
                    // baseDamage and multipleDamage.
                    int healValue = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage);
                    TextDamage.Instance.SpawnText("Heal", healValue.ToString(), _characterBehavior.transform.position);
                    _characterBehavior.Healing(healValue);
                }
            }
        }
    }

	/// <summary>
	/// Counts time down by Time.deltaTime once per frame. A time of zero or less resets castType
	/// and the flag without waiting a frame.
	/// </summary>
	IEnumerator WaitActiveMagic(float time){
		while (time > 0f) {
			time -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
		}
		_npcBehavior.activeMagic = false;
		_npcBehavior.castType = 0;
		yield return null;
	}

    /// <summary>
    /// Example: attack 10, multiple 1.5, base 20 gives 10*2*1.5+20 = 50, scaled to 40–60 and
    /// truncated to int. When both inputs are zero it returns 0 without rolling.
    /// </summary>
    public int CalculateMagicDamage(float _baseDamage, float _multipleDmg) {
        //damage = ((attack*2)*multiple)+Base, then random(80-120%)
        if (_baseDamage == 0 && _multipleDmg == 0) {
            return 0;
        }
        float damage = ((_npcBehavior.attack * 2f) * _multipleDmg) + _baseDamage;
        damage *= Random.Range(0.8f, 1.2f);
        return (int)damage;
    }
}
