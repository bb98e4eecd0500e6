/*
 * A trigger zone that, when a Player-tagged collider enters, plays a sound, hides its marker and
 * starts tutorial step two or three by tutorType. Resetting tutorType to 0 makes it fire only
 * once.
 */
using UnityEngine;

public class DetectTutorial : MonoBehaviour
{
	public int tutorType;
	public GameObject markEffect;

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player") 
		{
			if (tutorType == 1) 
			{
				SoundManagerA.Instance.PlayingSound ("ToTutorPoint");
				markEffect.SetActive (false);
				StartCoroutine (ControlTutorial.Instance.Tutorial02 ());
				tutorType = 0;
			}	

			if (tutorType == 2) 
			{
				SoundManagerA.Instance.PlayingSound ("ToTutorPoint");
				markEffect.SetActive (false);
				StartCoroutine (ControlTutorial.Instance.Tutorial03 ());
				tutorType = 0;
			}	
		}
	}
}
