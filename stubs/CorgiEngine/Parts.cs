// Small working replacement for the Corgi Engine's level and combat parts (outside code, written from
// how src calls them): camera, level bounds, checkpoints, paths, projectiles, melee and shooting.
using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>The last shake asked for: intensity, duration, decay.</summary>
	public Vector3 lastShake;
	public void Shake(Vector3 shakeParameters) { lastShake = shakeParameters; }
}

public class LevelLimits : MonoBehaviour
{
	public float LeftLimit, RightLimit, BottomLimit, TopLimit;
	/// <summary>Takes the limits from the box: its centre and size in world units.</summary>
	public void SetBound(BoxCollider2D bound)
	{
		if (bound == null) return;
		Vector3 c = bound.transform.position + (Vector3)bound.offset;
		Vector3 s = Vector3.Scale(bound.transform.lossyScale, bound.size);
		LeftLimit = c.x - s.x / 2; RightLimit = c.x + s.x / 2; BottomLimit = c.y - s.y / 2; TopLimit = c.y + s.y / 2;
	}
}

public class PlayerBounds : MonoBehaviour
{
	public BoxCollider2D bound;
	public void SetNewBound(BoxCollider2D newBound) { bound = newBound; }
}

public class CheckPoint : MonoBehaviour { }

public class PathFollow : MonoBehaviour { }

public class Weapon : MonoBehaviour { }

/// <summary>
/// The player's melee weapon: while a swing lasts, an enemy that its trigger touches takes the
/// wielder's attack with HitEffect, as a spell's bolt hits. With the Critical Strike passive a hit
/// is critical by CriticalChance percent; with Power Knockback it pushes the enemy by KnockbackChance.
/// </summary>
public class MeleeWeapon : MonoBehaviour
{
	public string HitEffect;
	public float SwingTime = 0.3f;
	public float CriticalChance = 20f;
	public float KnockbackChance = 50f;
	public float KnockbackX = 8f, KnockbackY = 3f, KnockbackTime = 0.5f;
	CharacterBehavior wielder;
	bool swinging;

	public void Swing(CharacterBehavior player)
	{
		wielder = player;
		swinging = true;
		CancelInvoke("EndSwing");
		Invoke("EndSwing", SwingTime);
	}

	void EndSwing() { swinging = false; }

	void OnTriggerEnter2D(Collider2D collider)
	{
		EnemyStatus enemy = collider.GetComponent<EnemyStatus>();
		if (!swinging || collider.gameObject.tag != "Enemy" || enemy == null) return;
		bool critical = DataMagic.Instance.criticalStrike && CriticalChance - Random.Range(0, 101) > 0;
		enemy.TakeDamage(wielder.summaryStat.at, gameObject, critical ? "Critical" : "Power", string.Empty, 0, 0f, HitEffect, wielder.gameObject);

		AIMovement enemyMove = collider.GetComponent<AIMovement>();
		if (DataMagic.Instance.powerKnockback && KnockbackChance - Random.Range(0, 101) > 0 && !enemyMove.noPushBack)
		{
			enemyMove.takeAttack = true;
			enemyMove.disableMove = true;
			collider.GetComponent<CorgiController>().SetForce(new Vector2(wielder._isFacingRight ? KnockbackX : -KnockbackX, KnockbackY));
			enemyMove.CountTurnOff(KnockbackTime);
		}
	}
}

public class CharacterMelee : MonoBehaviour
{
	/// <summary>Swings the weapon that the player's look holds.</summary>
	public void Melee() { GetComponent<PlayerAvatar>().meleeScript.Swing(GetComponent<CharacterBehavior>()); }
}

public class CharacterShoot : MonoBehaviour
{
	public Weapon currentWeapon;
	public bool shooting;
	float horizontal, vertical;
	public void ChangeWeapon(Weapon newWeapon) { currentWeapon = newWeapon; }
	public void SetHorizontalMove(float value) { horizontal = value; }
	public void SetVerticalMove(float value) { vertical = value; }
	public void ShootOnce() { shooting = false; }
	public void ShootStart() { shooting = true; }
	public void ShootStop() { shooting = false; }
}

public class DialogueZone : MonoBehaviour
{
	public bool started;
	public void StartDialogue() { started = true; }
}

/// <summary>
/// A moving shot: it flies by its Speed and hands what it touches to OnCollideTakeDamage when the
/// other object can take damage, else to OnCollideOther.
/// </summary>
public class Projectile : MonoBehaviour
{
	public float Speed;
	public LayerMask CollisionMask = -1;
	protected virtual void OnTriggerEnter2D(Collider2D collider)
	{
		if ((CollisionMask.value & (1 << collider.gameObject.layer)) == 0) return;
		CanTakeDamage takeDamage = collider.GetComponent<CanTakeDamage>();
		if (takeDamage != null) OnCollideTakeDamage(collider, takeDamage);
		else OnCollideOther(collider);
	}

	protected virtual void OnCollideOther(Collider2D collider) { }
	protected virtual void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage) { }
}
