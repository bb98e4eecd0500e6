/*
 * A trigger zone that gives its warp target to the message box while the player is inside and
 * clears it when the player leaves.
 */
using UnityEngine;

public class Warp : MonoBehaviour
{
	public string enableName;
	public string boundName;
	public GameObject positionWarp;
	public bool setToRight;

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag=="Player")
		{
			ControlMessageBox.Instance.SetWarp(enableName,boundName,positionWarp,setToRight);
		}
	}
	/// <summary>
	/// Registers the same warp without a collision.
	/// </summary>
	public void SetWarp()
	{
		ControlMessageBox.Instance.SetWarp(enableName,boundName,positionWarp,setToRight);
	}
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag=="Player")
		{
			ControlMessageBox.Instance.ResetWarp();
		}
	}
}
