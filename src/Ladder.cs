using UnityEngine;

// This class controls the behavior of ladders. 
// This component requires a BoxCollider 2D set as a trigger to properly work.
public class Ladder : MonoBehaviour
{	
	// This object is responsible of blocking characters who'd reach the top of a ladder.
	public GameObject ladderPlatform;
	
	// This method is called when something enters the ladder's zone
	public void OnTriggerEnter2D(Collider2D collider)
	{
		// Only objects carrying both CharacterBehavior and CorgiController are tracked. Anything
		// else entering the trigger is ignored.
		CharacterBehavior colliderCharacter = collider.GetComponent<CharacterBehavior>();

		if (colliderCharacter == null)
		{
			return;
		}

		CorgiController colliderCorgiController = collider.GetComponent<CorgiController>();

		if (colliderCorgiController == null)
		{
			return;
		}


		colliderCharacter.BehaviorState.LadderColliding = true;
	}

	//This method is called when something is still in the ladder's zone
	public void OnTriggerStay2D(Collider2D collider)
	{
		CharacterBehavior colliderCharacter = collider.GetComponent<CharacterBehavior>();

		if (colliderCharacter == null)
		{
			return;
		}

		CorgiController colliderCorgiController = collider.GetComponent<CorgiController>();

		if (colliderCorgiController == null)
		{
			return;
		}
		
		// This is set again on every physics step while inside, not only on enter.
		colliderCharacter.BehaviorState.LadderColliding = true;

		// While climbing, x is snapped to the ladder's own x so the character stays centred on it.
		if (colliderCharacter.BehaviorState.LadderClimbing)
		{
			// we adjust the character's position
			collider.transform.position=new Vector2(transform.position.x,collider.transform.position.y);	
		}

		// Feet above the platform end the climb: climbing stops, free movement returns and
		// collisions come back on. ladderPlatform must be assigned.
		if ( ladderPlatform.transform.position.y < colliderCorgiController.BottomPosition.y)
		{
			// if the character's feet are below the platform, it means we've reached the top of the ladder
			colliderCharacter.BehaviorState.LadderClimbing=false;
			colliderCharacter.BehaviorState.CanMoveFreely = true;
			colliderCharacter.BehaviorState.LadderClimbingSpeed=0f;
			colliderCorgiController.CollisionsOn();
		}
	}

	public void OnTriggerExit2D(Collider2D collider)
	{
		CharacterBehavior colliderCharacter = collider.GetComponent<CharacterBehavior>();

		if (colliderCharacter == null)
		{
			return;
		}

		CorgiController colliderCorgiController = collider.GetComponent<CorgiController>();

		if (colliderCorgiController == null)
		{
			return;
		}

		// Only the colliding flag is cleared here. LadderClimbing is left unchanged.
		colliderCharacter.BehaviorState.LadderColliding = false;
	}
}
