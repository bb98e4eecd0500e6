/*
 * Summoning circle: after a short delay it restarts the summon button's cooldown and spawns the
 * NPC prefab here, facing the chosen side. A Platform contact sets cantSummon instead, and 0.5 s
 * later the circle plays a fail effect, re-enables the button and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class DetectSummon : MonoBehaviour 
{
	public GameObject _npc;
	public bool cantSummon;
	public bool isRight;
	
	void Start()
	{
		StartCoroutine(SummonNPC());
	}
	
	IEnumerator SummonNPC()
	{
		// The delay lets trigger contacts set cantSummon before the check below.
		yield return new WaitForSeconds(0.2f);
		
		if(!cantSummon)
		{	
			GUISummonNPC.Instance.SettingCooldown(DataNPC.Instance.cooldown);
			GameObject _npcObject = (GameObject)Instantiate(_npc, transform.position, Quaternion.identity);
			
			if(isRight)
				_npcObject.GetComponent<NPCBehavior>()._isFacingRight = true;
			else
				_npcObject.GetComponent<NPCBehavior>()._isFacingRight = false;
		}
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Platform")
		{
			cantSummon = true;
			Invoke("DestroyMagic", 0.5f);
		}
	}
	
	public void DestroyMagic()
	{
		EffectManager.Instance.PlayingEffect("SummonHoly-Fail", transform.position);
		GUISummonNPC.Instance.disablePress = false;
		Destroy(this.gameObject);
	}
}
