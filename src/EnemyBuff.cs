/*
 * Tracks timed status effects on one enemy by name: AddBuff records an entry, turns on its visual,
 * sound and movement effect through FindBuffEffect, and starts a countdown coroutine for that buff
 * that calls RemoveBuff when time runs out, which undoes the effect. Entries live in the buff
 * list, and numBuff is kept equal to its count because AddBuff writes the new entry at index
 * numBuff. Effects are looked up by name in the buffEffect list set in the inspector, and Start
 * must have fetched EnemyStatus and AIMovement before any buff is added.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EnemyBuff : MonoBehaviour {

	public int numBuff;
	public List<BuffState> buff;
	
	public List<BuffEffect> buffEffect;
	
	public EnemyStatus enemyStat;
	
	AIMovement aiMovement;
	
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
		enemyStat = GetComponent<EnemyStatus>();
		aiMovement = GetComponent<AIMovement>();
	}
	
	public void AddBuff(string _buffName, float _duration)
	{
		//check old buff
		if(FindOldBuff(_buffName, _duration) == true)
		{
			return;
		}
		
		buff.Add(new BuffState());
		
		FindBuffEffect(_buffName, "Add");
		
		// numBuff points at the entry just added only while it equals buff.Count before the Add;
		// every add and remove changes both together.
		buff[numBuff].buffname = _buffName;
		buff[numBuff].duration = _duration;
		buff[numBuff].countDurationBuff = _duration;
		
		StartCoroutine(CountBuffDuration(buff[numBuff].buffname));
		
		numBuff++;
	}
	
	public bool FindOldBuff(string _buffName, float addDuration)
	{
		for(int i=0; i<(buff.Count); i++)
		{
			if(buff[i].buffname == _buffName)
			{
				// Replaces rather than extends the remaining time, e.g. 2 s left and a new 5 s
				// buff leaves 5 s.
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
	
	/// <summary>
	/// Counts down once per frame; when the time reaches zero the buff is removed and the loop ends,
	/// so a buff given no time is removed on its first frame.
	/// </summary>
	IEnumerator CountBuffDuration(string _buffName)
	{
		// The index is looked up by name on every step because removing other buffs shifts
		// positions in the list.
		while(buff[FindBuffIndex(_buffName)].countDurationBuff >= 0)
		{
			buff[FindBuffIndex(_buffName)].countDurationBuff -= Time.deltaTime;
			
			if(buff[FindBuffIndex(_buffName)].countDurationBuff <= 0)
			{
				buff[FindBuffIndex(_buffName)].countDurationBuff = 0;
				RemoveBuff(_buffName);
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		StopCoroutine("CountBuffDuration");
		yield return null;
	}
	
	public void RemoveBuff(string _buffName)
	{
		for(int i=0; i<(buff.Count); i++)
		{
			if(buff[i].buffname == _buffName)
			{
				FindBuffEffect(_buffName ,"Remove");
				
				numBuff--;
				
				buff.RemoveAt(i);
			}
		}
	}
	
	public void RemoveAllBuff()
	{
		// Stopping the countdowns first keeps them from looking up entries removed below.
		StopAllCoroutines();
		
		// Walking from the end lets RemoveAt run without shifting entries not yet visited.
		for(int i=buff.Count-1; i>=0; i--)
		{
			FindBuffEffect(buff[i].buffname ,"Remove");
		
			buff.RemoveAt(i);
			numBuff--;
		}
	}
	
	public void FindBuffEffect(string _buffName, string type)
	{
		for(int i=0; i<(buffEffect.Count); i++)
		{
			// Only the first effect entry with a matching name is applied, since each branch ends
			// with break.
			if(buffEffect[i].buffname == _buffName && type == "Add")
			{				
				buffEffect[i].buffEffect.SetActive(true);
				
				// A new tint is taken only while the enemy shows plain white, so the first colored
				// buff keeps its tint; the check reads the fourth buffEffect entry, so the list
				// needs at least four.
				if(enemyStat.abnormalColor == Color.white && enemyStat.abnormalColor != buffEffect[3].buffColor)
				{
				enemyStat.abnormalColor = buffEffect[i].buffColor;
				}
				GetComponent<Renderer>().material.color = enemyStat.abnormalColor;
				
				if(buffEffect[i].sfxIn != string.Empty)
				{
					SoundManagerA.Instance.PlayingSound(buffEffect[i].sfxIn);
				}
				
				if(_buffName == "Stun")
				{
					enemyStat.stun = true;
					
					// Bosses are stopped with DisableUpdateAll and other enemies with
					// DisableUpdate; the remove branch mirrors this with the Enable calls.
					if(enemyStat.isBoss == true)
					{
						aiMovement.DisableUpdateAll();
					}
					else
					{
						aiMovement.DisableUpdate();
					}
				}
				if(_buffName == "Hex")
				{
					enemyStat.hex = true;
					
					if(enemyStat.isBoss == true)
					{
						aiMovement.DisableUpdateAll();
					}
					else
					{
						aiMovement.DisableUpdate();
					}
				}
				if(_buffName == "Freeze")
				{
					enemyStat.freeze = true;
					
					buffEffect[i].buffEffect.gameObject.GetComponent<HoldParticle>().StartHoldParticle();
					
					if(enemyStat.isBoss == true)
					{
						aiMovement.DisableUpdateAll();
					}
					else
					{
						aiMovement.DisableUpdate();
					}
				}
				if(_buffName == "Burn")
				{
					enemyStat.StartBurn();
					enemyStat.burn = true;
				}
				
				// Lets AIMovement react to the stun, hex, freeze or burn flags just set.
				GetComponent<AIMovement>().CheckAbnormalState();
				
				break;
			}
			else if(buffEffect[i].buffname == _buffName && type == "Remove")
			{
				buffEffect[i].buffEffect.SetActive(false);
				
				// The tint goes back to white on any removal, regardless of other buffs still
				// active.
				enemyStat.abnormalColor = Color.white;
				GetComponent<Renderer>().material.color = enemyStat.abnormalColor;
				
				if(buffEffect[i].sfxOut != string.Empty)
				{
					SoundManagerA.Instance.PlayingSound(buffEffect[i].sfxOut);
				}
				
				if(_buffName == "Freeze")
				{
					enemyStat.freeze = false;
					
					if(enemyStat.isBoss == true)
					{
						aiMovement.EnableUpdateAll();
					}
					else
					{
						aiMovement.EnableUpdate();
					}
				}
				if(_buffName == "Stun")
				{
					enemyStat.stun = false;
					
					if(enemyStat.isBoss == true)
					{
						aiMovement.EnableUpdateAll();
					}
					else
					{
						aiMovement.EnableUpdate();
					}
				}
				if(_buffName == "Hex")
				{
					enemyStat.hex = false;
					
					if(enemyStat.isBoss == true)
					{
						aiMovement.EnableUpdateAll();
					}
					else
					{
						aiMovement.EnableUpdate();
					}
				}
				if(_buffName == "Burn")
				{
					enemyStat.burn = false;
					enemyStat.StopBurn();
				}
				
				GetComponent<AIMovement>().CheckAbnormalState();
				
				break;
			}
		}
	}
}
