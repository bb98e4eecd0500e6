using UnityEngine;

// This component is attached on a platform when you want it to have a bouncing button effect on top of it.
// When charactersjumping jump on it they'll jump higher. It requires a BoxCollider2D component to work properly.
public class Jumper : MonoBehaviour
{
	// the amount of force the platform will apply to the character when jumping on it
	public float JumpPlatformBoost = 40f;
	
	
	// This method triggers when something collides with the platform
	public void OnTriggerEnter2D(Collider2D collider)
	{
		// The force below is sqrt(2 * boost * -Gravity), so Gravity must be negative or the square
		// root gives NaN. Boost 40 with Gravity -30 gives about 49.
		CorgiController controller=collider.GetComponent<CorgiController>();
		if (controller==null)
		{
			return;
		}
		
		// we apply our jump force to the player	
		controller.SetVerticalForce(Mathf.Sqrt( 2f * JumpPlatformBoost * -controller.Parameters.Gravity ));	
	}
}
