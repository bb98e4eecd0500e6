/*
 * Runs an enemy's fight as a chain of actions chosen by ActionList.Thinkking through StartAction
 * once ManageBossQuest.Instance.prepareFight turns false. Chase runs AIMovement coroutines for
 * chaseTime seconds, while Hurricane and Dash first move to a side position through BackToPos,
 * which reads nextCmd to choose the follow-up. Hurricane and AirBall only set attack settings and
 * an animator flag, and the loop continues when TurnOffAttackAnim or TurnOffAirballAnim is called
 * from outside this class. StartAction does nothing while the animator is disabled, and
 * DisableCode and EnableCode pause and resume the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GryphonAction : MonoBehaviour
{

    private ActionList actionList;
    private AIMovement aiMovement;

    [Space(10)]
    [HeaderAttribute("Chase Setting")]
    public float chaseTime;
    /// <summary>
    /// Created once in Awake and reused, so StopCoroutine stops the same instances and a later
    /// StartCoroutine resumes them from where they were suspended.
    /// </summary>
    private IEnumerator _couCheckSwitchDirect;
    private IEnumerator _couFreeMove;

    [Space(10)]
    [HeaderAttribute("Position Setting")]
    public float backPosSpd;
    public Transform posL;
    public Transform posR;

    [Space(10)]
    [HeaderAttribute("Hurricane Setting")]
    public GameObject magicCircle;
    public Transform hurricaneTrans;
    public GameObject hurricane;
    public float hmultipleDamage;

    [Space(10)]
    [HeaderAttribute("Dash Setting")]
    public float dashSpeed;
    public List<Transform> leftDashPos;
    public List<Transform> rightDashPos;
    public Transform dashEffectPos;
    public Transform dashEffectPos2;
    public GameObject dashEffect;
    public GameObject dashEffectL;
    public GameObject dashEffectR;
    /// <summary>
    /// Facing after a move. BackToPos sets it, and DashAttack reads it to choose the dash list and
    /// flips it after each dash.
    /// </summary>
    private bool isRight;
    private Transform selectPos;
    private GameObject saveDashEffect;

    [Space(10)]
    [HeaderAttribute("Air Ball")]
    public Transform airBallTrans;
    public GameObject airBall;
    public float amultipleDamage;

    [Space(10)]
    [HeaderAttribute("Refresh Collider Setting")]
    public float timerReset;
    public IEnumerator _couResetCol;
    public BoxCollider2D mainCol;
    public Vector2 saveSize;

    /// <summary>
    /// 1 sends BackToPos on to Hurricane and 2 sends it on to DashAttack. BackToPos resets it to 0
    /// after use.
    /// </summary>
    private int nextCmd;
    private float disPos;
    private int _direc;
    private bool canEnable;

    /// <summary>
    /// Runs in Awake so these fields are set before any Start method runs, including this
    /// component's own.
    /// </summary>
    void Awake()
    {
        actionList = GetComponent<ActionList>();
        aiMovement = GetComponent<AIMovement>();

        _couCheckSwitchDirect = aiMovement.CheckSwitchDirection();
        _couResetCol = ResetCollider();

        aiMovement.target = GameObject.FindGameObjectWithTag("Player");
        _couFreeMove = aiMovement.FreeMovement();

        // Saved before ResetCollider halves mainCol, so this is the full size that later restores
        // use.
        saveSize = mainCol.size;
    }

    void Start()
    {
        StartCoroutine(WaitingFight());
    }

    /// <summary>
    /// Alternates mainCol between half of its current size and saveSize, each for timerReset
    /// seconds. Every halving starts from the restored full size.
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
    /// Checks the flag each physics step and starts the first action once preparation ends.
    /// </summary>
    private IEnumerator WaitingFight()
    {
        while (ManageBossQuest.Instance.prepareFight == true)
        {
            yield return new WaitForFixedUpdate();
        }
        StartAction();
    }

    public void StartAction()
    {
        // While the animator is disabled no action is chosen, and the loop stays stopped until
        // EnableCode calls this again.
        if (!aiMovement._animator.enabled) { return; }
        // Thinkking sets actionState. If none of the strings below match, no routine starts and
        // the chain stops.
        actionList.Thinkking();

        if (actionList.actionState == "Chase")
        {
            Chase();
            return;
        }

        if (actionList.actionState == "Hurricane")
        {
            nextCmd = 1;
            StartCoroutine(BackToPos());
            return;
        }

        // Dash goes through BackToPos first, so DashAttack always starts from posL or posR facing
        // inward.
        if(actionList.actionState == "Dash")
        {
            nextCmd = 2;
            StartCoroutine(BackToPos());
            return;
        }

        if (actionList.actionState == "AirBall")
        {
            nextCmd = 2;
            StartCoroutine(AirBall());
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
    /// Unlike the attack routines, Chase sets no attack settings. It only runs movement, facing and
    /// the collider cycle for chaseTime seconds.
    /// </summary>
    private void Chase()
    {
        aiMovement.target = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(_couCheckSwitchDirect);
        StartCoroutine(_couFreeMove);
        StartCoroutine(_couResetCol);
        Invoke("TurnOffChase", chaseTime);
    }

    /// <summary>
    /// Stops the three chase coroutines, restores the full collider size in case it was halved, and
    /// zeroes the controller forces before choosing again.
    /// </summary>
    private void TurnOffChase()
    {
        StopCoroutine(_couCheckSwitchDirect);
        StopCoroutine(_couFreeMove);
        StopCoroutine(_couResetCol);
        mainCol.size = saveSize;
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
        actionList.curStamina = actionList.maxStamina;
        StartAction();
    }

    /// <summary>
    /// Chooses posL or posR with equal chance, since integer Random.Range(0, 2) gives 0 or 1. It
    /// moves there at backPosSpd until within about 0.5, then faces inward. The distance is
    /// measured before each step, so the last step can bring it closer still.
    /// </summary>
    private IEnumerator BackToPos()
    {
        _direc = Random.Range(0, 2);
        if (_direc == 0)
        {
            disPos = Vector2.Distance(transform.position, posL.transform.position);
            if (transform.position.x > posL.transform.position.x)
            {
                aiMovement.FlipLeft();
            }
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

        // Any other nextCmd value ends here without calling StartAction.
        if(nextCmd == 1)
        {
            StartCoroutine(Hurricane());
            nextCmd = 0;
        }else if(nextCmd == 2)
        {
            StartCoroutine(DashAttack());
            nextCmd = 0;
        }
    }

    /// <summary>
    /// Spawns the magic circle, waits 1.5 s, shows the name text and raises WingAttack. It also
    /// sets the attack settings that AIMovement uses for the hurricane. The routine does not call
    /// StartAction; the loop goes on only through TurnOffAttackAnim.
    /// </summary>
    private IEnumerator Hurricane()
    {
        Instantiate(magicCircle, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic", "Hurricane", new Vector3(transform.position.x, transform.position.y + 2.2f, transform.position.z));
        aiMovement._animator.SetBool("WingAttack", true);

        aiMovement.spawnAttackEffect = hurricaneTrans;
        aiMovement.multipleAttack = hmultipleDamage;
        aiMovement.effectAttack = hurricane;
    }

    /// <summary>
    /// Nothing in this class calls this. When called from outside, it clears WingAttack and starts
    /// the next action one second later.
    /// </summary>
    public void TurnOffAttackAnim()
    {
        aiMovement._animator.SetBool("WingAttack", false);
        Invoke("CallStartAction", 1f);
    }

    private void CallStartAction()
    {
        StartAction();
    }

    /// <summary>
    /// Dashes from the side position left by BackToPos to random points, turning around after each.
    /// The next action starts one second after the last dash.
    /// </summary>
    private IEnumerator DashAttack()
    {
        // Integer range with an exclusive upper bound, so there are 1 or 2 dashes.
        int dashAmount = Random.Range(1, 3);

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

            disPos = Vector2.Distance(transform.position, selectPos.transform.position);

            // No turn happens before the dash, so the isRight set by BackToPos or the previous
            // dash picks both the list and the effects. When facing right it uses dashEffectL and
            // a −90° Y rotation; when facing left, dashEffectR and 90°.
            if (isRight)
            {
                Instantiate(dashEffectL, dashEffectPos2.transform.position, Quaternion.identity);
                saveDashEffect = (GameObject)Instantiate(dashEffect, dashEffectPos.transform.position, Quaternion.identity);
                saveDashEffect.transform.eulerAngles = new Vector3(0, -90, 0);
            }
            else
            {
                Instantiate(dashEffectR, dashEffectPos2.transform.position, Quaternion.identity);
                saveDashEffect = (GameObject)Instantiate(dashEffect, dashEffectPos.transform.position, Quaternion.identity);
                saveDashEffect.transform.eulerAngles = new Vector3(0, 90, 0);
            }

            while (disPos > 0.5f)
            {
                disPos = Vector2.Distance(transform.position, selectPos.transform.position);
                transform.position = Vector3.MoveTowards(transform.position, selectPos.position, dashSpeed * Time.deltaTime);

                yield return 0;
            }

            // Turning around after each dash sends the next dash to the other list, so a two-dash
            // run crosses the arena and back.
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
        // Uses Invoke rather than a yield; DisableCode cancels the pending StartAction with its
        // other timers.
        Invoke("CallStartAction", 1f);
    }

    /// <summary>
    /// Waits 0.5 s, then sets the air ball attack settings and raises the AirBall flag. The next
    /// action starts only through TurnOffAirballAnim.
    /// </summary>
    private IEnumerator AirBall()
    {
        yield return new WaitForSeconds(0.5f);
        aiMovement.spawnAttackEffect = airBallTrans;
        aiMovement.multipleAttack = amultipleDamage;
        aiMovement.effectAttack = airBall;

        aiMovement._animator.SetBool("AirBall", true);

        yield return null;
    }

    /// <summary>
    /// Nothing in this class calls this. When called from outside, it lowers the AirBall flag and
    /// schedules StartAction one second later.
    /// </summary>
    public void TurnOffAirballAnim()
    {
        aiMovement._animator.SetBool("AirBall", false);
        Invoke("CallStartAction", 1f);
    }

    public void EnableCode()
    {
        // Acts only after DisableCode has set canEnable, so each disable allows one restart.
        if (!canEnable) { return; }
        aiMovement._animator.SetBool("Dash", false);
        aiMovement._animator.SetBool("AirBall", false);
        // An interrupted wing attack would end in TurnOffAttackAnim and start a second action.
        aiMovement._animator.SetBool("WingAttack", false);
        // A chase stopped mid-cycle can leave the collider at half size.
        mainCol.size = saveSize;
        StartAction();
        canEnable = false;
    }

    public void DisableCode()
    {
        StopAllCoroutines();
        CancelInvoke();
        // Arms EnableCode for exactly one restart.
        canEnable = true;
    }
}
