/*
 * After six seconds spawns a transformation effect. About 0.3 s later it replaces this intro
 * object with the real boss, starts the music and begins the fight.
 */
using UnityEngine;
using System.Collections;

public class KingJellyOpening : MonoBehaviour {

    public GameObject transformEffect;
    public GameObject bossPref;
    // Use this for initialization
    void Start () {
        StartCoroutine(AnimationBoss());
	}
    IEnumerator AnimationBoss()
    {
        yield return new WaitForSeconds(6f);
        Instantiate(transformEffect,transform.position,Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        bossPref.SetActive(true);
        gameObject.SetActive(false);
        SoundManagerA.Instance.PlayBGM();
        ManageBossQuest.Instance.StartFight(bossPref);
    }
}
