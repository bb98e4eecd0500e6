/*
 * Runs a boss enemy as a loop of actions. StartAction asks ActionList for an action state and
 * starts the matching routine, and most routines end by calling StartAction again, so the boss
 * keeps acting until stopCode is set. Attacks work by writing an effect, spawn point, damage
 * multiplier and range into AIMovement and then letting AIMovement attack; SettingNAttack puts the
 * normal-attack values back afterward. Coroutines that must be stopped and restarted are kept as
 * IEnumerator fields built in Awake. RovenLose and DisableCode halt the loop, and EnableCode
 * resumes it after DisableCode.
 */
using System.Collections;
using UnityEngine;

public class RovenAction : MonoBehaviour
{  
  /// <summary>
  /// Sibling components fetched in Awake. Awake immediately reads enumerators from aiMovement, so
  /// an AIMovement on the same GameObject is required.
  /// </summary>
  ActionList actionList;
  AIMovement aiMovement;
  EnemyStatus enemyStat;
  public Animator _animator;

  [Space(10f), Header("Chase Setting")]
  public float chaseTime;
  /// <summary>
  /// An iterator that has run to its end returns nothing when started again, so finished
  /// enumerators such as _CJump and _CBuff are rebuilt. A stopped one resumes from where it
  /// stopped.
  /// </summary>
  IEnumerator _CdetectPlayer;
  IEnumerator _CmoveToPlayer;
  IEnumerator _CUpdateNormalAnim;
  IEnumerator _CSwitchDirec;
  IEnumerator _couAttack; // IEnumerator ไม่ใช่ Coroutine เพราะเราประกาศ IEnumelator เก็บไว้ แล้ว Start coroutine ด้วย Ienumerator ณ ที่เรียกใช้งานอีกที นั้นเอง (เหตุผลที่ต้องใช้ เพราะ StopCoroutine จะหยุด Function ที่ใส่ล่าสุดถ้าไม่ใช้ IE เราจะยกเลิก Coroutine ใบเดิมไม่ได้

  public GameObject effectHeal;
  public Transform healTrans;
  public GameObject nAttack;
  public Transform nAttackTrans;
  public float nAttackMultiple;
  
  [Space(10f), Header("JumpAttack Setting")]
  public GameObject wAttackEffect;
  public Transform spawnWAttackPoint;
  public float wAttackMultiple; 
  public Transform limitL;
  public Transform limitR;

  /// <summary>
  /// _yMax holds the highest y seen during a jump. The first physics step where _updateY is below
  /// it marks the start of the fall.
  /// </summary>
  float _updateY;
  float _yMax;
  /// <summary>
  /// Distance to an arena limit; within 4.5 units the boss turns around before jumping or dashing.
  /// </summary>
  float disLimit;
  /// <summary>
  /// Makes the descent setup in JumpUp run once per jump.
  /// </summary>
  bool checkJumpDown = false;
  Vector2 raycastOrigin;
  RaycastHit2D raycast;
  /// <summary>
  /// Gravity saved so that GravityActive(true) and Smash can restore it after setting other values.
  /// </summary>
  float _originalGravity;
  IEnumerator _CJump;
  /// <summary>
  /// True from takeoff until JumpUp or Smash sees the ground; it ends both of their loops.
  /// </summary>
  bool isAir;

  [Space(10f), Header("Smash Setting")]
  public GameObject sAttackEffect;
  public Transform spawnSAttackPoint;
  public float sMultiple;

  [Space(10f), Header("Blink Setting")]
  public GameObject blinkEffect;
  public Transform blinkTrans;
  public Transform limitBlinkL;
  public Transform limitBlinkR;

  /// <summary>
  /// Teleport target beside the player, computed in Blink.
  /// </summary>
  Vector3 backP;
  int nextAction;
  float distBlink;

  [Space(10f), Header("TornadoSword Setting")]
  public GameObject tornadoSEffect;
  public Transform tornadoSTrans;
  public float tMultiple;

  [Space(10f), Header("Air Drive")]
  public GameObject driveEffect;
  public Transform driveSTrans;
  public float driveMultiple;

  /// <summary>
  /// _dashDirection is +1 or -1; _boostForce scales it by 0.8 in the air or by 1.2 on the ground.
  /// </summary>
  float _boostForce;
  float _dashDirection;

  [Space(10f), Header("Buff Setting")]
  public GameObject castDark;
  public GameObject castFire;
  public GameObject castWater;
  public GameObject castEarth;

  [Space(10f), Header("FireAura Setting")]
  public GameObject fAuraEffect;
  public Transform fAuraTrans;
  public float fAuraMultiple;
  GameObject saveFireAura;

  [Space(10f), Header("ShadowMist Setting")]
  public GameObject shadowEffect;
  float alphaMist;

  [Space(10f), Header("EarthArmor Setting")]
  public GameObject earthEffect;
  public GameObject earthArmorEffect;
  public int bonusDef;

  [Space(10f), Header("AquaBarrier Setting")]
  public GameObject barrierEffect;
  public GameObject aquaBarrierEffect;

