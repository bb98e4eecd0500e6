using UnityEngine;

public class ShakeCamera : MonoBehaviour {

	// Use this for initialization
    public float delayShake;
    public float intensity; // 흔들리는 강도
    public float duration; // 흔들리는 시간
    public float decay; // 흔들리는 감소율
	void Start () {
        Invoke("Shake", delayShake);
	}

    void Shake() {
        // Intensity, duration and decay travel as x, y and z of one Vector3.
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().Shake(
            new Vector3(
                intensity,duration,decay));
    }

}
