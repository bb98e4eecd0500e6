/*
 * Runs a boss intro on Start: after 5 s it spawns a bat effect, 1.2 s later a darkness effect, and
 * 0.5 s after that it shows the boss, plays the music and starts the fight.
 */
using UnityEngine;
using System.Collections;

public class SkeletonKingOpenning : MonoBehaviour
{
    public GameObject batEffect;
    public GameObject darkComingEffect;
    public GameObject bossPref;

    void Start()
    {
        StartCoroutine(AnimationBoss());
    }

    IEnumerator AnimationBoss()
    {
        yield return new WaitForSeconds(5);

        Instantiate(batEffect, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.2f);
        Instantiate(darkComingEffect, transform.position, Quaternion.identity);

        yield return new WaitForSeconds(0.5f);

        // The boss is activated before the fight manager receives it.
        bossPref.SetActive(true);

        SoundManagerA.Instance.PlayBGM();
        ManageBossQuest.Instance.StartFight(bossPref);
    }
}
