using UnityEngine;

//<summary>
// This class attaches itself to the main camera and makes sure it's always rendered exactly behind it.
// This way, you can have your background follow the active camera at a fixed depth.
//</summary>
public class LevelBackground :MonoBehaviour
{
	void Start () 
	{
		// This needs an object tagged MainCamera when the scene starts.
		transform.parent=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Transform>();
		// A local z of 10 keeps it a fixed 10 units along the camera's view axis.
		transform.localPosition=new Vector3(0,0,10);
	}
}
