/*
 * On Start, sets its AudioSource to the global SFX volume. With a positive startDelay, it stops
 * the source and plays it again after that delay.
 */
using UnityEngine;

public class SoundAdjust : MonoBehaviour {

    public float startDelay;
	// Use this for initialization
	void Start () {
        GetComponent<AudioSource>().volume = SoundManagerA.Instance.sfxVolume;
        if (startDelay > 0) {
            GetComponent<AudioSource>().Stop();
            Invoke("PlaySFX", startDelay);
        }
	}

    void PlaySFX() {

        GetComponent<AudioSource>().Play();
    }
}