  [Space(10f), Header("Reckless Wave Setting")]
  public GameObject specialCast;
  public GameObject swordWaveEffect;
  public GameObject swordWaveEffectBuff;
  public GameObject atkSwordWave;
  /// <summary>
  /// Set by RecklessWave. While true, SettingNAttack loads the long-range sword wave instead of the
  /// normal attack.
  /// </summary>
  bool recklessWave = false;

  [Space(10f), Header("EarthSteam Setting")]
  public Transform settingPos;
  public GameObject specialCastEarth;
  public GameObject earthSteam;
  public float esMultiple;

  IEnumerator _CBuff;
  /// <summary>
  /// True from the start of a buff cast until its DestroyBuff timer ends. While true, a Buff action
  /// only restores stamina.
  /// </summary>
  bool isBuff;
  int buffIndex;
  /// <summary>
  /// Set by DisableCode, so EnableCode acts only once after each DisableCode.
  /// </summary>
  bool canEnable = false;

  [HideInInspector] public CorgiController _controller;
  CharacterBehavior _charBehavior;
  /// <summary>
  /// When true, the next StartAction stops every coroutine instead of choosing an action.
  /// </summary>
  [HideInInspector] public bool stopCode = false;
  /// <summary>
  /// True after Shadow Mist has faded the sprite out, so that stopping the boss can fade it back
  /// in.
  /// </summary>
  bool isMist;
  /// <summary>
  /// Id and full duration of the running buff timer. DestroyBuff zeroes saveTimerBuff when it ends,
  /// so a nonzero value in EnableCode means DisableCode cut a timer off.
  /// </summary>
  int saveBuffID;
  float saveTimerBuff;
  /// <summary>
  /// Cast effect that is currently shown. It is destroyed when the cast ends or when the boss is
  /// stopped.
  /// </summary>
  GameObject saveCast;

  void Awake()
  {        
    actionList = GetComponent<ActionList>();
    aiMovement = GetComponent<AIMovement>();
    enemyStat = GetComponent<EnemyStatus>();
    _controller = GetComponent<CorgiController>();

    // Created once here. Starting one of these later resumes the same instance rather than a new
    // run.
    _CUpdateNormalAnim = aiMovement.UpdateAnimator();
    _CSwitchDirec = aiMovement.CheckSwitchDirection();
    _CdetectPlayer = aiMovement.DetectPlayer();
    _CmoveToPlayer = aiMovement.MoveToPlayer();

    // Built ahead so that StartAction can start them and JumpUp can stop itself through _CJump.
    _CJump = JumpUp();
    _CBuff = Buff();
    _couAttack = aiMovement.CheckAttack();
  }

  void Start()
  {       
    // Read before any routine changes gravity, so this is the value that GravityActive and Smash
    // restore.
    _originalGravity = _controller.Parameters.Gravity;
    StartCoroutine(UpdateGroundState());
    StartCoroutine(_CUpdateNormalAnim);
    // Both lookups expect an object tagged Player to exist when the scene starts.
    aiMovement.target = GameObject.FindGameObjectWithTag("Player");
    _charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
    StartCoroutine(WaitingFight());
  }

  IEnumerator UpdateGroundState()
  {
    while(true)
    {
      _animator.SetBool("Grounded", _controller.State.IsGrounded);
      yield return null;  
    }
  } 
  
  /// <summary>
  /// Checks every physics step until ManageBossQuest no longer reports prepareFight, then starts
  /// the loop once.
  /// </summary>
  IEnumerator WaitingFight()
  {
    while(ManageBossQuest.Instance.prepareFight)
    {
      yield return new WaitForFixedUpdate();
    } 
    
    StartAction();
  }

  /// <summary>
  /// Clears the animator flags, lets ActionList pick a state, then dispatches on the state string.
  /// A state matching none of the eight names below starts nothing, so the loop stops until
  /// something calls StartAction again.
  /// </summary>
  public void StartAction()
  {       
    if(stopCode)
    {
      StopAllCoroutines();
      return;
    }

    // While AIMovement's animator is disabled, this returns without choosing, which pauses the
    // loop.
    if(!aiMovement._animator.enabled)
    {
      return;
    }
    ResetAnimState();
    actionList.Thinkking();

    if(actionList.actionState == "Chase")
    {
      Chase();
      return;
    }

    if(actionList.actionState == "Jump")
    {
      StartCoroutine(_CJump);
      return;
    }
    
    if(actionList.actionState == "Blink")
    {
      // Only raises the animator flag. The teleport itself is done by Blink once StartBlink is
      // called.
      aiMovement._animator.SetBool("Blink", true);
      return;
    }

    if(actionList.actionState == "Buff")
    {
      StartCoroutine(_CBuff);
      return;
    }

    if(actionList.actionState == "Wave")
    {
      StartCoroutine(RecklessWave());
      return;
    }

    if(actionList.actionState == "Earth")
    {
      StartCoroutine(EarthStream());
      return;
    }

    if(actionList.actionState == "Stun")
    {
      StartCoroutine(Stun());
      return;
    }

    if(actionList.actionState == "Rest")
    {
      StartCoroutine(Rest());
      return;
    }
  }

