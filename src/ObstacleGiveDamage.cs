/*
 * Damages and knocks back the player on trigger contact. LateUpdate tracks the obstacle's own
 * velocity each frame. On contact, the player is skipped if dead, immune, dashing, stone-bodied or
 * waiting on a gesture. Otherwise the player takes damage and, unless diving or casting, is pushed
 * back.
 */
using UnityEngine;

public class ObstacleGiveDamage : MonoBehaviour
{

	
	public float damage;
	public string effectHit;
	private Vector2 _lastPosition;
	private Vector2 _velocity;
	
	void Start ()
	{
		
	}

	public void LateUpdate ()
	{
		// Computed as last position minus current position, so it points opposite the obstacle's
		// motion. On the first frame it is measured from the origin, because _lastPosition starts
		// at zero.
		_velocity = (_lastPosition - (Vector2)transform.position) / Time.deltaTime;
		_lastPosition = (Vector2)transform.position;
	}
	
	public void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.tag == "Player") {
			
			CharacterBehavior charBehavior = collider.GetComponent<CharacterBehavior> ();
			
			if (charBehavior == null) {
				return;
			}			
			
			
			if (charBehavior.BehaviorState.IsDead) {
				return;
			}

			if (VariableStatic.waitDrawGesture)
			{
				return;
			}
	
			if (charBehavior.BehaviorState.Immune) {
				return;
			}

            if (charBehavior.immuneQuest)
            {
                return;
            }
			
			if (charBehavior.BehaviorState.Dashing) {
				return;
			}

            if (PlayerBuff.Instance.stoneBody)
            {
                return;
            }

			// damage is a percentage of hpMax, floored, so 15 on 200 max HP deals 30.
			float _damage = charBehavior.hpMax*(damage/100);
			charBehavior.TakeDamage (Mathf.FloorToInt (_damage), gameObject, "Normal", string.Empty, 0, 0f, effectHit, gameObject);
			
			CorgiController corgiController = collider.GetComponent<CorgiController> ();
			
			Vector2 _playerVelocity = corgiController.Speed + _velocity;
			
			if (!charBehavior.BehaviorState.Diving && !charBehavior.BehaviorState.Casting && !charBehavior.BehaviorState.ActiveMagic) {
				
				if (charBehavior._controller.State.IsGrounded) {
					
					// The push opposes the sign of the combined velocity. When grounded, the
					// horizontal push is ten times the speed clamped to 20–30, so a speed of 1.5
					// gives 15, raised to 20. When airborne it is four times the speed clamped to
					// 6–8. The vertical push is clamped to 2–5 in both cases.
					corgiController.SetForce (new Vector2 (-1f * Mathf.Sign (_playerVelocity.x) * Mathf.Clamp (Mathf.Abs (_playerVelocity.x) * 10, 20, 30), -1f * Mathf.Sign (_playerVelocity.y) * Mathf.Clamp (Mathf.Abs (_playerVelocity.y) * 1.0f, 2.0f, 5.0f)));
				} else {
					
					corgiController.SetForce (new Vector2 (-1f * Mathf.Sign (_playerVelocity.x) * Mathf.Clamp (Mathf.Abs (_playerVelocity.x) * 4, 6, 8), -1f * Mathf.Sign (_playerVelocity.y) * Mathf.Clamp (Mathf.Abs (_playerVelocity.y) * 1.0f, 2.0f, 5.0f)));
				}
				
				
			}
			
			
		}
	}
	
	private void OnCollideTakeDamage (Collider2D collider, CanTakeDamage takeDamage)
	{
		takeDamage.TakeDamage (gameObject.GetComponent<EnemyStatus> ().status.at,  gameObject, "Power", string.Empty, 0, 0f, effectHit, gameObject);
	}
	

}
