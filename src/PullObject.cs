/*
 * Parents each enemy entering its trigger to this object so the enemy is carried along, records it
 * in pullObject, and unparents it on exit. CancelParent unparents every recorded enemy that still
 * exists, as MagicBullet does before it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PullObject : MonoBehaviour {

	public List<GameObject> pullObject;
	int indexPull;

    void OnTriggerEnter2D(Collider2D col)
    {
		if (col.gameObject.tag == "Enemy") {
			col.transform.parent = transform;
			pullObject.Add(col.gameObject);
		}
    }

	void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.tag == "Enemy") {

			for (int i = 0; i < pullObject.Count; i++) {
				// Entries are matched by object, so enemies that share a name are told apart.
				if (pullObject[i] != null && pullObject [i] == col.gameObject) {
					col.transform.parent = null;
					pullObject.RemoveAt (i);
					return;
				}
			}
		}
	}

	public void CancelParent(){
		
		for (int i = 0; i < pullObject.Count; i++) {
			if (pullObject [i] != null) {
				pullObject [i].transform.parent = null;
			}
		}
	}
}
