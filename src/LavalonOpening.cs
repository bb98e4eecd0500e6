/*
 * Drops this object under reduced gravity after a delay and polls each frame until it touches a
 * trigger tagged LavalonG. The ground animation and effect then play and the real boss takes over
 * the fight.
 */
using UnityEngine;
using System.Collections;

public class LavalonOpening : MonoBehaviour {
    public GameObject touchGroundEffect;
    public Rigidbody2D rBody;
    public GameObject bossPref;
    bool isGround = false;
    // Use this for initialization
    void Start () {
        StartCoroutine(AnimationBoss());
	}
    IEnumerator AnimationBoss()
    {
        yield return new WaitForSeconds(3f);
        rBody.gravityScale = 0.6f;
        while(true)
        {
            if(isGround)
            {
                bossPref.SetActive(true);
                // Deactivating this object stops the coroutine at its next yield, so this handoff
                // runs only once.
                gameObject.SetActive(false);
                SoundManagerA.Instance.PlayBGM();
                ManageBossQuest.Instance.StartFight(bossPref);
            }
            yield return null;
        }
    }
    void OnTriggerEnter2D(Collider2D c)
    {
        if(c.gameObject.tag == "LavalonG")
        {
            GetComponent<Animator>().SetBool("Ground", true);
            Instantiate(touchGroundEffect,transform.position,Quaternion.identity);
            isGround = true;
        }
    }
}
