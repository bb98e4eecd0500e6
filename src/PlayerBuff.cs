/*
 * Tracks timed effects on the player by name and exposes flags that other code reads. AddBuff
 * appends an entry, turns on its visual, sound and gameplay effect through FindBuffEffect, tells
 * DataMagic about it when a magic index is given, and starts a countdown coroutine that calls
 * RemoveBuff at zero. numBuff is meant to match the list count, because AddBuff writes the new
 * entry at index numBuff. Effects are matched by name against the buffEffect list set in the
 * inspector, and only the first match is used.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PlayerBuff : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it is null for other scripts until this object has started.
	/// </summary>
	public static PlayerBuff Instance;

	public int numBuff;
	public List<BuffState> buff;
	
	public List<BuffEffect> buffEffect;
	
	public CharacterBehavior _characterBehavior;
	
	[HideInInspector] public bool immuneBuff;
	
	/// <summary>
	/// Raised and lowered by FindBuffEffect as the buff of the matching name is added and removed.
	/// </summary>
	[HideInInspector] public bool recklessWave;
	[HideInInspector] public bool autoResurrection;
	[HideInInspector] public bool magicArk;
	
	[HideInInspector] public bool shadowMist;
	
	[HideInInspector] public bool windBody;
	[HideInInspector] public bool stoneBody;
	
	[HideInInspector] public bool thornReflect;
	[HideInInspector] public bool naturalizeRecycle;
	[HideInInspector] public bool godMode;
	
	[System.Serializable]
	public class BuffState
	{
		public string buffname;
		public float duration;
		public float countDurationBuff;
		public int indexMagicBuff;
	}
	
	[System.Serializable]
	public class BuffEffect
	{
		public string buffname;
		public GameObject buffEffect;
		public Color buffColor = Color.white;
		public string sfxIn;
		public string sfxOut;
	}

	// Use this for initialization
	void Start () 
	{
		Instance = this;
		_characterBehavior = GetComponent<CharacterBehavior>();
	}
	
	public void AddBuff(string _buffName, float _duration, int _indexMagicBuff)
	{
		// Nothing checks for an existing entry of the same name, so adding one twice gives two
		// entries, each with its own countdown.
		buff.Add(new BuffState());
		
		FindBuffEffect(_buffName, "Add");
		
		buff[numBuff].buffname = _buffName;
		buff[numBuff].duration = _duration;
		buff[numBuff].countDurationBuff = _duration;
		
		// An index of 0 means no magic buff: nothing is stored or reported to DataMagic, and
		// RemoveBuff skips it too.
		if(_indexMagicBuff != 0)
		{
			buff[numBuff].indexMagicBuff = _indexMagicBuff;
			DataMagic.Instance.AddBuff(_indexMagicBuff);
		}
		
		StartCoroutine(CountBuffDuration(buff[numBuff].buffname));
		
		numBuff++;
	}
	
	public bool FindOldBuff(string _buffName, float addDuration)
	{
		for(int i=0; i<(buff.Count); i++)
		{
			if(buff[i].buffname == _buffName)
			{
				buff[i].countDurationBuff = addDuration;
				return true;
			}
		}
		
		return false;
	}
	
	public int FindBuffIndex(string _buffName)
	{
		for(int i=0; i<(buff.Count); i++)
		{
			if(buff[i].buffname == _buffName)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	public bool FindBuff(string _buffName)
	{
		for(int i=0; i<(buff.Count); i++)
		{
			if(buff[i].buffname == _buffName)
			{
				return true;
			}
		}
		
		return false;
	}
	
	IEnumerator CountBuffDuration(string _buffName)
	{
		// The index is looked up by name each frame because removals shift list positions.
		while(buff[FindBuffIndex(_buffName)].countDurationBuff > 0)
		{
			buff[FindBuffIndex(_buffName)].countDurationBuff -= Time.deltaTime;
			
			if(buff[FindBuffIndex(_buffName)].countDurationBuff < 0)
			{
				buff[FindBuffIndex(_buffName)].countDurationBuff = 0;
				// The magic index is read before RemoveBuff deletes the entry that holds it.
				RemoveBuff(_buffName, buff[FindBuffIndex(_buffName)].indexMagicBuff);
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		StopCoroutine("CountBuffDuration");
		yield return null;
	}
	
	public void ClearBuff()
	{
		for(int i=0; i<(buff.Count); i++)
		{
			if(buff[i].buffname != string.Empty)
			{
				// Each countdown then ends on its next frame with a step over 0.01 s, e.g. 0.01
				// minus 0.016 is below zero, so removal goes through RemoveBuff with its effects
				// and DataMagic call.
				buff[i].countDurationBuff = 0.01f;
			}
		}
	}
	
	public void RemoveBuff(string _buffName, int _indexMagicBuff)
	{
		for(int i=0; i<(buff.Count); i++)
		{
			if(buff[i].buffname == _buffName)
			{
				if(_indexMagicBuff != 0)
				{
					DataMagic.Instance.RemoveBuff(_indexMagicBuff);
				}
				
				FindBuffEffect(_buffName ,"Remove");
				
				numBuff--;
				
				// Every buff window is closed on each removal, not only the one for this buff.
				DisplayBuff.Instance.HideAllBuffWindow();
				
				// Only the first entry of the name goes, so a second countdown of the same name
				// still finds its own.
				buff.RemoveAt(i);
				break;
			}
		}
	}
	
	public void FindBuffEffect(string _buffName, string type)
	{
		for(int i=0; i<(buffEffect.Count); i++)
		{
			if(buffEffect[i].buffname == _buffName && type == "Add")
			{	
				// Clearing and replaying restarts the particles from the beginning when the same
				// effect is added again.
				if(buffEffect[i].buffEffect.GetComponent<ParticleSystem>() != null)
				{
					buffEffect[i].buffEffect.GetComponent<ParticleSystem>().Clear();
					buffEffect[i].buffEffect.GetComponent<ParticleSystem>().Play();
				}
				
				buffEffect[i].buffEffect.SetActive(true);
				
				// A white color leaves the current tint in place; removal always resets it to
				// white.
				if(buffEffect[i].buffColor != Color.white)
				{
					_characterBehavior._abNormalColor = buffEffect[i].buffColor;
					GetComponent<Renderer>().material.color = _characterBehavior._abNormalColor;
				}
				
				if(buffEffect[i].sfxIn != string.Empty)
				{
					SoundManagerA.Instance.PlayingSound(buffEffect[i].sfxIn);
				}
				
				// Freeze and Stun block movement and, like Burn, set QuestManage's clearWithStatus
				// to false.
				if(_buffName == "Freeze" || _buffName == "Stun")
				{
					_characterBehavior.BehaviorState.AbnormalCantMove = true;
					QuestManage.Instance.clearWithStatus = false;
				}
				
				if(_buffName == "Freeze")
				{
					// Needs a HoldParticle component on the freeze effect object.
					buffEffect[i].buffEffect.gameObject.GetComponent<HoldParticle>().StartHoldParticle();
				}
				
				if(_buffName == "Burn")
				{
					_characterBehavior.StartBurn();
					QuestManage.Instance.clearWithStatus = false;
				}
				else if(_buffName == "Wind Body")
				{
					windBody = true;
				}
				else if(_buffName == "Reckless Wave")
				{
					recklessWave = true;
				}
				else if(_buffName == "Auto Resurrection")
				{
					autoResurrection = true;
				}
				else if(_buffName == "Magic Ark")
				{
					magicArk = true;
				}
				else if(_buffName == "Shadow Mist")
				{
					shadowMist = true;
				}
				else if(_buffName == "Stone Body")
				{
					stoneBody = true;
				}
				else if(_buffName == "God Mode")
				{
					godMode = true;
				}
				else if(_buffName == "Thorn Reflect")
				{
					thornReflect = true;
				}
				else if(_buffName == "Naturalize Recycle")
				{
					naturalizeRecycle = true;
				}
				
				break;
			}
			else if(buffEffect[i].buffname == _buffName && type == "Remove")
			{
				buffEffect[i].buffEffect.SetActive(false);
				
				_characterBehavior._abNormalColor = Color.white;
				GetComponent<Renderer>().material.color = _characterBehavior._abNormalColor;
				
				if(buffEffect[i].sfxOut != string.Empty)
				{
					SoundManagerA.Instance.PlayingSound(buffEffect[i].sfxOut);
				}
				
				// Freeze and Stun share one movement flag, so removing either frees movement.
				if(_buffName == "Freeze" || _buffName == "Stun")
				{
					_characterBehavior.BehaviorState.AbnormalCantMove = false;
				}
				else if(_buffName == "Burn")
				{
					_characterBehavior.StopBurn();
				}
				else if(_buffName == "Wind Body")
				{
					windBody = false;
				}
				else if(_buffName == "God Mode")
				{
					godMode = false;
				}
				
				else if(_buffName == "Reckless Wave")
				{
					recklessWave = false;
				}
				else if(_buffName == "Auto Resurrection")
				{
					autoResurrection = false;
				}
				else if(_buffName == "Magic Ark")
				{
					magicArk = false;
				}
				else if(_buffName == "Shadow Mist")
				{
					shadowMist = false;
				}
				else if(_buffName == "Stone Body")
				{
					stoneBody = false;
				}
				else if(_buffName == "Thorn Reflect")
				{
					thornReflect = false;
				}
				else if(_buffName == "Naturalize Recycle")
				{
					naturalizeRecycle = false;
				}
				
				break;
			}
		}
	}
}
