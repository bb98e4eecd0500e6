/*
 * Drives a boss's attack cycle. Once the fight preparation flag clears, StartAction asks
 * ActionList to pick a state and runs the matching action, and each action ends by calling
 * StartAction again, forming a loop. Actions reuse AIMovement for movement and attacks, setting
 * its effect, spawn point and damage multiplier before each Attack call. DisableCode halts the
 * loop, and EnableCode resumes it only after a disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkeletonKingAction : MonoBehaviour {

    private ActionList actionList;
    private AIMovement aiMovement;
    [Header("Chase Setting")]
    [Space(10)]
    public float chaseTime;

    [Space(10)]
    [Header("Dark BallX2")]
    public GameObject magicCircle;
    public GameObject darkball;
    public Transform spawnLeft;
    public Transform spawnRight;
    public float dbmultipleDamage;

    bool isCast;
    int  castState;

    /// <summary>
    /// Kept in fields so the same instance can be started and stopped. A stopped enumerator resumes
    /// from its last yield when started again.
    /// </summary>
    IEnumerator _couCheckSwitchDirect = null;
    IEnumerator _couFreeMove          = null;

    [Header("Teleport")]
    [Space(10)]
    public Transform bodyTrans;
    public List<Transform> teleportTrans;
    public GameObject teleportEffect;
    public GameObject batEffect;
    public float tpmultipleDamage;

    [Header("Lighting")]
    [Space(10)]
    public List<Transform> lightingTrans;
    [HideInInspector]
    public List<int> randomLighting;
    [HideInInspector]
    public List<int> numLighting;
    public GameObject lighting;
    public float ltmultipleDamage;

    /// <summary>
    /// Set by DisableCode so that EnableCode acts only once per disable.
    /// </summary>
    bool canEnable = false;
    void Start()
    {
        actionList = GetComponent<ActionList>();
        aiMovement = GetComponent<AIMovement>();

        _couCheckSwitchDirect = aiMovement.CheckSwitchDirection();
        aiMovement.target     = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(_couCheckSwitchDirect);

        // Created here but not started; Chase starts it.
        _couFreeMove          = aiMovement.FreeMovement();

        StartCoroutine(WaitingFight());
    }
    IEnumerator WaitingFight()
    {
        // Polls every physics step until the boss quest manager reports that preparation is over.
        while(ManageBossQuest.Instance.prepareFight)
        {
            yield return new WaitForFixedUpdate();
        }
        StartAction();
    }
    public void StartAction()
    {
        // With the animator disabled, no action is chosen and the cycle pauses. EnableCode later
        // restarts it with a fresh call.
        if(!aiMovement._animator.enabled)
            return;
        // If the chosen state matches none of the names below, nothing is started and this class
        // makes no further StartAction call.
        actionList.Thinkking();
        if(actionList.actionState == "Chase")
            Chase();
        else if(actionList.actionState == "DarkBall")
            StartCoroutine(UseDarkBall());
        else if(actionList.actionState == "Teleport")
            StartCoroutine(Teleport());
        else if(actionList.actionState == "Lighting")
            StartCoroutine(Lighting());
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
        // Resting refills stamina to its maximum before the next choice.
        actionList.curStamina = actionList.maxStamina;
        StartAction();
    }
    
    void Chase()
    {
        aiMovement.target = GameObject.FindGameObjectWithTag("Player");
        // The chase lasts chaseTime seconds. TurnOffChase then stops the movement, zeroes the
        // controller's forces and picks the next action.
        StartCoroutine(_couFreeMove);
        Invoke("TurnOffChase",chaseTime);
    }
    void TurnOffChase()
    {
        StopCoroutine(_couFreeMove);
        aiMovement._controller.SetForce(Vector2.zero);
        aiMovement._controller.SetHorizontalForce(0);
        StartAction();
    }

    IEnumerator UpdateAnimationMagic()
    {
        while(true)
        {
            // Copies the cast flags to the animator every physics step while a spell runs.
            aiMovement._animator.SetBool("Cast", isCast);
            aiMovement._animator.SetInteger("CastState", castState);
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator UseDarkBall()
    {
        // Started by name so that StopCoroutine with the same name can end it.
        StartCoroutine("UpdateAnimationMagic");
        Instantiate(magicCircle, transform.position, Quaternion.identity);
        isCast = true;
        castState = 0;
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic","Dark Ball X2",new Vector3(transform.position.x,transform.position.y+2.2f,transform.position.z));
        castState = 1;
        yield return new WaitForSeconds(0.3f);
        // Both shots share the dark ball effect and damage multiplier. Only the spawn point
        // changes between the two Attack calls.
        aiMovement.effectAttack = darkball;
        aiMovement.spawnAttackEffect = spawnLeft;
        aiMovement.multipleAttack = dbmultipleDamage;
        aiMovement.Attack();

        aiMovement.spawnAttackEffect = spawnRight;
        aiMovement.Attack();
        yield return new WaitForSeconds(0.7f);
        castState = 1;
        isCast = false;
        yield return new WaitForSeconds(1);
        // Stopped by name, once the loop has shown the end of the cast.
        StopCoroutine("UpdateAnimationMagic");
        StartAction();
    }
    IEnumerator Teleport()
    {
        yield return new WaitForSeconds(1);
        TextDamage.Instance.SpawnText("Magic","Teleport",new Vector3(transform.position.x,transform.position.y+2.2f,transform.position.z));
        SoundManagerA.Instance.PlayingSound("Blink");
        Instantiate(teleportEffect, bodyTrans.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        // The int overload of Random.Range excludes the upper bound, so any non-empty list yields
        // a valid index. An empty list gives 0 and the indexing below throws.
        int randomTrans = Random.Range(0,teleportTrans.Count);
        Instantiate(teleportEffect, teleportTrans[randomTrans].transform.position, Quaternion.identity);
        transform.position = teleportTrans[randomTrans].transform.position;
        // The bat effect spawns at the body's position after the jump.
        aiMovement.spawnAttackEffect = bodyTrans;
        aiMovement.multipleAttack = tpmultipleDamage;
        aiMovement.effectAttack = batEffect;
        aiMovement.Attack();
        yield return new WaitForSeconds(0.7f);
        castState = 1;
        isCast = false;
        yield return new WaitForSeconds(1);
        StartAction();
    }

    IEnumerator Lighting()
    {
        StartCoroutine("UpdateAnimationMagic");
        SetRandomLighting();
        Instantiate(magicCircle, transform.position, Quaternion.identity);
        isCast = true;
        castState = 0;
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic","Dark Lighting",new Vector3(transform.position.x,transform.position.y+2.2f,transform.position.z));
        castState = 1;
        yield return new WaitForSeconds(0.3f);
        // Strikes one point every 0.7 s in shuffled order, so each lighting point is hit exactly
        // once per cast.
        for(int i = 0;i < lightingTrans.Count;i++)
        {
            aiMovement.spawnAttackEffect = lightingTrans[randomLighting[i]];
            aiMovement.multipleAttack = ltmultipleDamage;
            aiMovement.effectAttack = lighting;
            aiMovement.Attack();
            yield return new WaitForSeconds(0.7f);
        }
        yield return new WaitForSeconds(0.5f);
        castState = 1;
        isCast = false;
        yield return new WaitForSeconds(1);
        StopCoroutine("UpdateAnimationMagic");
        StartAction();
    }

    /// <summary>
    /// Builds a random permutation of 0 to n-1 by drawing without replacement. With three points,
    /// drawing positions 1, 0, 0 from [0,1,2] gives [1,0,2].
    /// </summary>
    void SetRandomLighting()
    {
        numLighting.Clear();
        randomLighting.Clear();
        for(int i = 0; i < lightingTrans.Count;i++)
        {
            numLighting.Add(i);
        }
        for(int i = 0; i < lightingTrans.Count;i++)
        {
            int randomIndex = Random.Range(0,numLighting.Count);
            randomLighting.Add(numLighting[randomIndex]);
            numLighting.RemoveAt(randomIndex);
        }
    }
    public void EnableCode()
    {
        if(!canEnable)
            return;
        // Clears cast flags that an interrupted spell may have left on the animator. It then
        // starts a new direction-check enumerator, since StopAllCoroutines ended the old one.
        aiMovement._animator.SetBool("Cast", false);
        aiMovement._animator.SetInteger("CastState", 0);
        _couCheckSwitchDirect = aiMovement.CheckSwitchDirection();
        StartCoroutine(_couCheckSwitchDirect);
        StartAction();
        canEnable = false;
    }
    public void DisableCode()
    {
        // Stops every coroutine, including the action cycle, and cancels any pending TurnOffChase
        // call.
        StopAllCoroutines();
        CancelInvoke();
        canEnable = true;
    }
}