  IEnumerator Stun()
  {
    // Waits stunTime seconds, then resumes the loop without any other change.
    yield return new WaitForSeconds(actionList.stunTime);
    StartAction();
  }

  IEnumerator Rest()
  {
    yield return new WaitForSeconds(actionList.restTime);
    // Resting refills stamina to its maximum before the next choice.
    actionList.curStamina = actionList.maxStamina; 
    StartAction();
  }

  /// <summary>
  /// Loads normal-attack values, then runs detection, movement and attack checks together. After
  /// chaseTime seconds, TurnOffChase stops them and returns to StartAction.
  /// </summary>
  void Chase()
  {
    SettingNAttack();
    StartCoroutine(_CdetectPlayer);
    StartCoroutine(_CmoveToPlayer);
    StopCoroutine(_couAttack); // ต้องใช้ stop เพราะว่าก่อนเราประการ couAttack เราอาจเคยใช้มันมาก่อน เลยเอามาใส่ที่นี่
    StartCoroutine(_couAttack);
    // Started by name, because ResetAnimState and TurnOffChase stop it by the same string, and
    // stopping by string only reaches coroutines that were started by string.
    StartCoroutine("SwitchAttackType");
    Invoke("TurnOffChase", chaseTime);
  }

  /// <summary>
  /// Clears every action flag so that the state chosen next begins from the idle animation.
  /// </summary>
  public void ResetAnimState()
  {
    StopCoroutine("SwitchAttackType");
    _animator.SetBool("Attack", false);
    _animator.SetBool("AttackT", false);
    _animator.SetBool("Cast", false);
    _animator.SetBool("Blink", false);
    _animator.SetBool("Dash", false);
    _animator.SetBool("Smash", false);
    _animator.SetBool("JumpUp", false);
  }

  void TurnOffChase()
  {
    StopCoroutine(_CdetectPlayer);
    StopCoroutine(_CmoveToPlayer);
    StopCoroutine(_couAttack);
    StopCoroutine("SwitchAttackType");
    aiMovement.isAttack = false;
    // Forces are zeroed so that the boss does not keep sliding into the next action.
    aiMovement._controller.SetForce(Vector2.zero);
    aiMovement._controller.SetHorizontalForce(0f);
    StartAction();
  }

