using UnityEngine;
using System.Collections;
using System.Reflection;

/// <summary>
/// The player: stats in Status blocks and their totals, HP/MP, damage and healing, the burst gauge,
/// experience and levels, burn and death, and the moves that input and spells call, made through
/// the CorgiController. summaryStat hp and mp are the current values, capped at hpMax and mpMax.
/// </summary>
public class CharacterBehavior : MonoBehaviour, CanTakeDamage
{
	[System.Serializable]
	public class CharacterBehaviorState
	{
		public bool IsDead;
		public bool Immune;
		public bool Casting;
		public bool ActiveMagic;
		public int CastType;
		public bool Dashing;
		public bool Diving;
		public bool Smash;
		public bool AbnormalCantMove;
		public int NumberOfJumpsLeft;
		public bool CanJump = true;
		public bool CanMelee = true;
		public bool CanMoveFreely = true;
		public bool CanJetpack = true;
		public bool Jetpacking;
		public float JetpackFuelDurationLeft;
		public bool LadderClimbing;
		public float LadderClimbingSpeed;
		public bool LadderColliding;
		public bool LadderTopColliding;
		public bool MeleeAttacking;
		public bool InDialogueZone;
		public DialogueZone CurrentDialogueZone;
	}

	[System.Serializable]
	public class CharacterBehaviorPermissions
	{
		public bool JetpackEnabled = true;
	}

	public CharacterBehaviorState BehaviorState = new CharacterBehaviorState();
	public CharacterBehaviorPermissions Permissions = new CharacterBehaviorPermissions();

	[Header("Profile")]
	public string playerName;
	public float level = 1;
	public float totalExp;
	public int statusPoint;
	public float playTime;
	/// <summary>Status points a level-up gives, as many as a new character starts with.</summary>
	public int pointPerLevel = 5;

	[Header("Status")]
	public Status mainStat = BaseStatus();
	public Status equipStat = new Status();
	public Status buffStat = new Status();
	public Status passiveStat = new Status();
	public Status summaryStat = new Status();
	public Status.FairyBoost fairyBoost = new Status.FairyBoost();
	public int hpMax;
	public int mpMax;

	// The creation values of CreateCharacter; ResetStatus returns every point spent above them.
	public int defHP = 50;
	public int defMP = 25;
	public int defAT = 5;
	public int defDF = 5;
	public int defMG = 5;

	[Header("Burst")]
	public float burstGuage;
	public bool canUseBurst = true;

	[Header("HUD")]
	public UISprite hpGuage;
	public UISprite mpGuage;
	public UILabel hpText;
	public UILabel mpText;
	public UISprite burst;

	[Header("Moves")]
	public float WalkSpeed = 6f;
	public float RunSpeed = 10f;
	public float JumpForce = 12f;
	public float DashForce = 20f;
	public float DashDuration = 0.2f;
	public float SmashForce = 25f;
	public float LadderSpeed = 3f;
	public TeleportCheck teleportCheck;

	[HideInInspector] public bool isAttack;
	[HideInInspector] public bool immuneQuest;
	[HideInInspector] public Color _abNormalColor = Color.white;
	[HideInInspector] public bool _isFacingRight = true;
	[HideInInspector] public CorgiController _controller;
	[HideInInspector] public GatheringDetect gathering;

	Animator _animator;
	float _horizontalMove;
	float _verticalMove;
	bool _running;
	bool _wasClimbing;
	bool _passingLadderTop;
	float _defaultGravity;

	void Awake()
	{
		// The player lives on through scene loads; LoadNextScene removes it by name when the game
		// goes back to the title.
		DontDestroyOnLoad(gameObject);
		_controller = GetComponent<CorgiController>();
		_animator = GetComponent<Animator>();
		gathering = GetComponentInChildren<GatheringDetect>(true);
		_defaultGravity = _controller.Parameters.Gravity;
	}

