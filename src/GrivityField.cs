/*
 * Pulls enemies toward its centre until it is destroyed after liveTime. Enemies entering the
 * trigger are added to aiMovement, and their CorgiController is switched off. When an enemy
 * leaves, or the field ends, its controller is switched back on and icewallFix is set with
 * CountTurnOffIceFix(1). indexM counts the tracked enemies, and Update moves one of them per
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrivityField : MonoBehaviour {
	public float speedMove;
	public float liveTime;
	public GameObject destroyEffect;

	public List<AIMovement> aiMovement;
	public int indexLoop;
	public int indexM;

	void Start () {
		Invoke("DestroyObject",liveTime);
	}

	// Update is called once per frame
	void Update () {
		// Round robin: with three enemies, successive frames move entries 0, 1, 2, 0, and so on,
		// so each enemy moves only once every indexM frames.
		if(indexM > 0 && indexLoop < aiMovement.Count && aiMovement[indexLoop] != null){
			GravityMove(aiMovement[indexLoop].gameObject);
		}
		indexLoop ++;

		if(indexLoop >= indexM){
			indexLoop = 0;
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag == "Enemy"){
			aiMovement.Add(col.gameObject.GetComponent<AIMovement>());
			// indexM equals the list count before the add, so it indexes the enemy just added.
			aiMovement[indexM].gameObject.GetComponent<CorgiController>().enabled = false;
			indexM ++;
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if(col.gameObject.tag == "Enemy"){
			for(int i = 0; i < aiMovement.Count;i++){
				// Enemies are matched by object, so two enemies that share a name are told apart,
				// and an entry whose enemy was killed in the field is passed over.
				if(aiMovement[i] != null && aiMovement[i].gameObject == col.gameObject){
					indexM--;
					aiMovement[i].gameObject.GetComponent<CorgiController>().enabled = true;
					aiMovement[i].gameObject.GetComponent<CorgiController>().icewallFix = true;
					aiMovement[i].gameObject.GetComponent<CorgiController>().CountTurnOffIceFix(1);
					aiMovement.RemoveAt(i);
					break;
				}
			}
		}
	}

	public void DestroyObject(){
		for(int i = 0; i < aiMovement.Count;i++){
			indexM--;
			if(aiMovement[i] != null){
				aiMovement[i].gameObject.GetComponent<CorgiController>().enabled = true;
				aiMovement[i].gameObject.GetComponent<CorgiController>().icewallFix = true;
				aiMovement[i].gameObject.GetComponent<CorgiController>().CountTurnOffIceFix(1);
			}
		}
		Instantiate(destroyEffect,transform.position,Quaternion.identity); //effect destroy
		Destroy(this.gameObject);
	}

	public void GravityMove(GameObject _ai){
		// The target jitters by up to one unit on each axis every frame, so enemies shake around
		// the centre instead of settling; each step is at most speedMove times deltaTime.
		_ai.transform.position = Vector3.MoveTowards(_ai.transform.position, new Vector3(transform.position.x + Random.Range(-1.0f, 1.0f), transform.position.y + Random.Range(-1.0f, 1.0f), transform.position.z + Random.Range(-1.0f, 1.0f)), Time.deltaTime * speedMove);
	}
}
