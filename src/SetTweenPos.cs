/*
 * Moves a UI element 115 units up or down from its current height by re-aiming its TweenPosition
 * and replaying it from the start. ResetPos snaps it back to the remembered height, and
 * UpdateNewPos makes the current height the new rest height.
 */
using UnityEngine;

public class SetTweenPos : MonoBehaviour {

	// Use this for initialization
	private TweenPosition tweenPos;
	private float defY;
    
	void Start ()
    {
		tweenPos = GetComponent<TweenPosition>();
		defY = transform.localPosition.y;
    }
	
	public void SetMoveUp()
    {
		// x and z are forced to 0, so only the vertical placement is kept.
		tweenPos.from = new Vector3(0f,transform.localPosition.y,0f);
		
		tweenPos.to = new Vector3(0f,transform.localPosition.y + 115f,0f);
		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();
    }
	
	public void SetMoveDown()
    {
		tweenPos.from = new Vector3(0f,transform.localPosition.y,0f);
		
		tweenPos.to = new Vector3(0f,transform.localPosition.y - 115f,0f);
		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();
    }
	public void ResetPos()
    {
		tweenPos.transform.localPosition = new Vector3(0f,defY,0f);
	}
    
    public void UpdateNewPos()
    {
        defY = transform.localPosition.y;
    }
}
