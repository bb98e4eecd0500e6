using UnityEngine;

/// <summary>
/// Halts enemies inside a circle whose radius is set from outside, then restarts them when they
/// leave.
/// </summary>
public class UltimateMagicDisable : MonoBehaviour {

	public static UltimateMagicDisable Instance;
	public CircleCollider2D radius;
	
	// Use this for initialization
	void Start ()
	{
		Instance = this;
	}
	
	public void RescaleRadius(float _size)
	{
		// A new size replaces a pending switch-off from an earlier small one.
		CancelInvoke("DisableCollider");
		radius.enabled = true;
		radius.radius = _size;
		// A radius of 0.1 or below turns the collider off 0.1 s later, giving exit events time to
		// fire.
		if(_size <= 0.1f)
		{
			Invoke("DisableCollider", 0.1f);
		}
	}
	private void DisableCollider()
	{
		radius.enabled = false;
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Enemy")
		{
			col.SendMessage("DisableUpdateAll");
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Enemy")
		{
			col.SendMessage("EnableUpdateAll");
		}
		
	}
}
