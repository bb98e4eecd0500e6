/*
 * Holds one element's list of MagicCondition entries and forwards checks to them. MagicShop calls
 * CheckConditionMagic when the shop opens and ReCheckMagic after a spell is learned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManageMagicBoard : MonoBehaviour 
{
	public List<MagicCondition> magicList = new List<MagicCondition>();

	public void CheckConditionMagic()
	{
		CheckMagic();
	}

	private void CheckMagic()
	{
		for(int i=0;i<magicList.Count;i++)
		{
			magicList[i].CheckMagic();
		}
	}

	/// <summary>
	/// Picks the first entry whose condition is CanLearn; if none is CanLearn, nothing is picked.
	/// </summary>
	public void AutoSelectMagic()
	{
		for(int i=0;i<magicList.Count;i++)
		{		
			if(magicList[i].condition == MagicCondition.ConditionType.CanLearn)
			{
				magicList[i].AutoSelect();
				break;
			}
		}
	}

	/// <summary>
	/// Stops at the first entry with this ID and rechecks it, then the entry after it if there is
	/// one, then refreshes the learned entry's text. An unknown ID does nothing.
	/// </summary>
	public void ReCheckMagic(int magicID)
	{
		for(int i=0;i<magicList.Count;i++)
		{
			if(magicID == magicList[i].magicID)
			{
				magicList[i].CheckMagic();
				if(i < magicList.Count - 1)
				{
					magicList[i+1].CheckMagic();
				}
				magicList[i].SettingText();
				break;
			}
		}
	}
}
