/*
 * Slides the gryphon toward an end marker after a short delay, then swaps it for the real boss and
 * starts the battle music and the fight.
 */
using UnityEngine;
using System.Collections;

public class GryphonOpening : MonoBehaviour {

    public GameObject gryphon;
    public Transform markEnd;
    public GameObject bossPref;
    private float disPos;
	// Use this for initialization
	void Start () {
        StartCoroutine(AnimationBoss());
	}
    public IEnumerator AnimationBoss()
    {
        yield return new WaitForSeconds(3f);
        disPos = Vector2.Distance(gryphon.transform.position,markEnd.transform.position);
        // Distance is taken before each step, so movement at 1.5 units per second stops the frame
        // after the gryphon gets within 0.5 units of the marker.
        while(disPos > 0.5f)
        {
            disPos = Vector2.Distance(gryphon.transform.position,markEnd.transform.position);
            gryphon.transform.position = Vector3.MoveTowards(gryphon.transform.position,markEnd.position,1.5f * Time.deltaTime);
            yield return null;
        }
        bossPref.SetActive(true);
        gryphon.SetActive(false);
        SoundManagerA.Instance.PlayBGM();
        ManageBossQuest.Instance.StartFight(bossPref);
    }
}
