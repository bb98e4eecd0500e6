/*
 * Spawns the given number of falling ice objects at random x offsets around this object, each with
 * its own slow gravity.
 */
using UnityEngine;

public class WendigoIceFall : MonoBehaviour {
    public GameObject iceFall;
    private Vector3 randomPos;
    public void SpawnIceFall(int _amount)
    {
        // Counts down from _amount, so zero or a negative amount spawns nothing.
        for(int i = _amount;i > 0;i--)
        {
            // The int overload of Random.Range gives whole offsets from -6 to 5, never 6.
            randomPos = new Vector3(transform.position.x+Random.Range(-6,6),transform.position.y,transform.position.z);
            GameObject saveIceFall = (GameObject)Instantiate(iceFall,randomPos,Quaternion.identity);
            // Each piece gets a gravity scale between 0.15 and 0.3, so pieces fall at different
            // speeds. The prefab must carry a Rigidbody2D.
            saveIceFall.GetComponent<Rigidbody2D>().gravityScale = Random.Range(0.15f,0.3f);
        }
    }
}
