/*
 * Gives global access for spawning effect prefabs, loaded by name from the Effect folder under
 * Resources, at a given position. PlayingEffectRe also returns the spawned object.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

    public static EffectManager Instance;

	// Use this for initialization
	public void Awake () {
        Instance = this;
	}

    public void PlayingEffect(string _effectName, Vector3 pos) {

        Instantiate(Resources.Load("Effect/"+_effectName), pos, Quaternion.identity);
      
    }

    public GameObject PlayingEffectRe(string _effectName, Vector3 pos) {

        return (GameObject)Instantiate(Resources.Load("Effect/" + _effectName), pos, Quaternion.identity);
    }
}
