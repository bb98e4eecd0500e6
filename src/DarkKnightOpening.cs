/*
 * Plays a scripted boss intro. After a delay the caster animates a spell and shows a floating
 * label. Once other code calls StartEffect and StartFade, it spawns a transformation effect and
 * cross-fades one sprite out and another in. It then swaps to the real boss and starts the fight.
 */
using UnityEngine;
using System.Collections;

public class DarkKnightOpening : MonoBehaviour {

    public GameObject dKnightOBJ;
    public GameObject bossPref;
    public SpriteRenderer hKnight;
    public SpriteRenderer dKnight;
    public GameObject magicCircle;
    public GameObject transformEffect;
    public Animator _animator;
    /// <summary>
    /// Alpha of the outgoing sprite. The fade loop runs only while it is above zero, so if it
    /// starts at zero or below, the cross-fade is skipped and the swap follows after one second.
    /// </summary>
    public float decAlpha;
    public float incAlpha;
	// Use this for initialization
	void Start () {
        StartCoroutine(AnimationBoss());
	}
    IEnumerator AnimationBoss()
    {
        yield return new WaitForSeconds(3f);
        _animator.SetBool("Cast", true);
        Instantiate(magicCircle,transform.position,Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        TextDamage.Instance.SpawnText("Magic","Darkling",new Vector3(transform.position.x,transform.position.y+2.2f,transform.position.z));
        _animator.SetBool("Cast", false);
    }
    public void StartEffect()
    {
        Instantiate(transformEffect,transform.position,Quaternion.identity);
    }
    public void StartFade()
    {
        StartCoroutine(FadeCharacter());
    }
    IEnumerator FadeCharacter()
    {
        // Each step moves 0.02 of alpha from one sprite to the other every 0.02 s. Starting from
        // 1, that is about 50 steps, roughly one second.
        while(decAlpha > 0)
        {
            decAlpha -= 0.02f;
            incAlpha += 0.02f;
            hKnight.color = new Color(1, 1, 1, decAlpha);
            dKnight.color = new Color(1, 1, 1, incAlpha);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(1f);
        dKnightOBJ.SetActive(false);
        bossPref.SetActive(true);
        SoundManagerA.Instance.PlayBGM();
        ManageBossQuest.Instance.StartFight(bossPref);
    }
}