	void Start()
	{
		GameManager.Instance.Player = this;
		UpdateAttribute();
		UpdateHUD();
		// A player fresh from the title, in a new game or a continued one, reads its slot once the
		// scene's data objects are up.
		if (VariableStatic.isSpawnPlayer)
		{
			StartCoroutine(LoadSavedGame());
		}
	}

	IEnumerator LoadSavedGame()
	{
		while (SaveData.Instance == null || DataMagic.Instance == null || DataQuest.Instance == null || DataNPC.Instance == null
			|| DataFairy.Instance == null || DataItem.Instance == null || RankingBoard.Instance == null)
		{
			yield return null;
		}
		VariableStatic.loadGame = false;
		VariableStatic.isSpawnPlayer = false;
		SaveData.Instance.LoadData();
		UpdateAttribute();
		RefilHPMP();
	}

	void Update()
	{
		playTime += Time.deltaTime;

		// Stick down on a ladder's top climbs down through its platform: collisions stay off until
		// the player has left the top's trigger below it.
		bool climbDown = BehaviorState.LadderTopColliding && _verticalMove < -0.1f;
		if ((BehaviorState.LadderColliding && Mathf.Abs(_verticalMove) > 0.1f || climbDown) && !BehaviorState.IsDead)
		{
			BehaviorState.LadderClimbing = true;
			BehaviorState.CanMoveFreely = false;
			if (climbDown)
			{
				_controller.CollisionsOff();
				_passingLadderTop = true;
			}
		}
		if (_passingLadderTop && !BehaviorState.LadderTopColliding)
		{
			_passingLadderTop = false;
			_controller.CollisionsOn();
		}
		if (BehaviorState.LadderClimbing && !BehaviorState.LadderColliding && !BehaviorState.LadderTopColliding)
		{
			// Leaving the ladder ends the climb.
			BehaviorState.LadderClimbing = false;
			BehaviorState.CanMoveFreely = true;
		}
		if (BehaviorState.LadderClimbing)
		{
			// A climbing player holds on: no gravity, and the stick sets the climb speed.
			_controller.Parameters.Gravity = 0;
			BehaviorState.LadderClimbingSpeed = _verticalMove * LadderSpeed;
			_controller.SetVerticalForce(BehaviorState.LadderClimbingSpeed);
		}
		else if (_wasClimbing)
		{
			ResetGravity();
		}
		_wasClimbing = BehaviorState.LadderClimbing;

		if (CanWalk())
		{
			_controller.SetHorizontalForce(_horizontalMove * (_running ? RunSpeed : WalkSpeed));
		}
		else if (!BehaviorState.Dashing && !BehaviorState.Smash)
		{
			// A player who cannot walk stands still; a dash or a smash sets its own force.
			_controller.SetHorizontalForce(0f);
		}

		// The pose parameters, as the partner NPC sets them.
		CorgiTools.UpdateAnimatorBool(_animator, "Grounded", _controller.State.IsGrounded);
		CorgiTools.UpdateAnimatorInteger(_animator, "CastType", BehaviorState.CastType);
		CorgiTools.UpdateAnimatorBool(_animator, "ActiveMagic", BehaviorState.ActiveMagic);
	}

	bool CanWalk()
	{
		return !BehaviorState.IsDead && !BehaviorState.AbnormalCantMove && !BehaviorState.Dashing && !BehaviorState.Smash
			&& !BehaviorState.Casting && !BehaviorState.ActiveMagic && BehaviorState.CanMoveFreely && GameManager.Instance.CanMove;
	}

	static Status BaseStatus()
	{
		Status s = new Status();
		foreach (FieldInfo f in typeof(Status.ElementEnchance).GetFields())
		{
			// Multipliers and speeds start at 1; reductions and resists start at 0.
			if (!f.Name.EndsWith("MpDec") && !f.Name.EndsWith("Resist"))
			{
				f.SetValue(s.elementEnchance, 1f);
			}
		}
		return s;
	}

