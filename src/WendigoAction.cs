/*
 * Runs a second boss's action loop in the same pattern. After fight preparation ends, StartAction
 * asks ActionList for a state and runs a chase-and-attack, a smash, a force punch, a stun wait or
 * a rest, and each branch ends by calling StartAction again. AIMovement enumerators are created
 * once in Awake and started or stopped as each action needs them, while the normal animator update
 * runs from Start onward. Smash and ForcePunch run the direction check briefly, set the attack
 * effect and multiplier, and drive their animator flags through a loop started by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WendigoAction : MonoBehaviour {

    private ActionList actionList;
    private AIMovement aiMovement;
    [Header("Chase Setting")]
    [Space(10)]
    public float chaseTime;

    /// <summary>
    /// Created in Awake and reused. After a stop, starting one again resumes it from its last
    /// yield.
    /// </summary>
    IEnumerator _CdetectPlayer     = null;
    IEnumerator _CmoveToPlayer     = null;
    IEnumerator _Cattack           = null;
    IEnumerator _CUpdateNormalAnim = null;
    IEnumerator _CSwitchDirec      = null;
    [Header("NormalAttack")]
    [Space(10)]
    public float multipleAttack;
	public GameObject effectAttack;

    [Space(10)]
    [Header("Smash")]
    public float multipleAttackSmash;
    public GameObject effectAttackSmash;
    /// <summary>
    /// Read every physics step by UpdateAnimationAttack while a Smash or ForcePunch runs.
    /// </summary>
    public bool isSmash;
    public WendigoIceFall sIceFall;

    [Space(10)]
    [Header("ForcePunch")]
    public float multipleAttackPunch;
    public GameObject effectAttackPunch;
    public bool isPunch;

    bool canEnable = false;
	void Awake()
    {

        actionList = GetComponent<ActionList>();
        aiMovement = GetComponent<AIMovement>();
        
        // Awake builds the enumerators before Start and the actions use them.
        _CUpdateNormalAnim = aiMovement.UpdateAnimator();

        _CSwitchDirec      = aiMovement.CheckSwitchDirection();
        _CdetectPlayer     = aiMovement.DetectPlayer();
        _CmoveToPlayer     = aiMovement.MoveToPlayer();
        _Cattack           = aiMovement.CheckAttack();
    }
    void Start()
    {
        StartCoroutine(WaitingFight());

        // The normal animator update runs alongside every action from here on, until DisableCode.
        StartCoroutine(_CUpdateNormalAnim);
    }
    IEnumerator WaitingFight()
    {
        while(ManageBossQuest.Instance.prepareFight)
        {
            yield return new WaitForFixedUpdate();
        }
        StartAction();
    }
    public void StartAction()
    {
        // With the animator disabled, the cycle pauses until EnableCode calls StartAction again.
        if(!aiMovement._animator.enabled)
            return;
        actionList.Thinkking();
        if(actionList.actionState == "NormalAttack")
            NormalAttack();
        else if(actionList.actionState == "Smash")
            StartCoroutine(Smash());
        else if(actionList.actionState == "ForcePunch")
            StartCoroutine(ForcePunch());
        else if(actionList.actionState == "Stun")
            StartCoroutine(Stun());
        else if(actionList.actionState == "Rest")
            StartCoroutine(Rest());
    }
    IEnumerator Stun()
    {
        yield return new WaitForSeconds(actionList.stunTime);
        StartAction();
    }
    IEnumerator Rest()
    {
        yield return new WaitForSeconds(actionList.restTime);
        actionList.curStamina = actionList.maxStamina;
        StartAction();
    }

    void NormalAttack()
    {
        // Restores the multiplier and effect that Smash and ForcePunch overwrite, so chase attacks
        // use the normal values.
        SetDefaultAttack();
        // The detect, move and attack loops run together for chaseTime seconds. TurnOffChase then
        // stops all three and zeroes the controller's forces.
        StartCoroutine(_CdetectPlayer);
        StartCoroutine(_CmoveToPlayer);
        StartCoroutine(_Cattack);
        Invoke("TurnOffChase",chaseTime);
    }
    void TurnOffChase()
    {
        StopCoroutine(_CdetectPlayer);
        StopCoroutine(_CmoveToPlayer);
        StopCoroutine(_Cattack);
        aiMovement._controller.SetForce(Vector2.zero);
        aiMovement._controller.SetHorizontalForce(0);
        StartAction();
    }
    void SetDefaultAttack()
    {
        aiMovement.multipleAttack = multipleAttack;
        aiMovement.effectAttack = effectAttack;
    }
    IEnumerator UpdateAnimationAttack()
    {
        while(true)
        {
            aiMovement._animator.SetBool("Smash", isSmash);
            aiMovement._animator.SetBool("ForcePunch", isPunch);
            yield return new WaitForFixedUpdate();
        }
    }
    IEnumerator Smash()
    {        
        // Runs AIMovement's direction check for only 0.2 s before the wind-up begins.
        StartCoroutine(_CSwitchDirec);
        yield return new WaitForSeconds(0.2f);
        StopCoroutine(_CSwitchDirec);
        StartCoroutine("UpdateAnimationAttack");
        aiMovement.multipleAttack = multipleAttackSmash;
        aiMovement.effectAttack = effectAttackSmash;
        yield return new WaitForSeconds(0.8f);
        // Timeline: a 0.8 s wind-up, then the Smash flag stays on for 0.5 s, then 2 to 4 ice falls
        // (the int Range excludes 5), then 0.5 s before the next choice.
        isSmash = true;
        yield return new WaitForSeconds(0.5f);
        sIceFall.SpawnIceFall(Random.Range(2,5));
        isSmash = false;
        yield return new WaitForSeconds(0.5f);
        StopCoroutine("UpdateAnimationAttack");
        StartAction();
    }
    IEnumerator ForcePunch()
    {
        StartCoroutine(_CSwitchDirec);
        yield return new WaitForSeconds(0.2f);
        StopCoroutine(_CSwitchDirec);
        StartCoroutine("UpdateAnimationAttack");
        aiMovement.multipleAttack = multipleAttackPunch;
        aiMovement.effectAttack = effectAttackPunch;
        isPunch = true;
        yield return new WaitForSeconds(0.4f);
        Vector3 ShakeParameters = new Vector3(1.5f, 0.5f, 1f);
        // The camera shakes 0.4 s into the punch, while the ForcePunch flag stays on for 1.2 s in
        // total.
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().Shake(ShakeParameters);
        yield return new WaitForSeconds(0.8f);
        isPunch = false;
        yield return new WaitForSeconds(0.5f);
        StopCoroutine("UpdateAnimationAttack");
        StartAction();
    }

    public void EnableCode()
    {
        if(!canEnable)
            return;
        aiMovement._animator.SetBool("Smash", false);
        aiMovement._animator.SetBool("ForcePunch", false);
        // An interrupted Smash or ForcePunch leaves its flag set for the next attack's loop.
        isSmash = false;
        isPunch = false;
        // A new animator-update enumerator replaces the one StopAllCoroutines ended.
        _CUpdateNormalAnim = aiMovement.UpdateAnimator();
        StartCoroutine(_CUpdateNormalAnim);
        StartAction();
        canEnable = false;
    }
    public void DisableCode()
    {
        // Stops every coroutine, including the normal animator update, and cancels a pending
        // TurnOffChase.
        StopAllCoroutines();
        CancelInvoke();
        canEnable = true;
    }
}
