using UnityEngine;

// This class controls the behavior of ladders. 
// This component requires a BoxCollider 2D set as a trigger to properly work.
public class LadderTop : MonoBehaviour
{	
	

	//This method is called when something is still in the ladder's zone
	public void OnTriggerStay2D(Collider2D collider)
	{
		// This uses the same filter as Ladder: the object needs both CharacterBehavior and
		// CorgiController.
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
		
		// This sets only LadderTopColliding, kept apart from the ladder body's LadderColliding. It
		// is raised every step while inside and cleared on exit.
		colliderCharacter.BehaviorState.LadderTopColliding = true;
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

		colliderCharacter.BehaviorState.LadderTopColliding = false;
	}
}