	/// <summary>
	/// Rebuilds the totals: every block adds to at, df, mg and the element values, the maxima are
	/// the sums of hp and mp, and the selected fairy adds its bonus. A player at full HP or MP stays
	/// full; otherwise the current value is only capped at the new maximum.
	/// </summary>
	public void UpdateAttribute()
	{
		bool fullHP = summaryStat.hp >= hpMax;
		bool fullMP = summaryStat.mp >= mpMax;
		Status[] blocks = { mainStat, equipStat, buffStat, passiveStat };

		hpMax = 0; mpMax = 0;
		summaryStat.at = 0; summaryStat.df = 0; summaryStat.mg = 0;
		summaryStat.elementEnchance = new Status.ElementEnchance();
		foreach (Status s in blocks)
		{
			hpMax += s.hp;
			mpMax += s.mp;
			summaryStat.at += s.at;
			summaryStat.df += s.df;
			summaryStat.mg += s.mg;
			foreach (FieldInfo f in typeof(Status.ElementEnchance).GetFields())
			{
				f.SetValue(summaryStat.elementEnchance, (float)f.GetValue(summaryStat.elementEnchance) + (float)f.GetValue(s.elementEnchance));
			}
		}

		ApplyFairyBonus();

		summaryStat.hp = fullHP ? hpMax : Mathf.Min(summaryStat.hp, hpMax);
		summaryStat.mp = fullMP ? mpMax : Mathf.Min(summaryStat.mp, mpMax);
	}

	// Effect types as FairyShop describes them: even types raise a stat by the percent as a
	// multiplier (1.15 is +15%), odd types are reductions given as a fraction.
	void ApplyFairyBonus()
	{
		fairyBoost = new Status.FairyBoost();
		if (DataFairy.Instance == null || DataFairy.Instance.selectID == 0)
			return;

		float percent = DataFairy.Instance.percent;
		switch (DataFairy.Instance.selectEffectType)
		{
			case 0: summaryStat.mg = Mathf.FloorToInt(summaryStat.mg * percent); break;
			case 1: fairyBoost.boostMPDec = percent; break;
			case 2: summaryStat.df = Mathf.FloorToInt(summaryStat.df * percent); break;
			case 3: fairyBoost.boostCTDec = percent; break;
			case 4: hpMax = Mathf.FloorToInt(hpMax * percent); mpMax = Mathf.FloorToInt(mpMax * percent); break;
			case 5: fairyBoost.boostCDDec = percent; break;
			case 6: summaryStat.at = Mathf.FloorToInt(summaryStat.at * percent); break;
		}
	}

	public void UpdateHUD()
	{
		if (hpGuage != null) hpGuage.fillAmount = hpMax > 0 ? (float)summaryStat.hp / hpMax : 0f;
		if (mpGuage != null) mpGuage.fillAmount = mpMax > 0 ? (float)summaryStat.mp / mpMax : 0f;
		if (hpText != null) hpText.text = summaryStat.hp + "/" + hpMax;
		if (mpText != null) mpText.text = summaryStat.mp + "/" + mpMax;
		UpdateBurstGuage();
	}

	public void Healing(int _hp)
	{
		if (BehaviorState.IsDead) return;
		summaryStat.hp = Mathf.Min(summaryStat.hp + _hp, hpMax);
		UpdateHUD();
	}

	public void HealingMP(int _mp)
	{
		if (BehaviorState.IsDead) return;
		summaryStat.mp = Mathf.Min(summaryStat.mp + _mp, mpMax);
		UpdateHUD();
	}

	public void GiveHealth(int health, GameObject instigator)
	{
		Healing(health);
	}

	public void RefilHPMP()
	{
		summaryStat.hp = hpMax;
		summaryStat.mp = mpMax;
		UpdateHUD();
	}

	/// <summary>
	/// The shop's "Reset Status": every point spent on mainStat above the creation values comes
	/// back, at the menu's rates (5 HP, 3 MP, 1 AT, DF or MG per point).
	/// </summary>
	public void ResetStatus()
	{
		statusPoint += (mainStat.hp - defHP) / 5 + (mainStat.mp - defMP) / 3 + (mainStat.at - defAT) + (mainStat.df - defDF) + (mainStat.mg - defMG);
		mainStat.hp = defHP;
		mainStat.mp = defMP;
		mainStat.at = defAT;
		mainStat.df = defDF;
		mainStat.mg = defMG;
		UpdateAttribute();
		UpdateHUD();
	}

