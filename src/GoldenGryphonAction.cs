/*
 * Runs an enemy's fight as a chain of actions. Once ManageBossQuest.Instance.prepareFight turns
 * false, StartAction asks ActionList.Thinkking for an actionState string and starts the matching
 * routine, and each routine calls StartAction again when it ends. Chase runs AIMovement's own
 * coroutines for chaseTime seconds; Dash and AirTrap make timed dashes between preset points;
 * Hurricane first moves to a side position through BackToPos. Before an attack, the routines write
 * aiMovement.spawnAttackEffect, multipleAttack and effectAttack and eStat.atkAddBuff, so
 * AIMovement's attacks use the latest settings. DisableCode stops every coroutine and timer, and
 * EnableCode restarts the loop once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoldenGryphonAction : MonoBehaviour
{

    private ActionList actionList;
    private AIMovement aiMovement;
    private EnemyStatus eStat;

    [Space(10)]
    [HeaderAttribute("Chase Setting")]
    public float chaseTime;
    /// <summary>
    /// The chase iterators are created once in Start and kept in fields. StopCoroutine can then
    /// stop the same instances that Chase started, and a later StartCoroutine resumes each one from
    /// where it was suspended instead of starting it over.
    /// </summary>
    private IEnumerator _couCheckSwitchDirect;
    private IEnumerator _couFreeMove;
    private IEnumerator _couAttack;
    private IEnumerator _couUpdateNormalAnim;


    [Space(10)]
    [HeaderAttribute("Position Setting")]
    public float backPosSpd;
    public Transform posL;
    public Transform posR;

    [Space(10)]
    [HeaderAttribute("NormalAttack Setting")]
    public Transform natkTrans;
    public GameObject natkEffect;
    public float nmultipleDamage;


    [Space(10)]
    [HeaderAttribute("Dash Setting")]
    public float dashSpeed;
    public List<Transform> leftDashPos;
    public List<Transform> rightDashPos;
    public Transform dashEffectPos;
    public GameObject dashEffect;
    private Transform selectPos;
    private GameObject saveDashEffect;

    [Space(10)]
    [HeaderAttribute("Hurricane Setting")]
    public float speedHMove;
    public List<Transform> leftHPos;
    public List<Transform> rightHPos;
    public Transform hurricaneTrans;
    public GameObject hurricane;
    public float hmultipleDamage;
    private GameObject saveHurricane;

    [Space(10)]
    [HeaderAttribute("Multi Air Stamp Setting")]
    public GameObject magicCircle;
    public GameObject airTrap;
    public float airmultipleDamage;

    [Space(10)]
    [HeaderAttribute("Refresh Collider Setting")]
    public float timerReset;
    /// <summary>
    /// Halves and restores mainCol in a loop while a chase runs. TurnOffChase stops it and puts the
    /// full size back.
    /// </summary>
    public IEnumerator _couResetCol;
    public BoxCollider2D mainCol;
    /// <summary>
    /// Full collider size, read from mainCol in Start. Every restore of mainCol uses this value.
    /// </summary>
    public Vector2 saveSize;

    /// <summary>
    /// Tracks which way the boss faces after a move. BackToPos, DashAttack and AirTrap use it to
    /// choose the right or left position lists.
    /// </summary>
    private bool isRight;

    /// <summary>
    /// Set to 1 before BackToPos so that it chains into Hurricane. BackToPos sets it back to 0 once
    /// Hurricane has started.
    /// </summary>
    private int nextCmd;
    private float disPos;
    private int _direc;
    /// <summary>
    /// True only between DisableCode and the next EnableCode, so repeated EnableCode calls restart
    /// the loop only once.
    /// </summary>
    private bool canEnable;

    void Start()
    {
        actionList = GetComponent<ActionList>();
        aiMovement = GetComponent<AIMovement>();
        eStat = GetComponent<EnemyStatus>();

        _couCheckSwitchDirect = aiMovement.CheckSwitchDirection();
        _couResetCol = ResetCollider();
        _couAttack = aiMovement.CheckAttack();

        // The target is assigned before FreeMovement's iterator is created and again in every
        // Chase, so each chase picks up the object currently tagged Player.
        aiMovement.target = GameObject.FindGameObjectWithTag("Player");
        _couFreeMove = aiMovement.FreeMovement();
        _couUpdateNormalAnim = aiMovement.UpdateAnimator();

        // Must run before ResetCollider first halves mainCol; otherwise the halved size would be
        // saved as the full one.
        saveSize = mainCol.size;

        StartCoroutine(WaitingFight());
    }

    /// <summary>
    /// Polls once per physics step until the fight preparation ends, then starts the first action.
    /// </summary>
    private IEnumerator WaitingFight()
    {
        while(ManageBossQuest.Instance.prepareFight == true)
        {
            yield return new WaitForFixedUpdate();
        }
        StartAction();
    }

    /// <summary>
    /// Each cycle halves the current size, waits timerReset seconds, restores saveSize and waits
    /// again. For example, with saveSize 2×4 the collider is 1×2 for timerReset seconds, then 2×4.
    /// Because every cycle restores saveSize before the next halving, each halving starts from the
    /// full size.
    /// </summary>
    IEnumerator ResetCollider()
    {
        while (true)
        {
            mainCol.size = new Vector2(mainCol.size.x / 2, mainCol.size.y / 2);
            yield return new WaitForSeconds(timerReset);
            mainCol.size = saveSize;
            yield return new WaitForSeconds(timerReset);
        }
    }

    /// <summary>
    /// Dispatches on the state string chosen by Thinkking. If actionState matches none of these six
    /// strings, no routine starts and nothing calls StartAction again.
    /// </summary>
    public void StartAction()
    {
        actionList.Thinkking();
        if (actionList.actionState == "Chase")
        {
            Chase();
            return;
        }

        if (actionList.actionState == "Dash")
        {
            StartCoroutine(DashAttack());
            return;
        }

        if (actionList.actionState == "Hurricane")
        {
            nextCmd = 1;
            StartCoroutine(BackToPos());
            return;
        }

        if (actionList.actionState == "AirTrap")
        {
            StartCoroutine(AirTrap());
            return;
        }

        if (actionList.actionState == "Stun")
        {
            StartCoroutine(Stun());
            return;
        }

        if (actionList.actionState == "Rest")
        {
            StartCoroutine(Rest());
            return;
        }
    }

    /// <summary>
    /// Sets the normal attack first, so the attacks that CheckAttack triggers during the chase use
    /// natkEffect and the "Stun" buff.
    /// </summary>
    private void Chase()
    {
        SetNormalAttack();
        aiMovement.target = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(_couCheckSwitchDirect);
        StartCoroutine(_couFreeMove);
        StartCoroutine(_couResetCol);
        StartCoroutine(_couAttack);
        StartCoroutine(_couUpdateNormalAnim);
        // After chaseTime seconds TurnOffChase ends the chase and picks the next action.
        // DisableCode's CancelInvoke clears this pending call.
        Invoke("TurnOffChase", chaseTime);
    }

    /// <summary>
    /// Stops the five coroutines that Chase started, using the same iterator instances so that
    /// StopCoroutine matches them.
    /// </summary>
    private void TurnOffChase()
    {
        StopCoroutine(_couCheckSwitchDirect);
        StopCoroutine(_couFreeMove);
        StopCoroutine(_couResetCol);
        StopCoroutine(_couAttack);
        StopCoroutine(_couUpdateNormalAnim);
        // Clears the attack animation that CheckAttack may have left on while the chase was
        // stopped.
        aiMovement._animator.SetBool("Attack", false);
        // ResetCollider may have been stopped in its halved phase, so the full size is put back
        // here.
        mainCol.size = saveSize;
        // Zeroes the controller forces so the motion from FreeMovement does not carry into the
        // next action.
        aiMovement._controller.SetForce(Vector2.zero);
        aiMovement._controller.SetHorizontalForce(0f);
        StartAction();
    }

    private IEnumerator Stun()
    {
        yield return new WaitForSeconds(actionList.stunTime);
        StartAction();
    }

    private IEnumerator Rest()
    {
        yield return new WaitForSeconds(actionList.restTime);
        // Stamina is refilled only after the full rest time has passed.
        actionList.curStamina = actionList.maxStamina;
        StartAction();
    }

    /// <summary>
    /// Picks posL or posR with equal chance, turns toward it if needed, and moves there at
    /// backPosSpd. Afterwards it faces inward: right at posL, left at posR. isRight is updated to
    /// match.
    /// </summary>
    private IEnumerator BackToPos()
    {
        // Integer Random.Range excludes its upper bound, so _direc is 0 or 1.
        _direc = Random.Range(0, 2);
        if (_direc == 0)
        {
            disPos = Vector2.Distance(transform.position, posL.transform.position);
            if (transform.position.x > posL.transform.position.x)
            {
                aiMovement.FlipLeft();
            }
            // The distance is measured before each step, so the loop ends one step after it was
            // within 0.5. For example, at 0.6 with a 0.3 step per frame, the boss moves to 0.3,
            // then to 0.0, then stops. MoveTowards never overshoots the target.
            while (disPos > 0.5f)
            {
                disPos = Vector2.Distance(transform.position, posL.transform.position);
                transform.position = Vector3.MoveTowards(transform.position, posL.position, backPosSpd * Time.deltaTime);

                yield return 0;
            }
            aiMovement.FlipRight();
            isRight = true;
        }
        else
        {
            if (transform.position.x < posR.transform.position.x)
            {
                aiMovement.FlipRight();
            }
            disPos = Vector2.Distance(transform.position, posR.transform.position);
            while (disPos > 0.5f)
            {
                disPos = Vector2.Distance(transform.position, posR.transform.position);
                transform.position = Vector3.MoveTowards(transform.position, posR.position, backPosSpd * Time.deltaTime);

                yield return 0;
            }
            aiMovement.FlipLeft();
            isRight = false;
        }

        // Only nextCmd 1 chains onward, into Hurricane. Any other value leaves BackToPos ending
        // without calling StartAction.
        if (nextCmd == 1)
        {
            StartCoroutine(Hurricane());
            nextCmd = 0;
        }
    }

    private IEnumerator DashAttack()
    {
        // Integer range with an exclusive upper bound, so there are 2 or 3 dashes.
        int dashAmount = Random.Range(2, 4);

        yield return new WaitForSeconds(1.5f);
        while (dashAmount > 0)
        {
            aiMovement._animator.SetBool("Dash", true);
            if (isRight)
            {
                // Indices 0 to 2 are used, so each dash list needs at least three entries.
                selectPos = rightDashPos[Random.Range(0, 3)];
            }
            else
            {
                selectPos = leftDashPos[Random.Range(0, 3)];
            }

            // Faces the chosen point before dashing and sets isRight from its side, so the effect
            // rotation below matches the travel direction.
            if (transform.position.x < selectPos.position.x)
            {
                aiMovement.FlipRight();
                isRight = true;
            }
            else
            {
                aiMovement.FlipLeft();
                isRight = false;
            }

            disPos = Vector2.Distance(transform.position, selectPos.transform.position);

            // The dash effect spawns at dashEffectPos, turned −90° about Y when heading right and
            // 90° when heading left.
            if (isRight)
            {
                saveDashEffect = (GameObject)Instantiate(dashEffect, dashEffectPos.transform.position, Quaternion.identity);
                saveDashEffect.transform.eulerAngles = new Vector3(0, -90, 0);
            }
            else
            {
                saveDashEffect = (GameObject)Instantiate(dashEffect, dashEffectPos.transform.position, Quaternion.identity);
                saveDashEffect.transform.eulerAngles = new Vector3(0, 90, 0);
            }

            while (disPos > 0.5f)
            {
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                transform.position = Vector3.MoveTowards(transform.position, selectPos.position, dashSpeed * Time.deltaTime);

                yield return 0;
            }

            // After arriving, the boss turns around and isRight flips. The next dash therefore
            // draws from the other list, and the boss alternates sides. For example, it starts
            // with isRight true, dashes to a rightDashPos point, then flips to false and next
            // picks from leftDashPos.
            if (isRight)
            {
                aiMovement.FlipLeft();
                isRight = false;
            }
            else
            {
                aiMovement.FlipRight();
                isRight = true;
            }

            aiMovement._animator.SetBool("Dash", false);

            yield return new WaitForSeconds(0.5f);

            dashAmount--;
        }
        aiMovement._animator.SetBool("Dash", false);
        yield return new WaitForSeconds(1f);
        StartAction();
    }

    /// <summary>
    /// After one second, makes one attack with the hurricane settings. It keeps the spawned object
    /// as a child of the boss and carries it along two hurricane positions, then destroys it and
    /// moves on to the next action.
    /// </summary>
    private IEnumerator Hurricane()
    {
        yield return new WaitForSeconds(1f);

        aiMovement.spawnAttackEffect = hurricaneTrans;
        aiMovement.multipleAttack = hmultipleDamage;
        aiMovement.effectAttack = hurricane;

        aiMovement._animator.SetBool("AirBall", true);

        // Clears the buff that SetNormalAttack and AirTrap set to "Stun", so this attack carries
        // none.
        eStat.atkAddBuff = string.Empty;
        aiMovement.Attack();
        if (isRight)
        {
            // The spawned object in aiMovement.bullet is mirrored on X when the boss faces right.
            aiMovement.bullet.transform.localScale = new Vector3(-1, 1, 1);
        }
        saveHurricane = aiMovement.bullet;
        // Parenting makes the hurricane move with the boss during the movement loops below.
        saveHurricane.transform.parent = transform;

        // The branch uses the facing that BackToPos left: facing left (at posR) uses rightHPos,
        // facing right (at posL) uses leftHPos. Each list is read at indices 0 and 1.
        if (!isRight)
        {
            int selectDirec = Random.Range(0, 1);
            if (selectDirec == 0)
            {
                selectPos = rightHPos[0];
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                while (disPos > 0.5f)
                {
                    disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                    transform.position = Vector3.MoveTowards(transform.position, selectPos.position, speedHMove * Time.deltaTime);

                    yield return 0;
                }
                selectPos = rightHPos[1];
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                while (disPos > 0.5f)
                {
                    disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                    transform.position = Vector3.MoveTowards(transform.position, selectPos.position, speedHMove * Time.deltaTime);

                    yield return 0;
                }
            }
            else
            {
                selectPos = rightHPos[1];
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                while (disPos > 0.5f)
                {
                    disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                    transform.position = Vector3.MoveTowards(transform.position, selectPos.position, speedHMove * Time.deltaTime);

                    yield return 0;
                }
                selectPos = rightHPos[0];
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                while (disPos > 0.5f)
                {
                    disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                    transform.position = Vector3.MoveTowards(transform.position, selectPos.position, speedHMove * Time.deltaTime);

                    yield return 0;
                }
            }
        }
        else
        {
            int selectDirec = Random.Range(0, 1);
            if (selectDirec == 0)
            {
                selectPos = leftHPos[0];
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                while (disPos > 0.5f)
                {
                    disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                    transform.position = Vector3.MoveTowards(transform.position, selectPos.position, speedHMove * Time.deltaTime);

                    yield return 0;
                }
                selectPos = leftHPos[1];
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                while (disPos > 0.5f)
                {
                    disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                    transform.position = Vector3.MoveTowards(transform.position, selectPos.position, speedHMove * Time.deltaTime);

                    yield return 0;
                }
            }
            else
            {
                selectPos = leftHPos[1];
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                while (disPos > 0.5f)
                {
                    disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                    transform.position = Vector3.MoveTowards(transform.position, selectPos.position, speedHMove * Time.deltaTime);

                    yield return 0;
                }
                selectPos = leftHPos[0];
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                while (disPos > 0.5f)
                {
                    disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                    transform.position = Vector3.MoveTowards(transform.position, selectPos.position, speedHMove * Time.deltaTime);

                    yield return 0;
                }
            }
        }

        aiMovement._animator.SetBool("AirBall", false);
        // The hurricane is destroyed here, or in DisableCode if the routine was stopped first.
        if (saveHurricane != null)
        {
            Destroy(saveHurricane);
        }

        yield return new WaitForSeconds(1f);

        StartAction();
    }

    /// <summary>
    /// Sets the attack settings that AIMovement uses during Chase. Hurricane and AirTrap overwrite
    /// them, so Chase calls this again each time.
    /// </summary>
    private void SetNormalAttack()
    {
        aiMovement.spawnAttackEffect = natkTrans;
        aiMovement.multipleAttack = nmultipleDamage;
        aiMovement.effectAttack = natkEffect;

        eStat.atkAddBuff = "Stun";
    }

    /// <summary>
    /// Spawns a magic circle and shows the move's name after 1.5 s. It then makes two dashes like
    /// DashAttack while AttackTrap fires AIMovement.Attack at a random fixed rate, and stops the
    /// timer once the dashes end.
    /// </summary>
    private IEnumerator AirTrap()
    {
        Instantiate(magicCircle, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic", "Multi Air Stamp", new Vector3(transform.position.x, transform.position.y + 2.2f, transform.position.z));

        // The effect spawns at the boss's own transform, so each trap appears wherever the boss is
        // along the dash.
        aiMovement.spawnAttackEffect = transform;
        aiMovement.multipleAttack = airmultipleDamage;
        aiMovement.effectAttack = airTrap;

        eStat.atkAddBuff = "Stun";

        int dashAmount = 2;
        yield return new WaitForSeconds(1f);
        // One rate is drawn per use, anywhere from 0.3 to 0.6 s. For example, at 0.45 the first
        // trap comes 0.45 s in and one more follows every 0.45 s until CancelInvoke.
        float repeatRate = Random.Range(0.3f, 0.6f);
        InvokeRepeating("AttackTrap", repeatRate, repeatRate);
        while (dashAmount > 0)
        {
            aiMovement._animator.SetBool("Dash", true);
            if (isRight)
            {
                selectPos = rightDashPos[Random.Range(0, 3)];
            }
            else
            {
                selectPos = leftDashPos[Random.Range(0, 3)];
            }

            if (transform.position.x < selectPos.position.x)
            {
                aiMovement.FlipRight();
                isRight = true;
            }
            else
            {
                aiMovement.FlipLeft();
                isRight = false;
            }

            disPos = Vector2.Distance(transform.position, selectPos.transform.position);

            if (isRight)
            {
                saveDashEffect = (GameObject)Instantiate(dashEffect, dashEffectPos.transform.position, Quaternion.identity);
                saveDashEffect.transform.eulerAngles = new Vector3(0, -90, 0);
            }
            else
            {
                saveDashEffect = (GameObject)Instantiate(dashEffect, dashEffectPos.transform.position, Quaternion.identity);
                saveDashEffect.transform.eulerAngles = new Vector3(0, 90, 0);
            }

            while (disPos > 0.5f)
            {
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                transform.position = Vector3.MoveTowards(transform.position, selectPos.position, dashSpeed * Time.deltaTime);

                yield return 0;
            }

            if (isRight)
            {
                aiMovement.FlipLeft();
                isRight = false;
            }
            else
            {
                aiMovement.FlipRight();
                isRight = true;
            }

            aiMovement._animator.SetBool("Dash", false);

            yield return new WaitForSeconds(0.5f);

            dashAmount--;
        }
        aiMovement._animator.SetBool("Dash", false);
        // Only the AttackTrap timer is cancelled here, leaving any other Invoke in place.
        CancelInvoke("AttackTrap");
        yield return new WaitForSeconds(1f);
        StartAction();
    }

    private void AttackTrap()
    {
        aiMovement.Attack();
    }

    public void EnableCode()
    {
        // Ignored unless DisableCode ran since the last enable.
        if (!canEnable) { return; }
        // Clears animation flags that a stopped Hurricane or dash routine would otherwise leave
        // on.
        aiMovement._animator.SetBool("AirBall", false);
        aiMovement._animator.SetBool("Dash", false);
        // A chase stopped mid-cycle can leave the collider at half size.
        mainCol.size = saveSize;
        StartAction();
        canEnable = false;
    }

    public void DisableCode()
    {
        // Stops the action coroutines, and the Invoke and InvokeRepeating timers with them, so a
        // pending TurnOffChase or AttackTrap does not fire.
        StopAllCoroutines();
        CancelInvoke();
        if (saveHurricane != null)
        {
            Destroy(saveHurricane);
        }
        // Arms EnableCode for exactly one restart.
        canEnable = true;
    }
}
