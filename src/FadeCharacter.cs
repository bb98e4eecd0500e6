/*
 * Fades a sprite's alpha in or out as coroutines, pausing its Animator while the fade runs.
 */
using UnityEngine;
using System.Collections;

public class FadeCharacter : MonoBehaviour
{
	public SpriteRenderer spriteChar;
	private float alpha;

	void Start()
	{
		spriteChar = GetComponent<SpriteRenderer>();
	}

	public IEnumerator FadeIn()
	{
		alpha = 0f;
		GetComponent<Animator>().enabled = false;

		// Steps of 0.02 take about fifty loops, each waiting at least 0.01 seconds.
		while(alpha<1f)
		{
			alpha += 0.02f;
			spriteChar.color = new Color(spriteChar.color.r,spriteChar.color.g,spriteChar.color.b,alpha);
			yield return new WaitForSeconds(0.01f);
		}
		GetComponent<Animator>().enabled = true;
	}

	public IEnumerator FadeOut()
	{
		alpha = 1f;
		// The Animator stays off after fading out; FadeIn turns it back on.
		GetComponent<Animator>().enabled = false;

		while(alpha>0f)
		{
			
			alpha -= 0.02f;
			spriteChar.color = new Color(spriteChar.color.r,spriteChar.color.g,spriteChar.color.b,alpha);
			yield return new WaitForSeconds(0.01f);
		}
	}
}
