using UnityEngine;
using System.Collections;

public class SpawnVolcanic : MonoBehaviour {

    public float forcePower;
    public int damage;
    public float spawnTime;
    public GameObject volcanoBall;
    public IEnumerator sVolcano;
    bool fTime;

    void Start() {
        // One iterator is kept, so leaving and re-entering the trigger resumes the same loop
        // instead of starting a new one.
        sVolcano = SpawnVolcanoBall();
    }

    IEnumerator SpawnVolcanoBall() {

        while (true) {

            // The first ball spawns as soon as the player first enters, and every later one waits
            // spawnTime, counted frame by frame so a wait cut by leaving goes on where it stopped.
            if (fTime == true) {
                for (float wait = 0f; wait < spawnTime; wait += Time.deltaTime) yield return null;
            } else {
                fTime = true;
            }

            GameObject _vBall = (GameObject)Instantiate(volcanoBall, transform.position, Quaternion.identity);
            _vBall.GetComponent<MagicBullet>().Damage = damage;
            _vBall.GetComponent<MagicBullet>().rforceY = forcePower;
            yield return null;
        }
    }


    void OnTriggerEnter2D(Collider2D col) {

        if (col.gameObject.tag == "Player") {

            StartCoroutine(sVolcano);
        }

    }

    void OnTriggerExit2D(Collider2D col) {

        if (col.gameObject.tag == "Player") {

            StopCoroutine(sVolcano);
        }
    }

   
}
