/*
 * When the object starts, picks maxSpawn distinct positions at random from transformPos and
 * instantiates one materialSpawn as a child at each.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnCollectItem : MonoBehaviour
{
    public int maxSpawn;
    public List<Transform> transformPos;
    public GameObject materialSpawn;
    public List<int> randomSpawn;
    public List<int> numSpawn;
    
    void Start()
    {
        RandomIndexPos();
        SpawnMaterial();
    }
    
    void RandomIndexPos()
    {
        for(int i = 0; i < transformPos.Count; i++)
        {
            numSpawn.Add(i);
        }
        
        // Removing each pick from numSpawn keeps the indices unique; e.g. 5 points and maxSpawn 3
        // leave 2 in numSpawn. maxSpawn must not exceed transformPos.Count, or the list runs
        // empty.
        for(int i = 0; i < maxSpawn; i++)
        {
            int randomIndex = Random.Range(0,numSpawn.Count);
            randomSpawn.Add(numSpawn[randomIndex]);
            numSpawn.RemoveAt(randomIndex);
        }
    }
    
    void SpawnMaterial()
    {
        for(int i = 0; i < maxSpawn; i++)
        {
            GameObject _spawnMaterialObj = (GameObject)Instantiate(materialSpawn,transformPos[randomSpawn[i]].position,Quaternion.identity);
            _spawnMaterialObj.transform.parent = transform;
        }
    }
}
