using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the tutorial pictures. A dialogue line's picCode names the picture to show; the others
/// are hidden, and a code that names no picture hides them all.
/// </summary>
public class CallTutorPic : MonoBehaviour {

	public static CallTutorPic Instance;

	public List<GameObject> tutorPics;

	void Awake()
	{
		Instance = this;
	}

	public void CommandPic(string _picCode)
	{
		for(int i=0; i<tutorPics.Count; i++)
		{
			tutorPics[i].SetActive(tutorPics[i].name == _picCode);
		}
	}
}
