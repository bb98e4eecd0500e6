/*
 * Animates a loading label's trailing dots in an endless half-second cycle: one, two, three, then
 * two again.
 */
using UnityEngine;
using System.Collections;

public class AnimateLoadingText : MonoBehaviour {

	// Use this for initialization
	public UILabel textLoading;
	
	void Start ()
    {
		StartCoroutine(AnimateLoading());
	}
	
	public IEnumerator AnimateLoading()
    {
		// Nothing breaks this loop; the coroutine keeps running until its GameObject is
		// deactivated or destroyed.
		while(true)
        {
			
			 yield return new WaitForSeconds(0.5f);
			textLoading.text = "Now Loading.";
			 yield return new WaitForSeconds(0.5f);
			textLoading.text = "Now Loading..";
			 yield return new WaitForSeconds(0.5f);
			textLoading.text = "Now Loading...";
			 yield return new WaitForSeconds(0.5f);
			textLoading.text = "Now Loading..";
		}
		
	}
}
