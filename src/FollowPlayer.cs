using UnityEngine;

public class FollowPlayer : MonoBehaviour {
   
    private GameObject player;
    public bool bot;
	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {

        // Snaps to the player every frame; bot mode sits 0.5 units below the player's position.
        if (bot == false) {
            transform.position = player.transform.position;
        } else {
            transform.position = new Vector3(player.transform.position.x, player.transform.position.y - 0.5f, player.transform.position.z);
        }
	}
}
