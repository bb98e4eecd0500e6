/*
 * Tracks an enemy's HP, elemental affinities and status ailments, and turns each hit into damage,
 * an ailment roll and, at zero HP, death handling. TakeDamage is the entry point: it gets damage
 * from CalculateDamage, updates the normal or boss HP bar, rolls an ailment into EnemyBuff, adds
 * to the attacker's burst gauge, and then either calls DestroyObject or starts the hit Flicker.
 * The stun, freeze, hex and burn flags and abnormalColor are read here to block ailments, double
 * damage and pick the resting colour. Burn ticks run through StartBurn and StopBurn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyStatus : MonoBehaviour, CanTakeDamage
{
	private Color initialColor;
	public int enemyID;
	public string enemyName;
	public Status status;
	public string attackMagicType;
	public bool normalAtkBuff;
	public string atkAddBuff;
	public float percent;
	public float duration;
	/// <summary>
	/// weakElement and resistElement are compared with the typeMagic string to pick the damage
	/// multiplier; weakElement also blocks Burn when it is "Water" and Freeze when it is "Earth".
	/// </summary>
	public string weakElement;
	public string resistElement;
	public int expGive;
	public float enemyHigh;
	public List<GameObject> effectEnemy;
	public bool moveAnimation;
	public bool attackAnimation;
	[HideInInspector]
	public bool stun;
	[HideInInspector]
	public bool freeze;
	[HideInInspector]
	public bool hex;
	[HideInInspector]
	public bool burn;
	[HideInInspector]
	public Color abnormalColor = Color.white;
	public DetectEnemyTutorial tutorEnemy;

	public bool isBoss;
	public bool isKing;

	public KingSlimeAction ksAction;
	public SkeletonKingAction skAction;
	public WendigoAction wdgAction;
	public GryphonAction gryAction;
	public LavalonAction lavaAction;
	public HKnightAction hknightAction;
	public GoldenGryphonAction ggryAction;
	public FreezalonAction freezeAction;
	public DarkKnightAction dknightAction;
	public RovenAction rovenAction;

	[HideInInspector]
	public int hpMax;
	EnemyBuff enemyBuff;

	/// <summary>
	/// Set once the king has been defeated; TakeDamage then returns at once, so the enemy ignores
	/// all further hits.
	/// </summary>
	bool rovenCheck;
	/// <summary>
	/// Guards DestroyObject so its death handling runs once, even when a hit and a burn tick both
	/// bring hp to zero.
	/// </summary>
	bool checkDead;
	AIMovement aiMovement;
	void Start()
	{
		aiMovement = GetComponent <AIMovement>();

		initialColor = GetComponent<Renderer>().material.color;
		hpMax = status.hp;
		enemyBuff = GetComponent<EnemyBuff>();
	}

	[System.Serializable]
	public class Status
	{
		public int hp;
		public int at;
		public int df;
	}

	/// <summary>
	/// With heroAt of zero or less there is no damage, hit effect or HP bar update, but the ailment
	/// roll, burst gauge and death check still run. The int percent parameter, not the percent
	/// field, is the ailment chance.
	/// </summary>
	public void TakeDamage(int heroAt, GameObject instigator, string typeMagic, string abnormal, int percent, float duration, string hitEffect, GameObject ownAttack)
	{
		if(rovenCheck)
		{
			return ;
		}
		if(heroAt > 0)
		{
			EffectManager.Instance.PlayingEffect("HitEffect", transform.position);
			if(hitEffect != string.Empty)
			{
				EffectManager.Instance.PlayingEffect(hitEffect, transform.position);
			}
			// A hit on a frozen enemy sets the Freeze buff's countDurationBuff to 0.01, and with
			// DataMagic.Instance.iceCracker set the hit uses the Crack multiplier instead of its
			// own element.
			if(freeze)
			{
				enemyBuff.buff[enemyBuff.FindBuffIndex("Freeze")].countDurationBuff = 0.01f;
				if (DataMagic.Instance.iceCracker)
				{
					status.hp -= CalculateDamage(heroAt, true, "Crack"); // break Ice Effect
				}
				else
				{
					
					status.hp -= CalculateDamage(heroAt, true, typeMagic);
				}
			}
			else
			{
				
				status.hp -= CalculateDamage(heroAt, true, typeMagic);
			}

			if (!isBoss)
			{
				NormalEnemyGuage.Instance.ShowHPText(enemyName, enemyID, gameObject, enemyHigh); // show Text And HPBar
				NormalEnemyGuage.Instance.SetPercentHP(ConvertGuage(status.hp, hpMax)); // Set HP Bar
			}
			else
			{
				BossHPBar.Instance.SetHpCurrent(GetPercentHP());
			}
		}
		// An "All" ailment reaches CheckResistAbnormal unchanged and matches none of its cases, so
		// it is never blocked; it is then replaced by Stun, Burn or Freeze, each with a fixed
		// duration that overrides the one passed in.
		if(!CheckResistAbnormal(abnormal) && abnormal != string.Empty )
		{
			if (abnormal == "All")
			{
				int rand = UnityEngine.Random.Range(0,3);
				if (rand == 0)
				{
					abnormal = "Stun";
					duration = 1.5f;
				}
				else if (rand == 1)
				{
					abnormal = "Burn";
					duration = 2f;
				}
				else if (rand == 2)
				{
					abnormal = "Freeze";
					duration = 10f;
				}
			}
				
			// Random.Range on ints excludes the upper bound, so a normal enemy rolls 0 to 99 and
			// the ailment lands when the roll is below percent: percent 60 succeeds 60 times in
			// 100. A boss subtracts a second roll of 0 to 49, so both rolls must sum below
			// percent.
			int calPercent;
			if(isBoss)
			{
				calPercent = percent - UnityEngine.Random.Range(0,100) - UnityEngine.Random.Range(0,50);
			}
			else
			{
				calPercent = percent -UnityEngine.Random.Range(0,100);
			}

			if(calPercent > 0)
			{
				enemyBuff.AddBuff(abnormal,duration);
			}
		}

		if (ownAttack != null)
		{
			// Random.Range(1,3) gives 1 or 2 burst points, only when the attacker has a
			// CharacterBehavior.
			if(ownAttack.GetComponent<CharacterBehavior>() != null) 
			{
				ownAttack.GetComponent<CharacterBehavior>().AddBurstGuage(UnityEngine.Random.Range(1,3)); // แสงเวทสะสม
			}
		}

		if(status.hp <= 0)
		{
			
			status.hp = 0;

			DestroyObject();

			return;
		}


		if (!hex)
		{
			Color flickerColor = new Color32 (255, 100, 100, 255);
			StartCoroutine (Flicker (initialColor, flickerColor, 0.02f));
		}
	}

	/// <summary>
	/// Returns true when the new ailment is blocked. Burn, Freeze, Stun and Hex each exclude the
	/// other three while those are active, and an enemy weak to Water takes no Burn and one weak to
	/// Earth no Freeze.
	/// </summary>
	bool CheckResistAbnormal(string _abnormal)
	{
		if(_abnormal == "Burn")
		{
			if( freeze || stun || hex || weakElement == "Water")
			{

				return true;
			}
		}
		else if(_abnormal == "Freeze")
		{
			if( burn || stun || hex || weakElement == "Earth")
			{
				return true;
			}
		}
		else if(_abnormal == "Stun")
		{
			if( freeze || burn || hex)
			{
				return true;
			}
		}
		else if(_abnormal == "Hex")
		{
			if( freeze || stun || burn)
			{
				return true;
			}
		}
		else
		{
			if(_abnormal == "Burn" && weakElement == "Water")
			{
				return true;
			}
			else if(_abnormal == "Freeze" && weakElement == "Earth")
			{
				return true;
			}
		}


		return false;
	}
	
	/// <summary>
	/// Every branch floors (attack minus df) times a random multiplier, doubles it when hexed,
	/// raises it to at least 1 and optionally shows it in that branch's text style; "Return" uses
	/// the attack as is. Example: attack 50, df 20 and an unlisted element give 30 times 0.8 to
	/// 1.2, so 24 to 36, or 48 to 72 hexed. Crack, Return and Critical are checked before
	/// weakElement, and weakElement before resistElement.
	/// </summary>
	public int CalculateDamage(int _heroAtk, bool showDmg, string typeMagic)
	{
		int damage;
		if(typeMagic == "Crack")
		{
			damage = Mathf.FloorToInt((_heroAtk - status.df) * UnityEngine.Random.Range(1.3f,1.4f)); // break Ice Effect
			if(hex)
			{
				damage *= 2;
			}
			if (damage <= 0)
			{
				damage = 1;
			}
			if(showDmg)
			{
				TextDamage.Instance.SpawnText("Damage-Weak", damage.ToString(), transform.position);
			}
		}
		else if(typeMagic == "Return")
		{
			damage = _heroAtk;
			if(hex)
			{
				damage *= 2;
			}
			if (damage <= 0)
			{
				damage = 1;
			}
			if(showDmg)
			{
				TextDamage.Instance.SpawnText("Damage", damage.ToString(), transform.position);
			}
		}
		else if (typeMagic == "Critical")
		{
			damage = Mathf.FloorToInt((_heroAtk - status.df) * UnityEngine.Random.Range(1.9f,2.1f));
			if(hex)
			{
				damage *= 2;
			}
			if (damage <= 0)
			{
				damage = 1;
			}
			if(showDmg)
			{
				TextDamage.Instance.SpawnText("Damage-Critical", damage.ToString(), transform.position);
			}
		}
		else if(typeMagic == weakElement)
		{

			damage =  Mathf.FloorToInt((_heroAtk - status.df) * UnityEngine.Random.Range(1.2f,1.8f));
			if(hex)
			{
				damage *= 2;
			}
			if (damage <= 0)
			{
				damage = 1;
			}
			if(showDmg)
			{
				TextDamage.Instance.SpawnText("Damage-Weak", damage.ToString(), transform.position);
			}
		}
		else if(typeMagic == resistElement)
		{
			damage = Mathf.FloorToInt((_heroAtk - status.df) * UnityEngine.Random.Range(0.4f,0.8f));
			if(hex)
			{
				damage *= 2;
			}
			if (damage <= 0)
			{
				damage = 1;
			}
			if(showDmg)
			{
				TextDamage.Instance.SpawnText("Damage-Resist", damage.ToString(), transform.position);
			}
		}
		else
		{
			damage = Mathf.FloorToInt((_heroAtk - status.df) * UnityEngine.Random.Range(0.8f,1.2f));
			if(hex)
			{
				damage *= 2;
			}
			if (damage <= 0)
			{
				damage = 1;
			}
			if(showDmg)
			{
				TextDamage.Instance.SpawnText("Damage", damage.ToString(), transform.position);
			}

		}
		

		return damage;
	}

	/// <summary>
	/// Alternates the base colour and flickerColor ten times, waiting flickerSpeed after each, so
	/// 0.02 gives about 0.4 seconds of flashing. The base colour is abnormalColor while it is not
	/// white, otherwise the Start colour, so an ailment tint survives the flash. At the end,
	/// collision between layer 9 and layers 12 and 13 is turned back on.
	/// </summary>
	IEnumerator Flicker(Color initialColor, Color flickerColor, float flickerSpeed) 
	{

		if(status.hp <= 0) StopCoroutine("Flicker");

		for (int i = 0; i < 10; i++)
		{
			
			if(abnormalColor == Color.white)
			{
				GetComponent<Renderer>().material.color = initialColor;
			}
			else
			{
				GetComponent<Renderer>().material.color = abnormalColor;
			}
			yield return new WaitForSeconds(flickerSpeed);
			GetComponent<Renderer>().material.color = flickerColor;
			yield return new WaitForSeconds(flickerSpeed);
		}
		if(abnormalColor == Color.white)
		{
			GetComponent<Renderer>().material.color = initialColor;
		}
		else
		{
			GetComponent<Renderer>().material.color = abnormalColor;
		}

		Physics2D.IgnoreLayerCollision(9, 12, false);
		Physics2D.IgnoreLayerCollision(9, 13, false);
		
	}

	/// <summary>
	/// A normal enemy grants exp, counts the kill, drops items and is destroyed after 0.05 seconds;
	/// a boss that is not a king hands its drops, position and exp to ManageBossQuest and is
	/// destroyed at once; a king stays in the scene, plays Defeat, marks the player immuneQuest and
	/// sets rovenCheck.
	/// </summary>
	public void DestroyObject()
	{

		if(checkDead) return;
		checkDead = true;

		if(aiMovement.bullet != null) Destroy(aiMovement.bullet);


		if(!isBoss)
		{
			GameObject effect = EffectManager.Instance.PlayingEffectRe("DeadEffect", transform.position);
			effect.transform.localScale = transform.localScale;

			QuestManage.Instance.AddExp(expGive);
			QuestManage.Instance.SlayMonster(enemyID);
			
			if(GetComponent<ItemDrop>() != null) GetComponent<ItemDrop>().SetItemDrop(); // drop item 
			
			StopAllCoroutines();
			enemyBuff.RemoveAllBuff();
			
			if(tutorEnemy != null) tutorEnemy.CheckIsDead();
			
			Destroy(gameObject,0.05f);
		}
		else if(isBoss && !isKing)
		{
			GameObject effect = EffectManager.Instance.PlayingEffectRe("BossDeadEffect", transform.position);
			effect.transform.localScale = transform.localScale;

			ManageBossQuest.Instance.PlayBossDeadEffect();
			SendBossDeadValue();

			StopAllCoroutines(); // false สถานะ
			enemyBuff.RemoveAllBuff(); // false สถานะ
			Destroy(gameObject);
		}
		else if(isBoss && isKing)
		{
			if(!rovenCheck)
			{
				GetComponent<Renderer>().material.color = initialColor;
			
				GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior> ().immuneQuest = true; 

				ManageBossQuest.Instance.PlayBossDeadEffect();
				SendBossDeadValue();

				enemyBuff.RemoveAllBuff();

				StopAllCoroutines(); // false สถานะ
				GetComponent<AIMovement>().ResetForce();
				
				GetComponent<RovenAction>().RovenLose();
				GetComponent<Animator>().SetBool("Defeat", true);
				rovenCheck = true;
			
			}
		}

	}

	/// <summary>
	/// Copies this object's ItemDrop list, position and exp into ManageBossQuest, so the boss needs
	/// an ItemDrop component.
	/// </summary>
	public void SendBossDeadValue()
	{
		ManageBossQuest.Instance.itemDrop.itemDropList = GetComponent<ItemDrop>().itemDropList;
		ManageBossQuest.Instance.lastPosition = transform.position;
		ManageBossQuest.Instance.expGive = expGive;

	}

	public float GetPercentHP()
	{
		return ConvertGuage(status.hp, hpMax);
	}

	/// <summary>
	/// Returns current over max as a 0 to 1 fraction for the HP bars, with negatives clamped to 0:
	/// 25 of 100 gives 0.25, and -5 of 100 gives 0.
	/// </summary>
	float ConvertGuage(float curValue , float maxValue)
	{
		float percentToReturn = curValue/maxValue;
		if(percentToReturn < 0)
		{
			percentToReturn = 0;
		}
		return percentToReturn;
	}

	/// <summary>
	/// Burn damage ticks once a second, starting one second after this call; StopBurn cancels it,
	/// and AbnormalBurn cancels itself once hp reaches zero.
	/// </summary>
	public void StartBurn()
	{
		InvokeRepeating("AbnormalBurn",1,1);
	}

	public void StopBurn()
	{
		CancelInvoke("AbnormalBurn");
	}

	public void AbnormalBurn() 
	{
		if(status.hp <= 0)
		{
			CancelInvoke("AbnormalBurn");
			return;
		}
		// Each tick takes 2% of hpMax, at least 1: hpMax 120 loses 2 per tick, and hpMax 30 loses
		// 1.
		status.hp -= CalculateMaxHPDamage(0.02f, true);
		

		if(isBoss)
		{
			BossHPBar.Instance.SetHpCurrent(GetPercentHP());
		}
		else
		{
			NormalEnemyGuage.Instance.ShowHPText(enemyName, enemyID, gameObject, enemyHigh); 
			NormalEnemyGuage.Instance.SetPercentHP(ConvertGuage(status.hp, hpMax));
		}

		if(status.hp <= 0)
		{
			status.hp = 0;
			CancelInvoke("AbnormalBurn");
			DestroyObject();

			return;
		}
	}

	public int  CalculateMaxHPDamage(float percent, bool showDmg)
	{
		int damage = Mathf.FloorToInt(hpMax * percent);
		if (damage <= 0)
		{
			damage = 1;
		}

		if (showDmg)
		{
			TextDamage.Instance.SpawnText("Damage", damage.ToString(), transform.position);
		}

		return damage;
	}

	/// <summary>
	/// Calls EnableCode on only the first assigned boss action in the listed order, and does
	/// nothing for a non-boss or while the Player-tagged character is dead; DisableCodeBoss uses
	/// the same order without the dead check.
	/// </summary>
	public void EnableCodeBoss()
	{
		if(!isBoss) return;
		if(GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>().BehaviorState.IsDead) return;

		if(ksAction != null)
		{
			ksAction.EnableCode();
			return;
		}
		else if(skAction != null)
		{
			skAction.EnableCode();
			return;
		}
		else if(wdgAction != null)
		{
			wdgAction.EnableCode();
			return;
		}
		else if(gryAction != null)
		{
			gryAction.EnableCode();
			return;
		}
		else if(lavaAction!= null)
		{
			lavaAction.EnableCode();
			return;
		}
		else if(hknightAction!= null)
		{
			hknightAction.EnableCode();
			return;
		}
		else if(ggryAction!= null)
		{
			ggryAction.EnableCode();
			return;
		}
		else if(freezeAction!= null)
		{
			freezeAction.EnableCode();
			return;
		}
		else if(dknightAction!= null)
		{
			dknightAction.EnableCode();
			return;
		}
		else if(rovenAction!= null)
		{
			rovenAction.EnableCode();
			return;
		}
	}

	public void DisableCodeBoss()
	{
		if(!isBoss) return;
		
		if(ksAction != null)
		{
			ksAction.DisableCode();
			return;
		}
		else if(skAction != null)
		{
			skAction.DisableCode();
			return;
		}
		else if(wdgAction != null)
		{
			wdgAction.DisableCode();
			return;
		}
		else if(gryAction != null)
		{
			gryAction.DisableCode();
			return;
		}
		else if(lavaAction!= null)
		{
			lavaAction.DisableCode();
			return;
		}
		else if(hknightAction!= null)
		{
			hknightAction.DisableCode();
			return;
		}
		else if(ggryAction!= null)
		{
			ggryAction.DisableCode();
			return;
		}
		else if(freezeAction!= null)
		{
			freezeAction.DisableCode();
			return;
		}
		else if(dknightAction!= null)
		{
			dknightAction.DisableCode();
			return;
		}
		else if(rovenAction!= null)
		{
			rovenAction.DisableCode();
			return;
		}
	}
}


public static class ExtensionMethods
{
	/// <summary>
	/// Scans the Animator's parameters linearly and needs both name and type to match, so a
	/// same-named parameter of another type gives false.
	/// </summary>
	public static bool HasParameterOfType(this Animator self, string name, AnimatorControllerParameterType type)
	{
		var parameters = self.parameters;
		foreach (var currParam in parameters)
		{
			if (currParam.type == type && currParam.name == name)
			{
				return true;
			}
		}
		return false;
	}
}
