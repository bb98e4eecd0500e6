/*
 * Stores the position of its child named Point and makes it the shared fall respawn point whenever
 * the player enters this trigger.
 */
using UnityEngine;

public class FallSavePoint : MonoBehaviour
{
    public Vector3 spawnPoint;
    // Use this for initialization
    void Start ()
    {
        spawnPoint = transform.FindChild("Point").GetComponent<Transform>().position;
    }
    

	void OnTriggerEnter2D(Collider2D col)
    {
            if(col.gameObject.tag == "Player")
            {
                VariableStatic.fallSpawnPoint = spawnPoint;
            }
    }
}
