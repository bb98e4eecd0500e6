/*
 * Plays a boss intro cutscene. After 3 s the cutscene actor walks to markEnd with the IsMove
 * animator flag set, the real boss prefab is moved to where it stops, and the first dialogue opens
 * with special code "Roven01". StartLog02, StartFight and StartLog03 are public coroutines started
 * from outside. The dialogues are tagged "Roven02" and "Roven03", and StartFight hides the actor,
 * shows the boss and hands it to ManageBossQuest. TheEnd launches fireworks on a timer until
 * DisableFirework stops them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RovenOpening : MonoBehaviour
{
    public static RovenOpening Instance;

    public GameObject roven;
    public Animator _animator;
    public Transform markEnd;
    public GameObject bossPref;
    /// <summary>
    /// Remaining distance to markEnd, recomputed every frame during the walk.
    /// </summary>
    private float disPos = 0.0f;

    private TweenAlpha cgRoven;

    //On end
    public GameObject fireworkEffect;
    public List<Transform> fireworkTrans;

    //Npc Log
    public NpcMessage log01, log02, log03;

    private int indexTrans;

    void Start()
    {
        Instance = this;

        StartCoroutine(AnimationBoss());

        // The path "UI Root/CG Roven" must exist; if it does not, Find returns null and
        // GetComponent throws.
        cgRoven = GameObject.Find("UI Root/CG Roven").GetComponent<TweenAlpha>();

        DataNPC.Instance.ClearData();
        GUISummonNPC.Instance.CheckSummon();
    }

    public IEnumerator AnimationBoss()
    {
        yield return new WaitForSeconds(3);

        // Measured before the loop, so the walk is skipped when the actor already starts within
        // 0.5 units.
        disPos = Vector2.Distance(roven.transform.position, markEnd.transform.position);
        _animator.SetBool("IsMove", true);

        // Speed is 3 units per second, and MoveTowards never overshoots. The distance is read
        // before each move, so the loop ends one frame after the actor comes within 0.5.
        while (disPos > 0.5f)
        {
            disPos = Vector2.Distance(roven.transform.position, markEnd.transform.position);
            roven.transform.position = Vector3.MoveTowards(roven.transform.position, markEnd.transform.position, 3 * Time.deltaTime);

            yield return null;
        }

        _animator.SetBool("IsMove", false);
        // The boss is placed where the actor stopped, so the swap in StartFight happens in place.
        bossPref.transform.position = roven.transform.position;

        yield return new WaitForSeconds(1.5f);

        //Log 01
        ControlMessageBox.Instance.disableShowControl = true;
        log01.SetMessage();
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Roven01";
        ControlMessageBox.Instance.clearMessage = true;
    }

    public IEnumerator StartLog02()
    {
        // Stores 1 under "CG5" when the second dialogue starts.
        EncryptedPlayerPrefs.SetInt("CG5", 1);

        //Log 02
        yield return new WaitForSeconds(1);

        cgRoven.PlayForward();

        yield return new WaitForSeconds(1);

        SoundManagerA.Instance.PlayBGM();

        yield return new WaitForSeconds(0.7f);

        log02.SetMessage();

        yield return new WaitForSeconds(0.3f);

        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Roven02";
        ControlMessageBox.Instance.clearMessage = true;
    }

    public IEnumerator StartFight()
    {
        //Start Fight
        yield return new WaitForSeconds(1);

        // The CG fades out, and the boss appears 1.3 s later.
        cgRoven.PlayReverse();

        yield return new WaitForSeconds(1);

        yield return new WaitForSeconds(0.3f);

        bossPref.SetActive(true);
        roven.SetActive(false);
        ControlMessageBox.Instance.disableShowControl = false;

        ManageBossQuest.Instance.StartFight(bossPref);
    }

    public IEnumerator StartLog03()
    {
        //Log 03
        yield return new WaitForSeconds(1);

        yield return new WaitForSeconds(0.7f);
        
        log03.SetMessage();

        yield return new WaitForSeconds(0.3f);

        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Roven03";
        ControlMessageBox.Instance.clearMessage = true;
    }

    public void TheEnd()
    {
        // Spawns the first firework after 0.7 s and another every 0.7 s until DisableFirework
        // cancels them.
        InvokeRepeating("SpawnFirework", 0.7f, 0.7f);

        QuestManage.Instance.SlayBoss();
    }

    public void DisableFirework()
    {
        CancelInvoke("SpawnFirework");
    }

    void SpawnFirework()
    {
        // The upper bound is exclusive, so every pick is a valid index into fireworkTrans.
        indexTrans = Random.Range(0, fireworkTrans.Count);
        Instantiate(fireworkEffect, fireworkTrans[indexTrans].position, Quaternion.identity);
    }

}
