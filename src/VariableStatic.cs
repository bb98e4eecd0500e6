/*
 * Holds game-wide settings and progress flags as static fields, so values persist across scene
 * loads and any script reads or writes them directly. A languageSet of 0 selects the Thai fonts
 * and text elsewhere, any other value English.
 */
using UnityEngine;

public class VariableStatic : MonoBehaviour
{
	//Scene Setting
	public static string nextWarp;
	public static string nextBGM;
	public static bool setNewMap;
	
	//Setting
	public static int languageSet=0;

	//Battle Setting
	public static bool isSpawnPlayer = true;

	//other prefs
	public static bool isSpawnPref=true;
	public static bool updatePassive=true;

	//Quest	Status
	public static bool waitDrawGesture=false;

	//Save&Load
	public static bool loadGame=false;

	//ranking
	public static int upRankingPart=0;
	public static bool upgradeRank=false;
	public static int checkRankPart=0;

	//Boss Fight Check
	public static bool violaPart1=false;
	public static bool violaPart2=false;
	public static bool greyPart=false;
	public static bool leoPart=false;

	//tutorial part
	public static int tutorialPart=0;
	
	//destroyall
	public static bool destroyAll = false;
	public static Vector3 fallSpawnPoint;
	
	//createNew
	public static int currentSlot = 0;
	
	//Reset
	public static void ResetVariable()
	{
		// Clears quest, save-load, ranking and boss flags only; language, scene, spawn, tutorial
		// and slot values keep their current values.
		waitDrawGesture = false;
		updatePassive = true;
		loadGame=false;
		upRankingPart=0;
		upgradeRank=false;
		checkRankPart=0;
		violaPart1=false;
		violaPart2=false;
		greyPart=false;
		leoPart=false;
	}
}
