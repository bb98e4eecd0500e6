/*
 * Waits two seconds, plays the splash fade in reverse, waits two more seconds, then loads the
 * title scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ControlSplash : MonoBehaviour {

    public TweenAlpha splashAlpha;

    void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2f);
        splashAlpha.PlayReverse();
        yield return new WaitForSeconds(2f);
        yield return SceneManager.LoadSceneAsync("TitleScene");
    }
}
