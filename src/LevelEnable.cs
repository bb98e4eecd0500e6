using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the areas of a level. An in-level warp sets currentLevel to the name of the area it leads
/// to; UpdateLevel then shows that area and hides the others.
/// </summary>
public class LevelEnable : MonoBehaviour {

	public static LevelEnable Instance;

	public string currentLevel;
	public List<GameObject> levels;

	void Awake()
	{
		Instance = this;
	}

	public void UpdateLevel()
	{
		for(int i=0; i<levels.Count; i++)
		{
			levels[i].SetActive(levels[i].name == currentLevel);
		}
	}
}
