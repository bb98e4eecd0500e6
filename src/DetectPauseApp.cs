/*
 * Opens the pause menu when the app pauses, unless pausing is disabled or the summary or ranking
 * screen is open.
 */
using UnityEngine;

public class DetectPauseApp : MonoBehaviour {

	void OnApplicationPause(bool paused) 
	 {
	 	if(paused && !PauseMenu.Instance.disablePause && !SummaryScreen.Instance.isOpenSummary && !RankingBoard.Instance.isOpenRank)
		 {
            PauseMenu.Instance.OpenPauseMenu();
		}
	 }
	
}