  /// <summary>
  /// Jump attack. After 0.1 s of direction checking, the boss turns away from an arena limit within
  /// 4.5 units and jumps forward, with a push each physics step. At the peak it loads the
  /// jump-attack values and starts attack checks. While falling, a 10-unit downward ray searches
  /// for the player; a hit hands the move to Smash. Landing without a hit spawns the landing effect
  /// and ends through ResetJumpState one second later.
  /// </summary>
  IEnumerator JumpUp()
  {  
    StartCoroutine(_CSwitchDirec);   
    yield return new WaitForSeconds(0.1f);
    StopCoroutine(_CSwitchDirec);   
    aiMovement._animator.SetBool("Attack", false);

    if(!aiMovement.CharacterFacingRight)
    {          
      disLimit = Vector2.Distance(transform.position, limitL.transform.position);
      if(disLimit <= 4.5f)
      {
        aiMovement.FlipRight();
      }
    }  
    else
    {
      disLimit = Vector2.Distance(transform.position, limitR.transform.position);
      if(disLimit <= 4.5f)
      {
        aiMovement.FlipLeft();
      }
    }     

    aiMovement._animator.SetBool("JumpUp", true);

    float jumpHigh = Random.Range(4f, 6f);
    // The launch speed for an apex height h is sqrt(2·h·|g|). For example, h = 5 and |g| = 30 give
    // sqrt(300), about 17.3.
    aiMovement._controller.SetVerticalForce(Mathf.Sqrt(2 * jumpHigh * Mathf.Abs(aiMovement._controller.Parameters.Gravity)));
    float forwardPower = Random.Range(2f, 4f);
    aiMovement._controller.SetHorizontalForce(aiMovement.CharacterFacingRight ? forwardPower : -forwardPower);
    isAir = true;
    yield return new WaitForSeconds(0.1f);

    // The push inside the loop is _direction.x × forwardPower; for example, facing left with power
    // 3 gives -3 each step.
    if(aiMovement.CharacterFacingRight)
    {
      aiMovement._direction = Vector2.right;
    }
    else
    {
      aiMovement._direction = -Vector2.right;
    }
    checkJumpDown = false;
    SoundManagerA.Instance.PlayingSound("Jump");
    while(isAir)
    {               
      aiMovement._controller.SetHorizontalForce(aiMovement._direction.x * forwardPower);
      _updateY = transform.position.y;   
      
      if(_updateY > _yMax)
      {
        _yMax = _updateY;     
      }          
      
      // The first step below the peak swaps in the jump-attack effect, an 8-unit range and attack
      // checks. checkJumpDown keeps this from repeating.
      if(_updateY < _yMax)
      {                    
        if(!checkJumpDown)
        { 
          // Contact damage is off during the fall; ResetJumpState turns it back on.
          GetComponent<GiveDamageToPlayer>().enabled = false;
          _yMax = 0;   
          aiMovement._animator.SetBool("JumpUp", false);
          aiMovement.multipleAttack = wAttackMultiple;
          aiMovement.effectAttack = wAttackEffect;
          aiMovement.spawnAttackEffect = spawnWAttackPoint;
          aiMovement.ignoreRayAttack = false;
          aiMovement.attackDistance = 8f;
          StartCoroutine(_couAttack);
          checkJumpDown = true;    
        }
      
        // The ray starts half of the scale's height above the pivot, points down, and checks only
        // the Player layer.
        raycastOrigin = new Vector2(transform.position.x, transform.position.y + transform.localScale.y/2);
        raycast = CorgiTools.CorgiRayCast(raycastOrigin, -Vector2.up, 10f, 1 << LayerMask.NameToLayer("Player"), true, Color.gray);
        if(raycast)
        {
          StopCoroutine(_couAttack);   
          aiMovement._controller.SetHorizontalForce(0f);
          aiMovement._controller.SetVerticalForce(0f);   
          // With gravity off, the boss hangs where the ray found the player until Smash sets
          // gravity to -150.
          GravityActive(false);  
          TextDamage.Instance.SpawnText("Magic", "Sword Impact", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
          _animator.SetBool("Smash", true);    
          // Stopping _CJump ends this coroutine at its next yield, so the ResetJumpState below is
          // skipped and Smash calls it instead.
          StopCoroutine(_CJump);                 
        }
      }
      
      // A landing before any ray hit restores direction checks and normal-attack values and ends
      // the loop.
      if(aiMovement._controller.State.IsGrounded)
      {
        StartCoroutine(_CSwitchDirec);
        SettingNAttack();
        isAir = false;
      }
      yield return new WaitForFixedUpdate();              
    }
    aiMovement._controller.SetHorizontalForce(0f);
    GetComponent<EffectEnemy>().InstantiateEffect1();
    yield return new WaitForSeconds(1f);    
    ResetJumpState();            
  }

  /// <summary>
  /// Common ending for JumpUp and Smash. It also builds a fresh JumpUp, because the old enumerator
  /// has finished or been stopped and cannot run from the top again.
  /// </summary>
  public void ResetJumpState()
  {
    SettingNAttack();
    StopCoroutine(_couAttack);
    StopCoroutine(_CSwitchDirec);
    GetComponent<GiveDamageToPlayer>().enabled = true;
    _CJump = JumpUp();
    StartAction();
  }

  IEnumerator SwitchAttackType()
  {
    while(true)
    {
      // The integer Random.Range excludes its upper bound, so AttackType is 1 or 2, and it is
      // re-rolled each second.
      _animator.SetInteger("AttackType", Random.Range(1, 3));
      yield return new WaitForSeconds(1f);
    }
  }

  /// <summary>
  /// Heals and clamps the result to hpMax. For example, hp 950 with a heal of 80 and a maximum of
  /// 1000 ends at 1000. The boss HP bar is then updated.
  /// </summary>
  public void AbsorbHP(int healDamage)
  {    
    Instantiate(effectHeal, healTrans.transform.position, Quaternion.identity);
    enemyStat.status.hp += healDamage;
    if(enemyStat.status.hp > enemyStat.hpMax)
    {
      enemyStat.status.hp = enemyStat.hpMax;
    }
    BossHPBar.Instance.SetHpCurrent(enemyStat.GetPercentHP());
  }

  /// <summary>
  /// Restores the base attack after any special move. The normal attack has a 1.4 range and a 1.5 s
  /// delay; after Reckless Wave, the sword wave has a 7 range, a 2 s delay, a multiplier raised by
  /// 0.3, and skips the attack ray.
  /// </summary>
  void SettingNAttack()
  {    
    ///////////////// Normal Attack ///////////////////////
    if(!recklessWave)
    {
      aiMovement.effectAttack = nAttack;
      aiMovement.delayAttack = 1.5f;
      aiMovement.spawnAttackEffect = nAttackTrans;
      aiMovement.multipleAttack = nAttackMultiple;
      aiMovement.attackDistance = 1.4f;
      aiMovement.ignoreRayAttack = false;
    } 
    else
    {
      aiMovement.delayAttack = 2f;
      aiMovement.effectAttack = atkSwordWave;
      aiMovement.spawnAttackEffect = nAttackTrans;
      aiMovement.multipleAttack = nAttackMultiple + 0.3f;
      aiMovement.attackDistance = 7f;
      aiMovement.ignoreRayAttack = true;
    }
  }

  /// <summary>
  /// With false, the current nonzero gravity is saved and gravity is set to 0. With true, gravity
  /// is restored only if it is 0. Calling either one twice in a row therefore has no further
  /// effect, and the saved value is never overwritten with 0.
  /// </summary>
  void GravityActive(bool state)
  {
    if(state)
    {
      if(_controller.Parameters.Gravity == 0f)
      {
        _controller.Parameters.Gravity = _originalGravity;
      }
    }
    else
    {
      if(_controller.Parameters.Gravity != 0f)
      {
        _originalGravity = _controller.Parameters.Gravity;
      }
      _controller.Parameters.Gravity = 0f;
    }
  }

  void StartSmash()
  {    
    // Wraps Smash so that it can be started by a plain method call.
    StartCoroutine(Smash());    
  }
  IEnumerator Smash()
  {              
    // A fixed strong gravity that drops the boss quickly; the loop below puts the saved gravity
    // back on landing.
    _controller.Parameters.Gravity = -150;   
    while(isAir)
    {           
      if(aiMovement._controller.State.IsGrounded)
      {        
        _controller.Parameters.Gravity = _originalGravity;           
        isAir = false;
      }
      yield return new WaitForFixedUpdate();  
    }    

    aiMovement.multipleAttack = sMultiple;
    aiMovement.effectAttack = sAttackEffect;
    aiMovement.spawnAttackEffect = spawnSAttackPoint;
    // The stun add-on (50 percent, duration 2) is set only around this single Attack call and is
    // cleared 0.2 s later.
    enemyStat.atkAddBuff = "Stun";
    enemyStat.percent = 50;
    enemyStat.duration = 2;
    Vector3 ShakeParameters = new Vector3(1.5f, 0.5f, 1f); // shake magnitude, ratio, decay
    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().Shake(ShakeParameters);
    aiMovement.Attack();     
    yield return new WaitForSeconds(0.2f);
    _animator.SetBool("Smash", false);
    enemyStat.atkAddBuff = "";
    enemyStat.percent = 0;
    enemyStat.duration = 0;  
    SettingNAttack();
    yield return new WaitForSeconds(1f);
    // Ends the jump the same way a landing without a hit does.
    ResetJumpState();    
  }

  public void StartBlink()
  {
    StartCoroutine(Blink());    
  }

  /// <summary>
  /// Teleports one unit beside the player, normally behind them. If the player faces left, the boss
  /// lands at x+1, unless the player is within 2.5 units of the right limit, in which case it lands
  /// at x-1; the mirror holds when the player faces right. The boss then faces the player's facing
  /// direction, pauses 0.2 s, and picks a follow-up.
  /// </summary>
  IEnumerator Blink()
  {
    StartCoroutine(_CSwitchDirec);
    yield return new WaitForSeconds(0.1f);
    StopCoroutine(_CSwitchDirec);
    TextDamage.Instance.SpawnText("Magic", "Blink", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
    SoundManagerA.Instance.PlayingSound("Blink");
    Instantiate(blinkEffect, blinkTrans.transform.position, Quaternion.identity);
    yield return new WaitForSeconds(0.1f);
    aiMovement._animator.SetBool("Blink", false); 
    
    if(!_charBehavior._isFacingRight)
    { 
      // For example, a player at x = 8 facing left, with limitR at x = 10 and the same height, is
      // 2 units away (under 2.5), so backP lands at x = 7.
      distBlink = Vector3.Distance(_charBehavior.transform.position, limitR.transform.position);     
      if(distBlink < 2.5f)
      {
        backP = new Vector3(_charBehavior.transform.position.x - 1f, _charBehavior.transform.position.y, _charBehavior.transform.position.z);
      }
      else
      {
        backP = new Vector3(_charBehavior.transform.position.x + 1f, _charBehavior.transform.position.y, _charBehavior.transform.position.z);
      }
    }
    else
    {    
      distBlink = Vector3.Distance(_charBehavior.transform.position, limitL.transform.position);       
      if(distBlink < 2.5f)
      {
        backP = new Vector3(_charBehavior.transform.position.x + 1f, _charBehavior.transform.position.y, _charBehavior.transform.position.z);
      }
      else
      {
        backP = new Vector3(_charBehavior.transform.position.x - 1f, _charBehavior.transform.position.y, _charBehavior.transform.position.z);
      }
    }
    Instantiate(blinkEffect, backP, Quaternion.identity);
    transform.position = backP;

    if(_charBehavior._isFacingRight)
    {
      aiMovement.FlipRight();
    }
    else
    {
      aiMovement.FlipLeft();
    }
    
    yield return new WaitForSeconds(0.2f);
    
    // Random.Range(0, 3) yields 0, 1 or 2, so Chase, TornadoSword and Dash each have a
    // one-in-three chance.
    nextAction = Random.Range(0, 3);
    if(nextAction == 0)
    {
      Chase();
    }
    else if(nextAction == 1)
    {
      StartCoroutine(TornadoSword());
    }
    else if(nextAction == 2)
    {      
      StartCoroutine(Dash());
    }
  }
  
  IEnumerator TornadoSword()
  {
    // Normal animator updates and attack checks pause while AttackT plays for 2.5 s.
    StopCoroutine(_CUpdateNormalAnim);
    StopCoroutine(_couAttack);
    TextDamage.Instance.SpawnText("Magic", "Tornado Sword", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));   
    aiMovement.multipleAttack = tMultiple;
    aiMovement.effectAttack = tornadoSEffect;
    aiMovement.spawnAttackEffect = tornadoSTrans;    
    _animator.SetBool("AttackT", true);
    yield return new WaitForSeconds(2.5f);
    _animator.SetBool("AttackT", false);
    // Resumes the same stopped instance rather than a new one.
    StartCoroutine(_CUpdateNormalAnim);   
    SettingNAttack(); 
    StartAction();                  
  }

  /// <summary>
  /// Dash attack. It turns away from a near limit, attacks once, disables gravity and contact
  /// damage for 0.5 s, and pushes through Boost.
  /// </summary>
  IEnumerator Dash()
  {     
    TextDamage.Instance.SpawnText("Magic", "Air Drive", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
    StopCoroutine(_CUpdateNormalAnim);
    GetComponent<GiveDamageToPlayer>().enabled = false;
    aiMovement.multipleAttack = driveMultiple;
    aiMovement.effectAttack = driveEffect;
    aiMovement.spawnAttackEffect = driveSTrans;
    _animator.SetBool("Dash", true);

    if(!aiMovement.CharacterFacingRight)
    {          
      disLimit = Vector2.Distance(transform.position, limitL.transform.position);
      if(disLimit <= 4.5f)
      {
        aiMovement.FlipRight();
      }
    }  
    else
    {
      disLimit = Vector2.Distance(transform.position, limitR.transform.position);
      if(disLimit <= 4.5f)
      {
        aiMovement.FlipLeft();
      }
    }     
    
    aiMovement.Attack();
    GravityActive(false);

    // The dash direction is negated again when passed to Boost, so the push follows facing. Facing
    // right on the ground, _boostForce is -1.2 and Boost receives +1.2.
    if(!aiMovement.CharacterFacingRight)
    {
      _dashDirection = 1;
    }
    else
    {
      _dashDirection = -1;
    }

    if(!_controller.State.IsGrounded)
    {  
      _boostForce = _dashDirection * 0.8f;
    }
    else
    {            
       _boostForce = _dashDirection * 1.2f;
    }
    
    StartCoroutine(Boost(0.3f, -_boostForce, 0f));
    
    yield return new WaitForSeconds(0.5f);
    GravityActive(true);
    GetComponent<GiveDamageToPlayer>().enabled = true;
    _animator.SetBool("Dash", false);
    StartCoroutine(_CUpdateNormalAnim);
    SettingNAttack();
    StartAction();   
  }

  /// <summary>
  /// Adds the force once per frame until boostDuration seconds have passed, so at 60 fps 0.3 s is
  /// about 18 pushes. It then zeroes both forces. Zero components are skipped.
  /// </summary>
  IEnumerator Boost(float boostDuration, float boostForceX, float boostForceY)
  {
    float time = 0f;
    while(boostDuration > time)
    {
      if(boostForceX != 0f)
      {                     
        _controller.AddForce(new Vector2(boostForceX, 0f));
      }                    
      
      if(boostForceY != 0f)
      {                     
        _controller.AddForce(new Vector2(0f, boostForceY));            
      }
      
      time += Time.deltaTime;
      yield return 0;
    }
    
    _controller.SetHorizontalForce(0);
    _controller.SetVerticalForce(0);
  }

  /// <summary>
  /// Takes one of two paths, depending on isBuff. With a buff already active, it waits 0.5 s, adds
  /// 30 stamina capped at the maximum (90 of 100 becomes 100) and returns. Otherwise it casts one
  /// of four random buffs and starts a 10-second DestroyBuff. Both paths rebuild _CBuff before
  /// StartAction, so the next Buff starts from the top.
  /// </summary>
  IEnumerator Buff()
  {    
    if(isBuff)
    {
      yield return new WaitForSeconds(0.5f);
      actionList.curStamina += 30;
      if(actionList.curStamina > actionList.maxStamina)
      {
        actionList.curStamina = actionList.maxStamina;
      }
      _CBuff = Buff();
      StartAction();
    }
    else
    {
      // Normal animator updates pause during the cast. At the end they restart with a newly built
      // enumerator rather than the stopped one.
      StopCoroutine(_CUpdateNormalAnim);
      isBuff = true;
      buffIndex = Random.Range(0,4);
      if(buffIndex == 0)
      {        
        _animator.SetBool("Cast", true);
        Instantiate(castFire, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic", "Fire Aura", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
        _animator.SetBool("Cast", false);
        _animator.SetInteger("CastType", 2);
        aiMovement.multipleAttack = fAuraMultiple;
        aiMovement.effectAttack = fAuraEffect;
        aiMovement.spawnAttackEffect = fAuraTrans;
        enemyStat.atkAddBuff = "Burn";
        enemyStat.percent = 20;
        enemyStat.duration = 5;
        yield return new WaitForSeconds(0.3f);
        aiMovement.Attack();
        // Takes the object that Attack left in aiMovement.bullet and parents it to the boss, so
        // the aura follows the boss until DestroyBuff or RovenLose destroys it.
        saveFireAura = aiMovement.bullet;
        saveFireAura.transform.parent = transform;        
        yield return new WaitForSeconds(0.5f);
        _animator.SetInteger("CastType", 0);
        enemyStat.atkAddBuff = "";
        enemyStat.percent = 0;
        enemyStat.duration = 0;
        StartCoroutine(DestroyBuff(10, 0));
      }
      else if(buffIndex == 1)
      {
        _animator.SetBool("Cast", true);
        Instantiate(castDark, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic", "Shadow Mist", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
        _animator.SetBool("Cast", false);
        _animator.SetInteger("CastType", 2);
        yield return new WaitForSeconds(0.3f);
        Instantiate(shadowEffect, healTrans.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(FadeOutCharacter());
        _animator.SetInteger("CastType", 0);
        StartCoroutine(DestroyBuff(10, 1));
      }
      else if(buffIndex == 2)
      {
        _animator.SetBool("Cast", true);
        Instantiate(castEarth, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic", "Earth Armor", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
        _animator.SetBool("Cast", false);
        _animator.SetInteger("CastType", 2);
        yield return new WaitForSeconds(0.3f);
        Instantiate(earthEffect, healTrans.transform.position, Quaternion.identity);
        // DestroyBuff with id 2 subtracts the same bonusDef when the armor ends.
        enemyStat.status.df += bonusDef;
        yield return new WaitForSeconds(0.2f);
        earthArmorEffect.SetActive(true);
        _animator.SetInteger("CastType", 0);
        StartCoroutine(DestroyBuff(10, 2));
      }
      else if(buffIndex == 3)
      {
        _animator.SetBool("Cast", true);
        Instantiate(castWater, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic", "Aqua Barrier", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
        _animator.SetBool("Cast", false);
        _animator.SetInteger("CastType", 2);
        yield return new WaitForSeconds(0.3f);
        Instantiate(barrierEffect, healTrans.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        aquaBarrierEffect.SetActive(true);
        _animator.SetInteger("CastType", 0);
        StartCoroutine(DestroyBuff(10, 3));
      }
      yield return new WaitForSeconds(1f);
      _CUpdateNormalAnim = aiMovement.UpdateAnimator();
      StartCoroutine(_CUpdateNormalAnim);       
      _CBuff = Buff();
      StartAction();
      yield return null;
    }
  }

  /// <summary>
  /// Casts for 3 s, shows the sword-wave buff, then sets recklessWave. From then on, every
  /// SettingNAttack loads the sword wave, starting with the next Chase.
  /// </summary>
  IEnumerator RecklessWave()
  {    
    _animator.SetBool("Cast", true);
    saveCast = (GameObject) Instantiate(specialCast, healTrans.transform.position, Quaternion.identity);
    yield return new WaitForSeconds(3f);
    Destroy(saveCast);
    TextDamage.Instance.SpawnText("Magic", "Reckless Wave", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
    _animator.SetBool("Cast", false);
    _animator.SetInteger("CastType", 2);
    yield return new WaitForSeconds(0.3f);
    Instantiate(swordWaveEffect, healTrans.transform.position, Quaternion.identity);
    yield return new WaitForSeconds(0.2f);    
    swordWaveEffectBuff.SetActive(true);    
    yield return new WaitForSeconds(1f);
    _animator.SetInteger("CastType", 0);
    recklessWave = true;
    StartAction();    
  }

  /// <summary>
  /// The id and duration are stored first so that DisableCode and EnableCode can schedule this
  /// timer again. On restart the full duration runs, for example 10 s.
  /// </summary>
  IEnumerator DestroyBuff(float timerBuff, int buffNumber)
  {
    saveBuffID = buffNumber;
    saveTimerBuff = timerBuff;
    yield return new WaitForSeconds(timerBuff);

    if(buffNumber == 0)
    { // Destroy fire effect    
      Destroy(saveFireAura);
    }
    else if(buffNumber == 1)
    { // fade in
      StartCoroutine(FadeInCharacter());
    }
    else if(buffNumber == 2)
    { // deactive effect earth
      earthArmorEffect.SetActive(false);
      enemyStat.status.df -= bonusDef;
    }
    else if(buffNumber == 3)
    { // deactive effect water
      aquaBarrierEffect.SetActive(false);
    }
    // Clearing isBuff lets the next Buff action cast a new buff instead of restoring stamina.
    isBuff = false;
    saveTimerBuff = 0;
  }

  /// <summary>
  /// Lowers alpha by 0.05 every 0.05 s, about one second in all, with a floor of 0.04 so the boss
  /// never becomes fully invisible.
  /// </summary>
  IEnumerator FadeOutCharacter()
  {
    alphaMist = 1f;
    while(alphaMist > 0.05)
    {
      alphaMist -= 0.05f;
      if(alphaMist < 0.04f)
      {
        alphaMist = 0.04f;
      }
      GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, alphaMist);
      yield return new WaitForSeconds(0.05f);      
    }    
    isMist = true;
    yield return null;
  }

  IEnumerator FadeInCharacter()
  {
    // Raises alpha from 0 back to 1 in 0.05 steps, about 20 steps over one second.
    alphaMist = 0f;
    while(alphaMist < 1f)
    {
      alphaMist += 0.05f;
      if(alphaMist > 1f)
      {
        alphaMist = 1f;
      }
      GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, alphaMist);
      yield return new WaitForSeconds(0.05f);
    }
    isMist = false;
    yield return null;
  }

  /// <summary>
  /// Teleports to settingPos, faces the player, casts for 2 s, then releases Earth Steam from the
  /// boss's own transform with a 50 percent, 2-duration stun add-on. That add-on is held for 5 s
  /// before it is cleared and the loop resumes.
  /// </summary>
  IEnumerator EarthStream()
  {
    StartCoroutine(_CSwitchDirec);
    yield return new WaitForSeconds(0.1f);
    StopCoroutine(_CSwitchDirec);
    TextDamage.Instance.SpawnText("Magic", "Blink", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
    SoundManagerA.Instance.PlayingSound("Blink");
    Instantiate(blinkEffect, blinkTrans.transform.position, Quaternion.identity);
    yield return new WaitForSeconds(0.1f);
    aiMovement._animator.SetBool("Blink", false); 
    Instantiate(blinkEffect, settingPos.transform.position, Quaternion.identity);
    transform.position = settingPos.transform.position;
    StartCoroutine(_CSwitchDirec);   
    yield return new WaitForSeconds(0.1f);
    StopCoroutine(_CSwitchDirec);   
    yield return new WaitForSeconds(0.5f);
    _animator.SetBool("Cast", true);
    saveCast = (GameObject) Instantiate(specialCastEarth, healTrans.transform.position, Quaternion.identity);
    yield return new WaitForSeconds(2f);
    Destroy(saveCast);
    TextDamage.Instance.SpawnText("Magic", "Earth Steam", new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
    _animator.SetBool("Cast", false);
    _animator.SetInteger("CastType", 3);
    yield return new WaitForSeconds(0.5f);
    aiMovement.multipleAttack = esMultiple;
    aiMovement.effectAttack = earthSteam;
    aiMovement.spawnAttackEffect = transform;
    enemyStat.atkAddBuff = "Stun";
    enemyStat.percent = 50;
    enemyStat.duration = 2;
    yield return new WaitForSeconds(0.3f);
    aiMovement.Attack();
    yield return new WaitForSeconds(5f);
    enemyStat.atkAddBuff = "";
    enemyStat.percent = 0;
    enemyStat.duration = 0;
    _animator.SetInteger("CastType", 0);
    StartAction();
  }

  public void RovenLose()
  {           
    // Stopping every coroutine and the pending TurnOffChase freezes the boss. Effects from active
    // buffs and casts are then removed one by one.
    StopAllCoroutines();   
    CancelInvoke();
    if(isMist)
    {
      StartCoroutine(FadeInCharacter());
    }
    // Halts the player's movement and input for the defeat sequence.
    GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>().SetHorizontalMove(0f);
    GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>().SetVerticalMove(0f);
    GameManager.Instance.CanMove = false;    
    ControlGUI.Instance.ManageController(false);
    ControlMessageBox.Instance.disableShowControl = true;    
    if(saveCast != null)
    {
      Destroy(saveCast);
    }
    aquaBarrierEffect.SetActive(false);
    earthArmorEffect.SetActive(false);
    if(saveFireAura != null)
    {
      Destroy(saveFireAura);
    }
    swordWaveEffectBuff.SetActive(false);
    // Any later StartAction now stops every coroutine instead of choosing an action.
    stopCode = true;
  }

  /// <summary>
  /// Undoes DisableCode. It restarts a buff timer that was cut off, clears animation flags and zero
  /// gravity, re-enables contact damage, restarts ground and animator updates with new enumerators,
  /// and resumes the loop.
  /// </summary>
  public void EnableCode()
  {
    if(!canEnable)
    {
      return;
    }
    if(saveTimerBuff > 0)
    {
      StartCoroutine(DestroyBuff(saveTimerBuff, saveBuffID));
    }
    ResetAnimState();
    GravityActive(true);
    GetComponent<GiveDamageToPlayer>().enabled = true;
    // A jump cut off by DisableCode can leave _yMax at its peak value, so it is reset for the next
    // jump.
    _yMax = 0;
    StartCoroutine(UpdateGroundState());
    _CUpdateNormalAnim = aiMovement.UpdateAnimator();
    StartCoroutine(_CUpdateNormalAnim);
    StartAction();
    canEnable = false;
  }

  public void DisableCode()
  {    
    // Also stops the buff timer and the pending TurnOffChase. saveTimerBuff and saveBuffID keep
    // what EnableCode needs to schedule the buff again.
    StopAllCoroutines();
    CancelInvoke();
    if(isMist)
    {
      StartCoroutine(FadeInCharacter());
    }
    if(saveCast != null)
    {
      Destroy(saveCast);
    }
    // Allows exactly one following EnableCode to resume the boss.
    canEnable = true;
  }
}
