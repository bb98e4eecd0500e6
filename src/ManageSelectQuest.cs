/*
 * Fills a ten-slot quest selection panel for one rank. SettingSelectQuest picks a label prefix and
 * an index offset, then calls SettingStructWindow for each slot with its unlock state from
 * DataQuest. Each slot gets a frame sprite, a "rank-slot" label and a star sprite, and writes
 * whether it can be selected into QuestSelection.Instance.canSelect. Earned stars add up in
 * countStar across the slot calls, and the total is shown in starCountText.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManageSelectQuest : MonoBehaviour
{
	[Serializable]
	public class StructSelectQuest
	{
		public UISprite windowSprite;

		public UILabel numberQuest;

		public UISprite star;

		public int selectIndex;
	}

	public UILabel starCountText;

	public List<StructSelectQuest> structQuest;

	public int countStar;

	/// <summary>
	/// Prefix for slot labels, set by SettingSelectQuest before its slot loop; SettingStructWindow
	/// reads it, so it must run after that assignment.
	/// </summary>
	private string rankNumText;

	/// <summary>
	/// Offset from slot index to global quest index, also read by SettingStructWindow for star
	/// lookup and selectIndex.
	/// </summary>
	[HideInInspector]
	public int plusRank;

	/// <summary>
	/// Ranks map in reverse: _SelectRank 5 gives prefix "1" and quests 0–9, while 1 gives prefix
	/// "5" and quests 40–49. Any other value changes nothing.
	/// </summary>
	public void SettingSelectQuest(int _SelectRank)
	{
		if (_SelectRank == 5)
		{
			rankNumText = "1";
			plusRank = 0;
			countStar = 0;
			for (int i = 0; i < 10; i++)
			{
				SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(i), i);
			}
			starCountText.text = countStar + " / 30";
		}
		else if (_SelectRank == 4)
		{
			rankNumText = "2";
			plusRank = 10;
			countStar = 0;
			for (int i = 0; i < 10; i++)
			{
				SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(i + 10), i);
			}
			starCountText.text = countStar + " / 30";
		}
		else if (_SelectRank == 3)
		{
			rankNumText = "3";
			plusRank = 20;
			countStar = 0;
			for (int i = 0; i < 10; i++)
			{
				SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(i + 20), i);
			}
			starCountText.text = countStar + " / 30";
		}
		else if (_SelectRank == 2)
		{
			rankNumText = "4";
			plusRank = 30;
			countStar = 0;
			for (int i = 0; i < 10; i++)
			{
				SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(i + 30), i);
			}
			starCountText.text = countStar + " / 30";
		}
		else if (_SelectRank == 1)
		{
			rankNumText = "5";
			plusRank = 40;
			countStar = 0;
			for (int i = 0; i < 10; i++)
			{
				SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(i + 40), i);
			}
			starCountText.text = countStar + " / 27";
		}
	}

	public void SettingStructWindow(bool _canSelect, int _index)
	{
		if (_canSelect)
		{
			structQuest[_index].windowSprite.spriteName = "frame_stage";
			structQuest[_index].numberQuest.text = rankNumText + "-" + (_index + 1);
			structQuest[_index].star.enabled = true;
			QuestSelection.Instance.canSelect[_index] = true;
			// Star values 0 to 3 pick a sprite and add that many stars to countStar. Any other
			// value keeps the previous sprite and adds nothing.
			if (DataQuest.Instance.GetStar(plusRank + _index) == 0)
			{
				structQuest[_index].star.spriteName = "star_01";
			}
			else if (DataQuest.Instance.GetStar(plusRank + _index) == 1)
			{
				structQuest[_index].star.spriteName = "star_02";
				countStar++;
			}
			else if (DataQuest.Instance.GetStar(plusRank + _index) == 2)
			{
				structQuest[_index].star.spriteName = "star_03";
				countStar += 2;
			}
			else if (DataQuest.Instance.GetStar(plusRank + _index) == 3)
			{
				structQuest[_index].star.spriteName = "star_04";
				countStar += 3;
			}
			// Example: with _SelectRank 4 and _index 2, the label reads "2-3" and the stored quest
			// index is 12.
			structQuest[_index].selectIndex = _index + plusRank;
		}
		else
		{
			structQuest[_index].windowSprite.spriteName = "frame_stage_lock";
			structQuest[_index].numberQuest.text = string.Empty;
			structQuest[_index].star.enabled = false;
			structQuest[_index].selectIndex = 0;
			QuestSelection.Instance.canSelect[_index] = false;
		}
	}
}
