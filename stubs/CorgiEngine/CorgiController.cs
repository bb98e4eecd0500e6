// Small working replacement for the Corgi Engine's CorgiController (outside code, written from how src
// calls it): it keeps its speed, state and parameters and moves its transform by its speed each frame.
// There is no collision: the character counts as grounded unless a script says otherwise.
using UnityEngine;

public class CorgiControllerState
{
	public bool IsCollidingRight, IsCollidingLeft, IsCollidingAbove, IsCollidingBelow = true;
	public bool IsGrounded { get { return IsCollidingBelow; } }
}

[System.Serializable]
public class CorgiControllerParameters
{
	public float Gravity = -15f;
}

public class CorgiController : MonoBehaviour
{
	public CorgiControllerParameters Parameters = new CorgiControllerParameters();
	public CorgiControllerState State = new CorgiControllerState();
	public Vector2 Speed { get { return speed; } }
	public Vector2 BottomPosition { get { return new Vector2(transform.position.x, transform.position.y - 0.5f * transform.lossyScale.y); } }
	/// <summary>Set by ice walls each frame a character stands in line with one; CountTurnOffIceFix clears it later.</summary>
	public bool icewallFix;
	public bool collisionsOn = true;
	Vector2 speed;

	public void SetForce(Vector2 force) { speed = force; }
	public void SetHorizontalForce(float x) { speed.x = x; }
	public void SetVerticalForce(float y) { speed.y = y; }
	public void AddForce(Vector2 force) { speed += force; }
	public void CollisionsOn() { collisionsOn = true; }
	public void CollisionsOff() { collisionsOn = false; }

	public void CountTurnOffIceFix(float delay)
	{
		CancelInvoke("TurnOffIceFix");
		Invoke("TurnOffIceFix", delay);
	}
	void TurnOffIceFix() { icewallFix = false; }

	void LateUpdate()
	{
		if (!State.IsGrounded) speed.y += Parameters.Gravity * Time.deltaTime;
		else if (speed.y < 0) speed.y = 0;
		transform.position += (Vector3)(speed * Time.deltaTime);
	}
}
