/*
 * Keeps the player's stats: base, equipment, buff and passive values are summed into summaryStat
 * and into hpMax and mpMax, and a coroutine started in Start trims current HP and MP to those
 * maxima every frame. Callers change a source stat block and then call UpdateAttribute to
 * recompute.
 */
using UnityEngine;
using System.Collections;

public class PlayerStatus : MonoBehaviour 
{
	#region MAIN
	public string playerName;
	public int level;

	[System.Serializable]
	public class Status
	{
		public int hp;
		public int mp;
		public int at;
		public int df;
		public int mg;
		public int sp;
	}
	
	public Status mainStat;
	
	[System.Serializable]
	public class StatusAdd
	{
		public int at;
		public int mg;
		public int df;
		public int sp;
		public int hp;
		public int mp;
	}
	
	public StatusAdd equipStat;
	public StatusAdd buffStat;
	public StatusAdd passiveStat;
	
	/// <summary>
	/// Holds the current hp and mp, and the summed at, df, mg and sp.
	/// </summary>
	public StatusAdd summaryStat;
	
	public int hpMax;
	public int mpMax;
	
	#endregion
	
	bool checkStatus;
	bool runCode;
	
	// Use this for initialization
	void Start () 
	{
		LoadData();
		
		runCode = true;
		StartCoroutine(MainFunction());
	}
	
	IEnumerator MainFunction()
	{
		while(runCode == true)
		{
			if(checkStatus == true)
			{
				// Runs only while checkStatus is true; UpdateAttribute clears it while
				// recomputing.
				CheckHPMPMax();
			}
		
			yield return new WaitForEndOfFrame();
		}
		
		StopCoroutine("MainFunction");
		yield return null;
	}
	
	public void UpdateMaxHP()
	{
		hpMax = mainStat.hp + equipStat.hp + buffStat.hp + passiveStat.hp;
		mpMax = mainStat.mp + equipStat.mp + buffStat.mp + passiveStat.mp;
	}
	
	void CheckHPMPMax()
	{
		if(summaryStat.hp > hpMax)
		{
			summaryStat.hp = hpMax;
		}
	
		if(summaryStat.mp > mpMax)
		{
			summaryStat.mp = mpMax;
		}
	}
	
	public void UpdateAttribute()
	{
		checkStatus = false;
		
		// At full HP the total is rebuilt from base, so the player stays full; otherwise the
		// change of the total is added onto the current value, e.g. 40 of 50 with a new +10 gives
		// 50 of 60, and a second call with nothing new changes nothing.
		if(summaryStat.hp == hpMax)
		{	
			summaryStat.hp = mainStat.hp + equipStat.hp + buffStat.hp + passiveStat.hp;
		}
		else
		{
			summaryStat.hp = summaryStat.hp + (mainStat.hp + equipStat.hp + buffStat.hp + passiveStat.hp) - hpMax;
		}
		
		if(summaryStat.mp == mpMax)
		{
			summaryStat.mp = mainStat.mp + equipStat.mp + buffStat.mp + passiveStat.mp;
		}
		else
		{
			summaryStat.mp = summaryStat.mp + (mainStat.mp + equipStat.mp + buffStat.mp + passiveStat.mp) - mpMax;
		}
		
		// These totals leave out mainStat; only hp and mp include the base values.
		summaryStat.at = equipStat.at + buffStat.at + passiveStat.at;
		summaryStat.df = equipStat.df + buffStat.df + passiveStat.df;
		summaryStat.mg = equipStat.mg + buffStat.mg + passiveStat.mg;
		summaryStat.sp = equipStat.sp + buffStat.sp + passiveStat.sp;
		
		// Must come after the hp and mp updates above, which use the previous maxima to measure
		// the change.
		UpdateMaxHP();
		
		checkStatus = true;
	}
	
	public void LoadData()
	{
		checkStatus = true;
		// With hpMax still 0 and a current hp of 0, the first call takes the full branch and fills
		// hp to the total.
		UpdateAttribute();
	}
}
