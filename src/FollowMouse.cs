/*
 * While the left mouse button is held, moves the object to the cursor's world position at z 0. The
 * first time after each ResetEffect, particle emission rises to 40 after 0.1 seconds; ResetEffect
 * sets it back to zero and rearms that step.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour
{
     public float moveSpeed = 0.1f;
    private Vector3 mousePosition;
	public bool startEffect;
	public bool enableEffect;
    void Update()
    {
        if (Input.GetMouseButton(0)&& enabled == true)
        {
        mousePosition = Input.mousePosition;
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
        transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
			if(!startEffect)
			{
			Invoke("StartEffect",0.1f);
			startEffect = true;
			}
        }
    }
	
	public void StartEffect()
    {
	GetComponent<ParticleSystem>().emissionRate = 40;
	}
	
	public void ResetEffect()
    {
	GetComponent<ParticleSystem>().emissionRate = 0;
	startEffect = false;
	enableEffect = false;
	}
}
