/*
 * Shows the player's face sprite on this object, first half a second after start, then on request.
 */
using UnityEngine;

public class UpdateFace : MonoBehaviour {

	public static UpdateFace Instance;

	void Awake(){
		Instance = this;
	}

	void Start () {
		Invoke("FaceUpdate",0.5f);
	}
	
	public void FaceUpdate(){
		GetComponent<UISprite>().spriteName = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerAvatar> ().faceAvatar;
	}
}
