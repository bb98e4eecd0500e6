/*
 * When CheckIsDead is called, type 1 starts tutorial step four and type 2 starts step five.
 */
using UnityEngine;

public class DetectEnemyTutorial : MonoBehaviour
{
	public EnemyStatus eStat;
	public int tutorType;

	public void CheckIsDead()
	{
		if (tutorType == 1) 
		{
			ControlTutorial.Instance.StartTutor04 ();
		}

		if (tutorType == 2) 
		{
			ControlTutorial.Instance.StartTutor05 ();
		}
	}
}
