/*
 * Pulls the Player the same way. Entering parents it here, leaving unparents it and removes the
 * first recorded entry with the same name, and CancelParent unparents every recorded entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class PullObjectPlayer : MonoBehaviour {

	public List<GameObject> pullObject;
	int indexPull;

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player") {
			col.transform.parent = transform;
			pullObject.Add(col.gameObject);
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player") {

			for (int i = 0; i < pullObject.Count; i++) {
				if (pullObject[i].name == col.gameObject.name) {
					col.transform.parent = null;
					pullObject.RemoveAt (i);
					return;
				}
			}
		}
	}

	public void CancelParent(){

		for (int i = 0; i < pullObject.Count; i++) {
			pullObject [i].transform.parent = null;
		
		}
	}
}
