using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This class knows when it's collide with the player, then reload that scene
/// </summary>
public class LevelRestarter : MonoBehaviour {
 
	void OnTriggerEnter2D(Collider2D collider)
	{
		// Only objects tagged Player trigger a restart.
		if(collider.tag == "Player")
		{
			// This reloads the current level by name, resetting all scene state.
			SceneManager.LoadScene(Application.loadedLevelName);
		}
	}
}
