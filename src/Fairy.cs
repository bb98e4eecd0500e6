/*
 * Moves this object toward the object tagged FPoint and keeps it facing the player, each in its
 * own endless coroutine started in Start that runs once per physics step. Both targets are looked
 * up once, so objects with those tags must exist by then.
 */
using UnityEngine;
using System.Collections;

public class Fairy : MonoBehaviour {

    public bool CharacterFacingRight = true;

    public float Speed = 3.0F;

    private float _distance;

    public float StopDistance = 1.0F;

    private int _facingModifier;

    private GameObject target;
	
	GameObject followPoint;

	// Use this for initialization
	void Start () {
        target = GameObject.FindGameObjectWithTag("Player");
		
		followPoint = GameObject.FindGameObjectWithTag("FPoint");
		
		StartCoroutine(FreeMovement());
		
		StartCoroutine(CheckSwitchDirection());
	}
	
    public IEnumerator FreeMovement()
    {
		while(true)
		{
			if(followPoint != null)
			{
				_distance = Vector2.Distance(transform.position, followPoint.transform.position);
			
				if(_distance > StopDistance)
				{
					// Each step covers a share of the remaining gap, e.g. Speed 3 and a 0.02 s
					// step move 6 percent of it, so the fairy slows as it nears and stops once
					// within StopDistance.
					transform.position = Vector3.Lerp(transform.position, followPoint.transform.position, Time.deltaTime * Speed);
				}
			}
			
			yield return new WaitForFixedUpdate();
		}
    }
	
	public IEnumerator CheckSwitchDirection()
    {
		while(true)
		{
			if(target != null)
			{
				if (transform.position.x < target.transform.position.x)
				{
					FlipLeft();
				}
				else
				{
					FlipRight();
				}
			}
			
			yield return new WaitForFixedUpdate();
		}
    }

    public void FlipRight()
    { 
        CharacterFacingRight = true;

        _facingModifier = -1; 

        // Taking the absolute value first means repeated calls keep the same sign instead of
        // toggling it.
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * _facingModifier, transform.localScale.y, transform.localScale.z);
    }

    public void FlipLeft()
    {

        CharacterFacingRight = false;
        
        _facingModifier = 1; 
        
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * _facingModifier, transform.localScale.y, transform.localScale.z);
    }
	
	
}
