/*
 * Drives a boss health slider: Awake registers the static instance and hides the bar, SetHpCurrent
 * writes the fraction and hides the bar at zero or below, and the refill coroutine animates the
 * slider from empty to full with a sound on each step.
 */
using UnityEngine;
using System.Collections;

public class BossHPBar : MonoBehaviour
{
	public static BossHPBar Instance;
	public UISlider hpSlider;
	public UISprite hpBar;
	public UISprite hpGuage;
	public UILabel proText;

	// Use this for initialation

	void Awake ()
	{
		Instance = this;
		hpBar.gameObject.SetActive (false);

	
	}

	public void SetBossName (string _name)
	{
		proText.text = _name;
	}

	public void SetHpCurrent (float percent)
	{	
		if (percent <= 0) {
			hpBar.gameObject.SetActive (false);
		}
		hpSlider.value = percent;
		
	}

	public void PlayAnimationHPGuage ()
	{
		StartCoroutine (RefillBossHPGuage ());
	}

	IEnumerator RefillBossHPGuage ()
	{
		hpSlider.value = 0;

		while (hpSlider.value < 1) {

			// Each step adds 0.02 and then waits 0.02 seconds, so a full refill takes about fifty
			// steps. The clamp keeps float drift from pushing the value past 1.
			hpSlider.value += 0.02f;
			if (hpSlider.value > 1)
				hpSlider.value = 1;
			SoundManagerA.Instance.PlayingSound ("CountHPBoss");
			yield return new WaitForSeconds (0.02f);
		}
		
	}
}