	// Experience needed in total to reach a level: 100 for level 2, 300 for 3, 600 for 4.
	float TotalExpForLevel(float _level)
	{
		return 50f * _level * (_level - 1f);
	}

	public void UpdateExp(float _exp)
	{
		totalExp += _exp;
		while (totalExp >= TotalExpForLevel(level + 1))
		{
			level++;
			statusPoint += pointPerLevel;
			if (SummaryScreen.Instance != null && SummaryScreen.Instance.isOpenSummary)
			{
				StartCoroutine(SummaryScreen.Instance.PlayEffectLevelUp());
			}
		}
	}

	/// <summary>
	/// 0..1 of the way from this level to the next.
	/// </summary>
	public float ConvertExpGuage()
	{
		float from = TotalExpForLevel(level);
		return Mathf.Clamp01((totalExp - from) / (TotalExpForLevel(level + 1) - from));
	}

	public Sprite GetAvatar()
	{
		return GetComponent<PlayerAvatar>().defualtSprite;
	}

	/// <summary>
	/// A hit: the damage less defence with a 0.8 to 1.2 roll, at least 1, as an enemy takes it.
	/// An ailment lands when its percent less the resist and a 0..99 roll is above 0.
	/// </summary>
	public void TakeDamage(int damage, GameObject instigator, string typeMagic, string abnormal, int percent, float duration, string hitEffect, GameObject ownAttack)
	{
		if (BehaviorState.IsDead || BehaviorState.Immune || immuneQuest)
			return;

		if (damage > 0 && !PlayerBuff.Instance.godMode)
		{
			EffectManager.Instance.PlayingEffect("HitEffect", transform.position);
			if (hitEffect != string.Empty)
			{
				EffectManager.Instance.PlayingEffect(hitEffect, transform.position);
			}
			int hurt = Mathf.FloorToInt((damage - summaryStat.df) * Random.Range(0.8f, 1.2f));
			if (hurt <= 0)
			{
				hurt = 1;
			}
			summaryStat.hp -= hurt;
			TextDamage.Instance.SpawnText("Damage", hurt.ToString(), transform.position);
			QuestManageHit();
			if (gathering.isGathering)
			{
				gathering.GatheringBreak();
			}

			// Thorn Reflect hands the same damage back to the enemy, which takes it as it is.
			if (PlayerBuff.Instance.thornReflect && instigator != null && instigator.GetComponent<EnemyStatus>() != null)
			{
				instigator.GetComponent<EnemyStatus>().TakeDamage(hurt, gameObject, "Return", string.Empty, 0, 0f, string.Empty, null);
			}
		}

		if (abnormal != string.Empty && !PlayerBuff.Instance.immuneBuff)
		{
			if (percent - Mathf.FloorToInt(GetResist(abnormal)) - Random.Range(0, 100) > 0)
			{
				if (!PlayerBuff.Instance.FindOldBuff(abnormal, duration))
				{
					PlayerBuff.Instance.AddBuff(abnormal, duration, 0);
				}
			}
		}

		if (summaryStat.hp <= 0)
		{
			summaryStat.hp = 0;
			UpdateHUD();
			Dead();
			return;
		}
		UpdateHUD();
		StartCoroutine(Flicker(new Color32(255, 100, 100, 255), 0.02f));
	}

	// A quest cleared with full HP needs the player never to be hit.
	void QuestManageHit()
	{
		if (QuestManage.Instance != null)
		{
			QuestManage.Instance.clearWithHP = false;
		}
	}

	float GetResist(string abnormal)
	{
		if (abnormal == "Burn") return summaryStat.elementEnchance.burnResist;
		if (abnormal == "Freeze") return summaryStat.elementEnchance.freezeResist;
		if (abnormal == "Stun") return summaryStat.elementEnchance.stunResist;
		return 0f;
	}

