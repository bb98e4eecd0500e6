using UnityEngine;

//<summary>
// a simple class for finish zones. Finish zones hold the name of the level they should lead to, then when they're hit by the character, they ask the LevelManager for that particular instance.
//</summary>
public class FinishLevel : MonoBehaviour {

	public string LevelName;

	public void OnTriggerEnter2D (Collider2D collider) 
	{
		// if what we're colliding with isn't a character, we do nothing and exit
		if (collider.GetComponent<CharacterBehavior>()==null)
		{
			return;
		}
		
		// LevelName is passed unchanged when any object with a CharacterBehavior enters.
		LevelManager.Instance.GotoLevel(LevelName);
	}
}
