/*
 * Deals contact damage and knockback to a player entering this object's trigger, unless this enemy
 * is stunned, frozen or hexed, or the player is dead, immune, dashing or under shadowMist. Damage
 * is the EnemyStatus attack value when that component exists, otherwise the damage field.
 * LateUpdate keeps a per-frame velocity that is added to the player's speed to choose the
 * knockback direction.
 */
using UnityEngine;

public class GiveDamageToPlayer : MonoBehaviour 
{
	public AIMovement aiCon;
	public EnemyStatus enemyStat;
	public int damage;
	public string effectHit;
	
	Vector2 _lastPosition;
	Vector2 _velocity;
	
	void Start()
	{
		enemyStat = GetComponent<EnemyStatus>();
		aiCon = GetComponent<AIMovement>();
	}
	
	public void LateUpdate()
	{
	    // Previous minus current position, so this points opposite to this object's motion; on the
	    // first frame _lastPosition is zero, which can give a large value.
	    _velocity = ( _lastPosition - (Vector2)transform.position ) / Time.deltaTime;
	    _lastPosition = (Vector2)transform.position;
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if(enemyStat != null)
		{
			if(enemyStat.stun)
			{
				return;
			}
			
			if(enemyStat.freeze)
			{
				return;
			}
			
			if(enemyStat.hex)
			{
				return;
			}
		}
		
		if(collider.tag == "Player")
		{
			CharacterBehavior cB = collider.GetComponent<CharacterBehavior>();
			if(enabled == false)
			{
				return;
			}
			
			if(cB == null)
			{
				return;
			}
			
			if(cB.BehaviorState.IsDead)
			{
				return;
			}
			
			if(cB.BehaviorState.Immune)
			{
				return;
			}
			
			if(cB.BehaviorState.Dashing)
			{
				return;
			}
			
			if(PlayerBuff.Instance.shadowMist)
			{
				return;
			}
			
			if(aiCon != null && aiCon.takeAttack)
			{
				return;
			}
			
			// With EnemyStatus present, its attack value is used instead of the damage field; the
			// buff fields pass along only when normalAtkBuff is set.
			if(enemyStat != null)
			{
				if(enemyStat.normalAtkBuff)
				{
					cB.TakeDamage(gameObject.GetComponent<EnemyStatus>().status.at,gameObject,enemyStat.attackMagicType,enemyStat.atkAddBuff,(int)enemyStat.percent,enemyStat.duration,effectHit,gameObject);
				}
				else
				{
					cB.TakeDamage(gameObject.GetComponent<EnemyStatus>().status.at,gameObject,"Normal",string.Empty,0,0,effectHit,gameObject);
				}
			}
			else
			{
				cB.TakeDamage(damage,gameObject,"Normal",string.Empty,0,0,effectHit,gameObject);
			}
			
			CorgiController oController = cB.GetComponent<CorgiController>();
			
			// Get velocity my player
			Vector2 _pVelo = oController.Speed + _velocity;
			
			if(cB.BehaviorState.Diving == false && cB.BehaviorState.Casting == false && cB.BehaviorState.ActiveMagic == false && cB.immuneQuest == false)
			{
				if(!PlayerBuff.Instance.stoneBody)
				{
					if(cB._controller.State.IsGrounded)
					{
						// Push opposes the sign of the summed x velocity; Unity's Mathf.Sign(0) is
						// 1, so x=0 pushes left. Grounded x is |x|*7 clamped to 8..10, e.g. x=1
						// gives 7, raised to 8; y is |y|*2 clamped to 3..5 and never negative.
						oController.SetForce(new Vector2(-1 * Mathf.Sign(_pVelo.x) * Mathf.Clamp(Mathf.Abs(_pVelo.x) * 7,8,10), Mathf.Abs(Mathf.Sign(_pVelo.y) * Mathf.Clamp(Mathf.Abs(_pVelo.y) * 2,3,5))));
					}
					else
					{
						// Airborne hits use smaller ranges, 6..8 horizontally and 2..4 vertically.
						oController.SetForce(new Vector2(-1 * Mathf.Sign(_pVelo.x) * Mathf.Clamp(Mathf.Abs(_pVelo.x) * 4,6,8), Mathf.Abs(Mathf.Sign(_pVelo.y) * Mathf.Clamp(Mathf.Abs(_pVelo.y) * 1,2,4))));
					}
				}
			}
			
			if(aiCon != null)
			{
				// The stop distance and CountTurnDefDist(1) are applied after every hit that gets
				// past the early returns.
				aiCon.StopDistance = 2f;
				aiCon.CountTurnDefDist(1);
			}
		}
	}
	
	void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage)
	{
		takeDamage.TakeDamage(gameObject.GetComponent<EnemyStatus>().status.at,gameObject,"Power",string.Empty,0,0,effectHit,gameObject);
	}
}
