/*
 * Loading-scene controller that takes the target scene and music from VariableStatic. Awake
 * removes the persistent UI, the data objects and the player when the warp is Intro-End or
 * destroyAll is set. Start frees unused assets and runs SetLoad, which waits a second and then
 * loads the scene in the background with activation held back. It then starts the next BGM fade
 * and activates the scene two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadNextScene : MonoBehaviour {

	AsyncOperation asyncN;
    GameObject saveLoadplat;

    void Awake() {

        if (VariableStatic.nextWarp == "Intro-End") {
            Destroy(GameObject.Find("UI Root"));
            Destroy(GameObject.Find("DataMagic"));
            Destroy(GameObject.Find("DataFairy"));
            Destroy(GameObject.Find("DataMaterial"));
            Destroy(GameObject.Find("DataQuest"));
            Destroy(GameObject.Find("Player(Clone)"));
        }

        if (VariableStatic.destroyAll == true) {
            Destroy(GameObject.Find("UI Root"));
            Destroy(GameObject.Find("DataMagic"));
            Destroy(GameObject.Find("DataFairy"));
            Destroy(GameObject.Find("DataMaterial"));
            Destroy(GameObject.Find("DataQuest"));
            Destroy(GameObject.Find("Player(Clone)"));

            // Clearing the flag limits the teardown to the load that asked for it.
            VariableStatic.destroyAll = false;
        }
        

    }

	void Start () {

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
		
		StartCoroutine(SetLoad(1f, VariableStatic.nextWarp));
        		
	}

	public IEnumerator SetLoad(float waitTime, string sceneName)
	{
        if (sceneName==string.Empty) {
            StopAllCoroutines();
            yield return null;
        }

		yield return new WaitForSeconds(waitTime);

		asyncN = SceneManager.LoadSceneAsync(sceneName);
		// With activation disallowed, Unity holds async progress at 0.9, so the loop below breaks
		// there rather than waiting for isDone.
		asyncN.allowSceneActivation = false;

		while (!asyncN.isDone)
		{
			if(asyncN.progress >= 0.9f)
			{
                break;
			}

			yield return null;
		}

        if (VariableStatic.nextBGM != string.Empty) {
            SoundManagerA.Instance.M_FadeInOutBGM(0, VariableStatic.nextBGM);
        }

        yield return new WaitForSeconds(2);
				
        asyncN.allowSceneActivation = true;

        yield return asyncN;
	}
		
}
