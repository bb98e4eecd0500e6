/*
 * Lets the player gather a material object they stand next to. Entering a Material trigger stores
 * the object and its gathering time and shows the button; Gathering starts a timed cast that fills
 * a gauge, then plays an effect, destroys the material, notifies the quest manager, and after half
 * a second clears the state. GatheringBreak cancels a gather in progress.
 */
using UnityEngine;
using System.Collections;

public class GatheringDetect : MonoBehaviour {
	
	bool cantGathering;
	
	public GameObject gatheringBar;
	public GameObject gatheringGauge;
	public GameObject gatheringOBJ;
	
	public float gatheringTime;
	/// <summary>
	/// Remaining time of the current gather, counted down while gatheringTime keeps the total for
	/// the gauge.
	/// </summary>
	float _gatheringTime;
	
	/// <summary>
	/// Seconds elapsed in the current gather, used as the gauge numerator.
	/// </summary>
	float castReverseTime;
	
	public bool canGathering;
	public bool isGathering;
	
	CharacterBehavior _charBehavior;
	
	void Start ()
	{
		_charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
	}
	
	public void Gathering () 
	{
		// Refuses while a gather is running, or while the player is airborne, casting, using magic
		// or dead.
		if(isGathering == true)
		{
			return;
		}
		if(!_charBehavior._controller.State.IsGrounded)
		{
			return;
		}
		if(_charBehavior.BehaviorState.ActiveMagic)
		{
			return;
		}
		if(_charBehavior.BehaviorState.Casting)
		{
			return;
		}
		if(_charBehavior.BehaviorState.IsDead)
		{
			return;
		}
	
		_charBehavior.BehaviorState.Casting = true;
		_charBehavior._controller.SetVerticalForce(0);
		isGathering = true;
		gatheringBar.SetActive(true);
		
		_gatheringTime = gatheringTime;
	
		StartCoroutine(CountGathering());
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Material")
		{
			gatheringOBJ = col.gameObject;
			gatheringTime = col.gameObject.GetComponent<MaterialAttribute>().GatheringTime;
			canGathering = true;
			
			ButtonController.Instance.ManageGatheringButton(true);
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Material")
		{
			// Leaving the material mid-gather keeps it as the target so the gather can finish.
			if(isGathering == false)
			{
				ResetGathering();
			}
		}
	}
	
	public void ResetGathering()
	{
		ButtonController.Instance.ManageGatheringButton(false);
	
		gatheringOBJ = null;
		gatheringTime = 0f;
		
		canGathering = false;
		isGathering = false;
	}
	
	public void GatheringBreak()
	{
		gatheringBar.SetActive(false);
		isGathering = false;
		
		_charBehavior.BehaviorState.Casting = false;
		_charBehavior.BehaviorState.ActiveMagic = false;
		_charBehavior.BehaviorState.CastType = 0;
		
		castReverseTime = 0;
		_gatheringTime = gatheringTime;
		
		// Also stops WaitActiveMagic if it is running, so ResetGathering is then not called.
		StopAllCoroutines();
	}
	
	IEnumerator CountGathering()
	{
		while(_gatheringTime > 0)
		{
			if(_charBehavior._isFacingRight)
			{
				gatheringBar.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else
			{
				gatheringBar.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			
			// Gauge width is elapsed over total, e.g. 1.5 s of 3 s gives 0.5, capped at 1.
			gatheringGauge.transform.localScale = new Vector3(ConvertGuage(castReverseTime, gatheringTime), 1f, 1f);
			
			castReverseTime += Time.deltaTime;

			_gatheringTime -= Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		// isGathering stays true until WaitActiveMagic ends, so a new gather cannot start in that
		// half second.
		_charBehavior.BehaviorState.ActiveMagic = true;
		
		StartCoroutine(WaitActiveMagic(0.5f));
			
		EffectManager.Instance.PlayingEffect("Gathering", gatheringOBJ.transform.position);
		
		Destroy(gatheringOBJ, 0.2f);
		
		gatheringBar.SetActive(false);
		
		_charBehavior.BehaviorState.Casting = false;
		_charBehavior.BehaviorState.CastType = 1;
		
		gatheringOBJ = null;
		gatheringTime = 0f;
		
		canGathering = false;
		castReverseTime = 0f;
		
		QuestManage.Instance.DeleyCollect();

		yield return null;
	}
	
	float ConvertGuage(float curValue, float maxValue)
	{
		float ratio = curValue / maxValue;
		
		if(ratio > 1f)
		{
			ratio = 1f;
		}
		
		return ratio;
	}
	
	IEnumerator WaitActiveMagic(float time)
	{
		while(time > 0)
		{
			time -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		_charBehavior.BehaviorState.ActiveMagic = false;
		isGathering = false;
		
		ResetGathering();
	}
}