	IEnumerator Flicker(Color flickerColor, float flickerSpeed)
	{
		Renderer render = GetComponent<Renderer>();
		if (render == null) yield break;
		for (int i = 0; i < 10; i++)
		{
			render.material.color = _abNormalColor;
			yield return new WaitForSeconds(flickerSpeed);
			render.material.color = flickerColor;
			yield return new WaitForSeconds(flickerSpeed);
		}
		render.material.color = _abNormalColor;
	}

	/// <summary>
	/// A fall costs the given share of hpMax, at least 1.
	/// </summary>
	public void FallDamage(float _percent)
	{
		if (BehaviorState.IsDead || immuneQuest)
			return;
		int damage = Mathf.Max(1, Mathf.FloorToInt(hpMax * _percent));
		summaryStat.hp = Mathf.Max(0, summaryStat.hp - damage);
		TextDamage.Instance.SpawnText("Damage", damage.ToString(), transform.position);
		QuestManageHit();
		UpdateHUD();
		if (summaryStat.hp <= 0)
		{
			Dead();
		}
	}

	/// <summary>
	/// Ticks once per second after a 1s delay until StopBurn or death.
	/// </summary>
	public void StartBurn()
	{
		InvokeRepeating("AbnormalBurn", 1, 1);
	}

	public void StopBurn()
	{
		CancelInvoke("AbnormalBurn");
	}

	/// <summary>
	/// Each tick costs 2% of hpMax, at least 1.
	/// </summary>
	public void AbnormalBurn()
	{
		if (BehaviorState.IsDead)
		{
			CancelInvoke("AbnormalBurn");
			return;
		}
		int damage = Mathf.Max(1, Mathf.FloorToInt(hpMax * 0.02f));
		summaryStat.hp = Mathf.Max(0, summaryStat.hp - damage);
		TextDamage.Instance.SpawnText("Damage", damage.ToString(), transform.position);
		UpdateHUD();
		if (summaryStat.hp <= 0)
		{
			CancelInvoke("AbnormalBurn");
			Dead();
		}
	}

	public void Kill()
	{
		summaryStat.hp = 0;
		UpdateHUD();
		Dead();
	}

	/// <summary>
	/// Auto Resurrection brings the player back once at full HP; otherwise the player dies and the
	/// quest fails.
	/// </summary>
	void Dead()
	{
		if (BehaviorState.IsDead)
			return;
		if (PlayerBuff.Instance != null && PlayerBuff.Instance.autoResurrection)
		{
			PlayerBuff.Instance.autoResurrection = false;
			PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Auto Resurrection")].countDurationBuff = 0.01f;
			RefilHPMP();
			return;
		}
		BehaviorState.IsDead = true;
		StopBurn();
		_controller.SetForce(Vector2.zero);
		if (QuestManage.Instance != null)
		{
			QuestManage.Instance.QuestFailed();
		}
	}

	public void AddBurstGuage(int _value)
	{
		if (!canUseBurst)
			return;
		burstGuage = Mathf.Min(100f, burstGuage + _value);
		UpdateBurstGuage();
	}

	/// <summary>
	/// The gauge sprite fills with the burst; a full gauge flashes through its TweenColor.
	/// </summary>
	public void UpdateBurstGuage()
	{
		if (burst == null)
			return;
		burst.fillAmount = burstGuage / 100f;
		if (burstGuage >= 100f && burst.GetComponent<TweenColor>() != null)
		{
			burst.GetComponent<TweenColor>().enabled = true;
		}
	}

	public void ResetBurstGuage()
	{
		burstGuage = 0;
		UpdateBurstGuage();
		if (burst != null && burst.GetComponent<TweenColor>() != null)
		{
			burst.color = new Color(255, 255, 255, 1);
			burst.GetComponent<TweenColor>().enabled = false;
		}
	}

	public void FlipCharacter()
	{
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		_isFacingRight = !_isFacingRight;
	}

