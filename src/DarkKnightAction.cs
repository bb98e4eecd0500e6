/*
 * Runs a boss's move loop on top of AIMovement: once ManageBossQuest.Instance.prepareFight turns
 * false, StartAction takes ActionList's chosen actionState and starts the matching move, and every
 * move ends by calling StartAction again. The AIMovement coroutines are built once as enumerators,
 * so starting one again after StopCoroutine continues it from where it paused; only the animator
 * updater is rebuilt after a cast. Each move writes its effect, spawn point and damage multiple
 * into AIMovement and its hit buff into EnemyStatus, so those shared fields hold whichever move
 * set them last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DarkKnightAction : MonoBehaviour {

	ActionList actionList;
	AIMovement aiMovement;
	EnemyStatus enemyStat;

	void Awake ()
	{
		actionList = GetComponent<ActionList>();
		aiMovement = GetComponent<AIMovement>();
		aiMovement.target = GameObject.FindGameObjectWithTag("Player");
		enemyStat = GetComponent<EnemyStatus>();

		// StartCoroutine and StopCoroutine are later given these same objects, which lets
		// TurnOffChase and the casts stop exactly the loops they started.
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		_couCheckSwitchDirect = aiMovement.CheckSwitchDirection();
		_couAttack = aiMovement.CheckAttack();
		_couFreeMove = aiMovement.FreeMovement();
		_couResetCol = ResetCollider();
	}

	void Start ()
	{
		StartCoroutine(_couUpdateNormalAnim);
		StartCoroutine(WaitingFight());
		// Read after Awake, so it holds the collider size set up in the scene; ResetCollider,
		// TurnOffChase and EnableCode restore to it.
		saveSize = mainCol.size;
	}

	/// <summary>
	/// Toggles the main collider between half size and saveSize every timerReset seconds, e.g.
	/// saveSize (2, 4) gives (1, 2), then (2, 4) again. Because the enumerator is reused, a later
	/// chase resumes at whichever wait it was stopped in.
	/// </summary>
	IEnumerator ResetCollider ()
	{
		while (true) 
		{
			mainCol.size = new Vector2(mainCol.size.x/2, mainCol.size.y/2);
			yield return new WaitForSeconds(timerReset);
			mainCol.size = saveSize;
			yield return new WaitForSeconds(timerReset);
		}
	}

	IEnumerator WaitingFight ()
	{
		while (ManageBossQuest.Instance.prepareFight) 
		{
			yield return new WaitForFixedUpdate();
		}		
		StartAction();
	}

	/// <summary>
	/// Does nothing while the animator is disabled, and if actionState matches none of the names
	/// below no move starts, so the loop stops until StartAction is called again.
	/// </summary>
	public void StartAction ()
	{
		if (!aiMovement._animator.enabled) 
		{
			return;
		}
		actionList.Thinkking();
		if (actionList.actionState == "Chase") 
		{
			Chase();
		}
		else
		if (actionList.actionState == "Lighting") 
		{
			StartCoroutine(DarkLighting());
		}
		else
		if (actionList.actionState == "Teleport") 
		{
			StartCoroutine(Teleport());
		}
		else
		if (actionList.actionState == "RLighting") 
		{
			StartCoroutine(RapidLighting());
		}
		else
		if (actionList.actionState == "Portal") 
		{
			StartCoroutine(DarkPortal());
		}

		else
		if (actionList.actionState == "Stun") 
		{
			StartCoroutine(Stun());
		}
		else
		if (actionList.actionState == "Rest") 
		{
			StartCoroutine(Rest());
		}
	}

	IEnumerator Stun ()
	{
		yield return new WaitForSeconds(actionList.stunTime);
		StartAction();
	}

	/// <summary>
	/// Stun and Rest only wait out ActionList's timers; Rest also refills stamina before the next
	/// choice.
	/// </summary>
	IEnumerator Rest ()
	{
		yield return new WaitForSeconds(actionList.restTime);
		actionList.curStamina = actionList.maxStamina;
		StartAction();
	}

	[HeaderAttribute("Chase Setting")]
	[SpaceAttribute(10)]
	public float chaseTime;

	IEnumerator _couCheckSwitchDirect;
	IEnumerator _couFreeMove;
	IEnumerator _couAttack;
	IEnumerator _couUpdateNormalAnim;

	//Normal attack
	public GameObject effectNAttack;
	public Transform nAttackTrans;
	public float mNAttack;


	public GameObject effectHeal;
	public Transform healTrans;
	/// <summary>
	/// Adds healDamage to HP capped at hpMax, e.g. hp 90, hpMax 100, healDamage 25 gives 100, then
	/// pushes the new percentage to the boss HP bar.
	/// </summary>
	public void AbsorbHP (int healDamage)
	{
		Instantiate(effectHeal,healTrans.transform.position,Quaternion.identity);
		TextDamage.Instance.SpawnText("Heal",healDamage.ToString(),new Vector3(transform.position.x,transform.position.y +2.2f,transform.position.z));
		enemyStat.status.hp += healDamage;
		if (enemyStat.status.hp > enemyStat.hpMax) 
		{
			enemyStat.status.hp =enemyStat.hpMax;
		}
		BossHPBar.Instance.SetHpCurrent(enemyStat.GetPercentHP());
	}
	/// <summary>
	/// Facing, roaming, attacking and collider toggling run together until TurnOffChase fires
	/// chaseTime seconds later.
	/// </summary>
	void Chase ()
	{
		SetNormalAttack();
		aiMovement.target = GameObject.FindGameObjectWithTag("Player");
		StartCoroutine(_couCheckSwitchDirect);
		StartCoroutine(_couFreeMove);
		StartCoroutine(_couAttack);
		StartCoroutine(_couResetCol);
		Invoke("TurnOffChase",chaseTime);
	}

	/// <summary>
	/// Zeroing the controller forces keeps chase momentum out of the next move; the collider
	/// returns to saveSize in case ResetCollider was stopped while halved.
	/// </summary>
	void TurnOffChase ()
	{
		StopCoroutine(_couCheckSwitchDirect);
		StopCoroutine(_couFreeMove);
		StopCoroutine(_couAttack);
		StopCoroutine(_couResetCol);
		mainCol.size = saveSize;
		aiMovement._controller.SetForce(Vector2.zero);
		aiMovement._controller.SetHorizontalForce(0f);
		StartAction();
	}

	void SetNormalAttack ()
	{
		aiMovement.effectAttack = effectNAttack;
		aiMovement.spawnAttackEffect = nAttackTrans;
		aiMovement.multipleAttack = mNAttack;
		enemyStat.atkAddBuff = string.Empty;
		enemyStat.percent = 0f;
		enemyStat.duration = 0f;
	}

	[HeaderAttribute("DLighting Setting")]
	[SpaceAttribute(10)]
	public GameObject magicCircle;
	public Transform lightningTrans;
	public GameObject effectLighting;
	public float lmultipleDamage;
	/// <summary>
	/// Faces the target for 0.2 s, stops the normal animator, casts for 1.5 s, then holds MagicType
	/// 1 for 1.2 s with Stun at percent 50 and duration 2. A new animator updater is started at the
	/// end because the old one was stopped.
	/// </summary>
	IEnumerator DarkLighting ()
	{
		StartCoroutine(_couCheckSwitchDirect);
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_couUpdateNormalAnim);
		StopCoroutine(_couCheckSwitchDirect);
		aiMovement._animator.SetBool("Cast",true);
		Instantiate(magicCircle,transform.position,Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		TextDamage.Instance.SpawnText("Magic","Dark Lighting",new Vector3(transform.position.x,transform.position.y +2.2f,transform.position.z));
		aiMovement._animator.SetBool("Cast",false);
		aiMovement.effectAttack = effectLighting;
		aiMovement.spawnAttackEffect = lightningTrans;
		aiMovement.multipleAttack = lmultipleDamage;
		enemyStat.atkAddBuff = "Stun";
		enemyStat.percent = 50f;
		enemyStat.duration = 2f;
		aiMovement._animator.SetInteger("MagicType",1);
		yield return new WaitForSeconds(1.2f);
		aiMovement._animator.SetInteger("MagicType",0);
		enemyStat.atkAddBuff = string.Empty;
		enemyStat.percent = 0f;
		enemyStat.duration = 0f;
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_couUpdateNormalAnim);
		StartAction();
	}

	[HeaderAttribute("Teleport")]
	[SpaceAttribute(10)]
	public GameObject teleportEffect;
	public List<Transform> teleportTrans = new List<Transform>();
	public GameObject batEffect;
	public float tpmultipleDamage;
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1 can come
	/// up and teleportTrans needs at least one entry. On arrival a bat attack fires from healTrans
	/// and the boss turns toward the target for 0.2 s.
	/// </summary>
	IEnumerator Teleport ()
	{
		yield return new WaitForSeconds(1f);
		TextDamage.Instance.SpawnText("Magic","Teleport",new Vector3(transform.position.x,transform.position.y +2.2f,transform.position.z));
		SoundManagerA.Instance.PlayingSound("Blink");
		Instantiate(teleportEffect,healTrans.transform.position,Quaternion.identity);
		yield return new WaitForSeconds(0.3f);
		int randomTrans = Random.Range(0,teleportTrans.Count);
		Instantiate(teleportEffect,teleportTrans[randomTrans].transform.position,Quaternion.identity);
		transform.position = teleportTrans[randomTrans].transform.position;
		aiMovement.spawnAttackEffect = healTrans;
		aiMovement.multipleAttack = tpmultipleDamage;
		aiMovement.effectAttack = batEffect;
		aiMovement.Attack();
		StartCoroutine(_couCheckSwitchDirect);
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_couCheckSwitchDirect);
		yield return new WaitForSeconds(0.5f);
		StartAction();
	}

	[HeaderAttribute("Lighting")]
	[SpaceAttribute(10)]
	public List<Transform> lightingTransL = new List<Transform>();

	[HideInInspector]
	public List<int>randomLighting = new List<int>();

	[HideInInspector]
	public List<int>numLighting = new List<int>();

	public GameObject lighting;
	public float ltmultipleDamage;
	/// <summary>
	/// Strikes every point of lightingTransL once, in the order SetRandomLighting shuffled, 0.7 s
	/// apart; with three points the strikes take 2.1 s and the whole move about 5.3 s.
	/// </summary>
	IEnumerator RapidLighting ()
	{
		StartCoroutine(_couCheckSwitchDirect);
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_couUpdateNormalAnim);
		StopCoroutine(_couCheckSwitchDirect);
		SetRandomLighting();
		aiMovement._animator.SetBool("Cast",true);
		Instantiate(magicCircle,transform.position,Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		TextDamage.Instance.SpawnText("Magic","Rapid Dark Lighting",new Vector3(transform.position.x,transform.position.y +2.2f,transform.position.z));
		aiMovement._animator.SetBool("Cast",false);
		aiMovement._animator.SetInteger("MagicType",2);
		enemyStat.atkAddBuff = "Stun";
		enemyStat.percent = 40f;
		enemyStat.duration = 2f;
		for (int i = 0; i < lightingTransL.Count; i++) 
		{
			aiMovement.spawnAttackEffect = lightingTransL[randomLighting[i]];
			aiMovement.multipleAttack = ltmultipleDamage;
			aiMovement.effectAttack = lighting;
			aiMovement.Attack();
			yield return new WaitForSeconds(0.7f);			
		}
		yield return new WaitForSeconds(0.5f);
		aiMovement._animator.SetInteger("MagicType",0);
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_couUpdateNormalAnim);
		yield return new WaitForSeconds(1f);
		StartAction();
	}

	/// <summary>
	/// Builds a random permutation of point indices: with 3 points numLighting starts [0, 1, 2];
	/// drawing slot 1 gives [1] and leaves [0, 2], slot 1 again gives [1, 2] and leaves [0], the
	/// last draw gives [1, 2, 0].
	/// </summary>
	void SetRandomLighting ()
	{
		numLighting.Clear();
		randomLighting.Clear();
		for (int i = 0; i < lightingTransL.Count; i++) 
		{
			numLighting.Add(i);
		}
		for (int i = 0; i < lightingTransL.Count; i++) 
		{
			int randomIndex = Random.Range(0,numLighting.Count);
			randomLighting.Add(numLighting[randomIndex]);
			numLighting.RemoveAt(randomIndex);
		}
	}

	[HeaderAttribute("Refresh Collider Setting")]
	[SpaceAttribute(10)]
	public float timerReset;
	public IEnumerator _couResetCol;
	public BoxCollider2D mainCol;
	public Vector2 saveSize;

	[HeaderAttribute("DLighting Setting")]
	[SpaceAttribute(10)]
	public Transform portalTrans;
	public GameObject portal;
	public float pmultipleDamage;
	/// <summary>
	/// Unlike the other casts, direction checking keeps running through the 8 s MagicType 4 phase
	/// and is stopped only at the end.
	/// </summary>
	IEnumerator DarkPortal ()
	{
		StartCoroutine(_couCheckSwitchDirect);
		yield return new WaitForSeconds(0.2f);
		StopCoroutine(_couUpdateNormalAnim);
		aiMovement._animator.SetBool("Cast",true);
		Instantiate(magicCircle,transform.position,Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		TextDamage.Instance.SpawnText("Magic","Dark Portal",new Vector3(transform.position.x,transform.position.y +2.2f,transform.position.z));
		aiMovement._animator.SetBool("Cast",false);
		aiMovement.effectAttack = portal;
		aiMovement.spawnAttackEffect = portalTrans;
		aiMovement.multipleAttack = pmultipleDamage;
		enemyStat.atkAddBuff = string.Empty;
		enemyStat.percent = 0f;
		enemyStat.duration = 0f;
		aiMovement._animator.SetInteger("MagicType",4);
		yield return new WaitForSeconds(8f);
		aiMovement._animator.SetInteger("MagicType",0);
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		StopCoroutine(_couCheckSwitchDirect);
		StartCoroutine(_couUpdateNormalAnim);
		StartAction();
	}

	/// <summary>
	/// Set by DisableCode, so EnableCode acts once per pause and is ignored otherwise.
	/// </summary>
	bool canEnable;
	/// <summary>
	/// Undoes what an interrupted move may leave behind, such as cast flags, the hit buff and the
	/// stopped animator updater, before picking a new move.
	/// </summary>
	public void EnableCode ()
	{
		if (!canEnable) 
		{
			return;
		}
		aiMovement._animator.SetBool("Cast",false);
		aiMovement._animator.SetInteger("MagicType",0);
		enemyStat.atkAddBuff = string.Empty;
		enemyStat.percent = 0f;
		enemyStat.duration = 0f;
		// A chase stopped mid-cycle can leave the collider at half size.
		mainCol.size = saveSize;
		_couUpdateNormalAnim = aiMovement.UpdateAnimator();
		StartCoroutine(_couUpdateNormalAnim);
		StartAction();
		canEnable =false;
	}

	public void DisableCode ()
	{
		// Stops any running move and its helper coroutines, and the pending TurnOffChase, so only
		// EnableCode starts the next move.
		StopAllCoroutines();
		CancelInvoke();
		canEnable =true;
	}
}
