/*
 * Scripts a boss intro in three moves. After a delay the gryphon dashes to one point. This object
 * then jumps to a second point and turns around, and the gryphon dashes to a third. After another
 * jump it drifts slowly to a final point before the real boss is shown and the fight starts. Each
 * dash spawns a dash effect rotated to face its direction, and the Float animator flag is on only
 * while dashing. The moves run in strict order inside one coroutine, each loop yielding a frame
 * until the gryphon is within 0.5 units of its target.
 */
using UnityEngine;
using System.Collections;

public class GoldenGryphonOpening : MonoBehaviour {
    public GameObject gryphon;
    public GameObject bossPref;
    public Transform posA;
    public Transform posB;
    public Transform posC;
    public Transform posD;
    public Transform posE;
    public Animator ganimator;
    public Transform dashEffectPos;
    public GameObject dashEffect;
    private float disPos;
    GameObject saveDashEffect;
	// Use this for initialization
	void Start () {
        StartCoroutine(GoldenAnimation());
	}
    IEnumerator GoldenAnimation()
    {
        yield return new WaitForSeconds(3.5f);
        disPos = Vector2.Distance(gryphon.transform.position,posA.transform.position);
        ganimator.SetBool("Float",true);
        saveDashEffect = (GameObject)Instantiate(dashEffect,dashEffectPos.transform.position,Quaternion.identity);
        saveDashEffect.transform.eulerAngles = new Vector3(0f,90f,0f);
        // Distance is sampled before the move, so the loop ends on the frame after the gryphon
        // comes within 0.5 units. At 12 units per second it covers about 0.2 units per frame at 60
        // frames per second.
        while(disPos > 0.5f)
        {
            disPos = Vector2.Distance(gryphon.transform.position,posA.transform.position);
            gryphon.transform.position = Vector3.MoveTowards(gryphon.transform.position,posA.position,12f * Time.deltaTime);
            yield return null;
        }
        ganimator.SetBool("Float",false);
        // A negative x scale mirrors this object horizontally. Abs makes the result the same
        // whatever sign the scale had before.
        transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
        yield return new WaitForSeconds(0.5f);
        transform.position = posB.transform.position;
        disPos = Vector2.Distance(gryphon.transform.position,posC.transform.position);
        ganimator.SetBool("Float",true);
        saveDashEffect = (GameObject)Instantiate(dashEffect,dashEffectPos.transform.position,Quaternion.identity);
        saveDashEffect.transform.eulerAngles = new Vector3(0f,-90f,0f);
        while(disPos > 0.5f)
        {
            disPos = Vector2.Distance(gryphon.transform.position,posC.transform.position);
            gryphon.transform.position = Vector3.MoveTowards(gryphon.transform.position,posC.position,12f * Time.deltaTime);
            yield return null;
        }
        ganimator.SetBool("Float",false);
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
        yield return new WaitForSeconds(0.5f);
        transform.position = posD.transform.position;
        disPos = Vector2.Distance(gryphon.transform.position,posE.transform.position);
        while(disPos > 0.5f)
        {
            disPos = Vector2.Distance(gryphon.transform.position,posE.transform.position);
            gryphon.transform.position = Vector3.MoveTowards(gryphon.transform.position,posE.position,2f * Time.deltaTime);
            yield return null;
        }
        bossPref.SetActive(true);
        gryphon.SetActive(false);
        // Clearing the tag means lookups by the old tag no longer find this object.
        gameObject.tag = "Untagged";
        SoundManagerA.Instance.PlayBGM();
        ManageBossQuest.Instance.StartFight(bossPref);
    }
}
