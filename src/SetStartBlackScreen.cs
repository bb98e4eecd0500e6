/*
 * On Awake, makes blackScreen opaque black and plays its alpha tween forward.
 */
using UnityEngine;

public class SetStartBlackScreen : MonoBehaviour {
    public UISprite blackScreen;
	
    void Awake () {
        blackScreen.color = new Color(0, 0, 0, 1);
        blackScreen.GetComponent<TweenAlpha>().PlayForward();
	}
	
}
