/*
 * Toggles the loading animation object on one call and off the next, tracking the state in isOpen.
 */
using UnityEngine;

public class ControlLoadingScreen : MonoBehaviour {

	public GameObject jellyLoad;
	bool isOpen;
	

	public void EnableAnimation()
    {
		if(!isOpen)
        {
		jellyLoad.SetActive(true);
		isOpen = true;
		}else{
		isOpen = false;
		jellyLoad.SetActive(false);
		}
	}
}
