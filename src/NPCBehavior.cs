/*
 * Runs a summoned partner: it faces the side the summoner chose, copies attack and three magic
 * slots from DataNPC, and fades in with the animator off. After the fade it sets gravity to -15,
 * starts the animator loop and waits to be grounded. It then casts the nonzero slots through
 * CastingNPC about 2 s apart, fades out and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCBehavior : MonoBehaviour 
{
	public float attack;
	public List<int> magicSlot = new List<int>();
	public int castType;
	public bool activeMagic;
	
	private CorgiController _controller;
	private Animator _animator;
	private CastingNPC _casting;
	
	private SpriteRenderer spriteChar;
	private float alpha;
	public int indexMagic;
	[HideInInspector]
	public bool _isFacingRight;
	private int maxMagic;
	
	void Awake()
	{
		_controller = GetComponent<CorgiController>();
		_animator = GetComponent<Animator>();
		_casting = GetComponent<CastingNPC>();
		spriteChar = GetComponent<SpriteRenderer>();
		
		_controller.icewallFix = true;
		_controller.CountTurnOffIceFix(1f);
	}
	
	void Start()
	{
		// DetectSummon sets _isFacingRight right after Instantiate, which is after Awake but
		// before Start, so it has to be read here.
		if(_isFacingRight)
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		
		StartCoroutine(FadeIn());
		SettingStatus();
	}
	
	public void SettingStatus()
	{
		attack = DataNPC.Instance.attack;
		magicSlot[0] = DataNPC.Instance.magicSlot[0];
		magicSlot[1] = DataNPC.Instance.magicSlot[1];
		magicSlot[2] = DataNPC.Instance.magicSlot[2];
		CalculateSlotMagic();
	}
	
	IEnumerator CheckGround()
	{
		while(!_controller.State.IsGrounded)
		{
			yield return new WaitForEndOfFrame();	
		}
		
		EffectManager.Instance.PlayingEffect("TouchGround", _controller.BottomPosition);
		indexMagic = 0;
		StartCoroutine(UseMagic());
		StopCoroutine(CheckGround());
	}
	
	IEnumerator UseMagic()
	{
		// maxMagic is the position after the last nonzero slot, so with a gap (for example slots
		// 5, 0, 7) the loop still reaches the third slot.
		while(indexMagic < maxMagic)
		{
			// While activeMagic is true the index does not advance, so the slot is retried 2 s
			// later instead of being skipped. Empty slots inside the range still use up a 2 s
			// turn.
			if(!activeMagic)
			{
				if(magicSlot[indexMagic] != 0)
				{
					_casting.SettingMagic(magicSlot[indexMagic]);
				}
				indexMagic += 1;
			}
			yield return new WaitForSeconds(2f);
		}
		
		yield return new WaitForSeconds(1f);
		StartCoroutine(FadeOut());
	}
	
	/// <summary>
	/// Pushes grounded state, castType and activeMagic into the animator every frame for the NPC's
	/// whole life. The coroutine ends when the object is destroyed.
	/// </summary>
	IEnumerator UpdateAnimator()
	{
	    while(true)
	    {
			CorgiTools.UpdateAnimatorBool(_animator, "Grounded", _controller.State.IsGrounded);
		    CorgiTools.UpdateAnimatorInteger(_animator, "CastType", castType);
			CorgiTools.UpdateAnimatorBool(_animator, "ActiveMagic", activeMagic);
			yield return new WaitForEndOfFrame();	
	    }	
	}
	
	public IEnumerator FadeIn()
	{
		alpha = 0;
		GetComponent<Animator>().enabled = false;
		// 50 steps of 0.02 take alpha from 0 to 1, one step per wait of at least 0.01 s.
		while(alpha < 1)
		{
			alpha += 0.02f;
			spriteChar.color = new Color(spriteChar.color.r, spriteChar.color.g, spriteChar.color.b, alpha);
			yield return new WaitForSeconds(0.01f);
		}
		
		GetComponent<Animator>().enabled = true;
		StartCoroutine(CheckGround());
		StartCoroutine(UpdateAnimator());
		_controller.Parameters.Gravity = -15;
	}
	
	public IEnumerator FadeOut()
	{
		EffectManager.Instance.PlayingEffect("Summon-End", transform.position);
		alpha = 1;
		GetComponent<Animator>().enabled = false;
		while(alpha > 0)
		{
			alpha -= 0.02f;
			spriteChar.color = new Color(spriteChar.color.r, spriteChar.color.g, spriteChar.color.b, alpha);
			yield return new WaitForSeconds(0.01f);
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// maxMagic is one past the last nonzero slot. For example, slots 4, 0, 0 give 1, and all zeros
	/// give 0, so UseMagic goes straight to the fade-out.
	/// </summary>
	void CalculateSlotMagic()
	{
		maxMagic = 0;
		if(magicSlot[0] != 0)
		{
			maxMagic = 1;
		}
		if(magicSlot[1] != 0)
		{
			maxMagic = 2;
		}
		if(magicSlot[2] != 0)
		{
			maxMagic = 3;
		}
	}
}
