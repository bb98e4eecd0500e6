/*
 * Runs a boss intro on Start: after 5 s an ice-crack effect spawns, and 0.1 s later the frozen
 * object is hidden, the boss is shown, the music plays and the fight begins.
 */
using UnityEngine;
using System.Collections;

public class WendigoOpening : MonoBehaviour
{
    public GameObject freezeOBJ;
    public GameObject iceCrackEffect;
    public GameObject bossPref;

    void Start()
    {
        StartCoroutine(AnimationBoss());
    }

    IEnumerator AnimationBoss()
    {
        yield return new WaitForSeconds(5);

        Instantiate(iceCrackEffect, transform.position, Quaternion.identity);

        yield return new WaitForSeconds(0.1f);

        freezeOBJ.SetActive(false);
        bossPref.SetActive(true);

        SoundManagerA.Instance.PlayBGM();
        ManageBossQuest.Instance.StartFight(bossPref);
    }
}
