/*
 * After four seconds spawns an opening effect at this object. About 0.3 s later it shows the boss,
 * starts the music and begins the fight, leaving this object active.
 */
using UnityEngine;
using System.Collections;

public class HeavenKnightOpening : MonoBehaviour {

    public GameObject openEffect;
    public GameObject bossPref;
	// Use this for initialization
	void Start () {
        StartCoroutine(AnimationBoss());
	}
    IEnumerator AnimationBoss()
    {
        yield return new WaitForSeconds(4f);
        Instantiate(openEffect,transform.position,Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        bossPref.SetActive(true);
        SoundManagerA.Instance.PlayBGM();
        ManageBossQuest.Instance.StartFight(bossPref);
    }
}
