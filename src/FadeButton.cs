/*
 * Press and release handlers for a button image. While held it shows at full alpha and 90% scale,
 * and on release it goes back to 0.4 alpha and full size.
 */
using UnityEngine;
using UnityEngine.UI;
public class FadeButton : MonoBehaviour {
    public Image img;
	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
	}

    public void PressButton() {
        img.color = new Color(255, 255, 255, 1);
        gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    public void ReleaseButton() {
        img.color = new Color(255, 255, 255, 0.4f);
        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
	
}