	public void SetHorizontalMove(float value)
	{
		_horizontalMove = value;
		if (!CanWalk())
			return;
		if ((value > 0 && !_isFacingRight) || (value < 0 && _isFacingRight))
		{
			FlipCharacter();
		}
	}

	public void SetVerticalMove(float value)
	{
		_verticalMove = value;
	}

	public void RunStart()
	{
		_running = true;
	}

	public void RunStop()
	{
		_running = false;
	}

	/// <summary>
	/// A grounded jump gets the full count of jumps back: two with the double jump spell.
	/// </summary>
	public void JumpStart()
	{
		if (!BehaviorState.CanJump || BehaviorState.IsDead || BehaviorState.AbnormalCantMove || !GameManager.Instance.CanMove)
			return;
		if (_controller.State.IsGrounded)
		{
			BehaviorState.NumberOfJumpsLeft = DataMagic.Instance != null && DataMagic.Instance.doubleJump ? 2 : 1;
		}
		if (BehaviorState.NumberOfJumpsLeft <= 0)
			return;
		BehaviorState.NumberOfJumpsLeft--;
		BehaviorState.LadderClimbing = false;
		BehaviorState.CanMoveFreely = true;
		_controller.SetVerticalForce(JumpForce);
	}

	/// <summary>
	/// Letting go of jump early cuts the rise in half.
	/// </summary>
	public void JumpStop()
	{
		if (_controller.Speed.y > 0)
		{
			_controller.SetVerticalForce(_controller.Speed.y / 2f);
		}
	}

	public void Dash()
	{
		StartCoroutine(DashMove(1f, DashForce));
	}

	public void DashBack()
	{
		StartCoroutine(DashMove(-1f, DashForce));
	}

	public void DashDrive()
	{
		StartCoroutine(DashMove(1f, DashForce * 1.5f));
	}

	public void BackSlide()
	{
		StartCoroutine(DashMove(-1f, DashForce * 0.5f));
	}

	IEnumerator DashMove(float direction, float force)
	{
		BehaviorState.Dashing = true;
		_controller.Parameters.Gravity = 0;
		_controller.SetForce(new Vector2((_isFacingRight ? 1f : -1f) * direction * force, 0f));
		yield return new WaitForSeconds(DashDuration);
		_controller.SetHorizontalForce(0f);
		ResetGravity();
		BehaviorState.Dashing = false;
	}

	/// <summary>
	/// Drives the player straight down until the ground is reached.
	/// </summary>
	public void CallSmash()
	{
		StartCoroutine(Smash());
	}

	IEnumerator Smash()
	{
		BehaviorState.Smash = true;
		_controller.SetForce(new Vector2(0f, -SmashForce));
		yield return null;
		while (!_controller.State.IsGrounded)
		{
			yield return null;
		}
		EffectManager.Instance.PlayingEffect("TouchGround", _controller.BottomPosition);
		BehaviorState.Smash = false;
	}

	/// <summary>
	/// Moves the player to the teleport check ahead of it, unless that spot touches a platform.
	/// </summary>
	public void CallTeleport()
	{
		if (teleportCheck == null)
			return;
		if (teleportCheck.canTeleport)
		{
			transform.position = teleportCheck.transform.position;
		}
		teleportCheck.canTeleport = true;
	}

	/// <summary>
	/// The player is untouchable for the given time, then appears at the target.
	/// </summary>
	public void CallBlink(Vector3 target, float time)
	{
		StartCoroutine(Blink(target, time));
	}

	IEnumerator Blink(Vector3 target, float time)
	{
		BehaviorState.Immune = true;
		yield return new WaitForSeconds(time);
		transform.position = target;
		BehaviorState.Immune = false;
	}

	public void ResetGravity()
	{
		_controller.Parameters.Gravity = _defaultGravity;
	}

	public void ResetParameters()
	{
		_controller.SetForce(Vector2.zero);
		_horizontalMove = 0;
		_verticalMove = 0;
		_running = false;
	}

	public void ResetBehaviorState()
	{
		BehaviorState = new CharacterBehaviorState();
	}
}
