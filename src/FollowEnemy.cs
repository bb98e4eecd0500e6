/*
 * On Start, finds an object tagged Enemy and makes this object its child, so it moves with it.
 */
using UnityEngine;

public class FollowEnemy : MonoBehaviour {
   
    public GameObject player;
    public bool bot;
	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Enemy");
        transform.parent = player.transform;
	}
	
}
