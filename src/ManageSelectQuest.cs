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

	public List<ManageSelectQuest.StructSelectQuest> structQuest;

	public int countStar;

	private string rankNumText;

	[HideInInspector]
	public int plusRank;

	public void SettingSelectQuest(int _SelectRank)
	{
		// Rank codes run in reverse: 5 shows tier "1" with stage offset 0, and 1 shows tier "5"
		// with offset 40. Any other value changes nothing and leaves the previous tier on screen.
		if (_SelectRank == 5)
		{
			this.rankNumText = "1";
			this.plusRank = 0;
			// Reset before the loop because SettingStructWindow adds each unlocked stage's stars
			// to this total.
			this.countStar = 0;
			for (int i = 0; i < 10; i++)
			{
				this.SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(i), i);
			}
			this.starCountText.text = this.countStar + " / 30";
		}
		else if (_SelectRank == 4)
		{
			this.rankNumText = "2";
			this.plusRank = 10;
			this.countStar = 0;
			for (int j = 0; j < 10; j++)
			{
				this.SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(j + 10), j);
			}
			this.starCountText.text = this.countStar + " / 30";
		}
		else if (_SelectRank == 3)
		{
			this.rankNumText = "3";
			this.plusRank = 20;
			this.countStar = 0;
			for (int k = 0; k < 10; k++)
			{
				this.SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(k + 20), k);
			}
			this.starCountText.text = this.countStar + " / 30";
		}
		else if (_SelectRank == 2)
		{
			this.rankNumText = "4";
			this.plusRank = 30;
			this.countStar = 0;
			for (int l = 0; l < 10; l++)
			{
				this.SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(l + 30), l);
			}
			this.starCountText.text = this.countStar + " / 30";
		}
		else if (_SelectRank == 1)
		{
			this.rankNumText = "5";
			this.plusRank = 40;
			this.countStar = 0;
			for (int m = 0; m < 10; m++)
			{
				this.SettingStructWindow(DataQuest.Instance.CheckUnlockQuest(m + 40), m);
			}
			// This tier's maximum is 27, not 30, unlike the other four.
			this.starCountText.text = this.countStar + " / 27";
		}
	}

	/// <summary>
	/// _index is the slot 0-9 within the tier; stage data is read at plusRank + _index, so tier "2"
	/// slot 3 reads stage 13. plusRank and rankNumText must be set first.
	/// </summary>
	public void SettingStructWindow(bool _canSelect, int _index)
	{
		if (_canSelect)
		{
			this.structQuest[_index].windowSprite.spriteName = "frame_stage";
			this.structQuest[_index].numberQuest.text = string.Concat(new string[]
			{
				this.rankNumText,
				"-",
				(_index + 1).ToString()
			});
			this.structQuest[_index].star.enabled = true;
			QuestSelection.Instance.canSelect[_index] = true;
			// A star value outside 0-3 keeps the previous sprite and adds nothing to countStar.
			if (DataQuest.Instance.GetStar(this.plusRank + _index) == 0)
			{
				this.structQuest[_index].star.spriteName = "star_01";
				this.countStar = this.countStar;
			}
			else if (DataQuest.Instance.GetStar(this.plusRank + _index) == 1)
			{
				this.structQuest[_index].star.spriteName = "star_02";
				this.countStar++;
			}
			else if (DataQuest.Instance.GetStar(this.plusRank + _index) == 2)
			{
				this.structQuest[_index].star.spriteName = "star_03";
				this.countStar += 2;
			}
			else if (DataQuest.Instance.GetStar(this.plusRank + _index) == 3)
			{
				this.structQuest[_index].star.spriteName = "star_04";
				this.countStar += 3;
			}
			this.structQuest[_index].selectIndex = _index + this.plusRank;
		}
		else
		{
			this.structQuest[_index].windowSprite.spriteName = "frame_stage_lock";
			this.structQuest[_index].numberQuest.text = string.Empty;
			this.structQuest[_index].star.enabled = false;
			// Locked slots get 0, which is also the unlocked value of the first stage in tier "1".
			this.structQuest[_index].selectIndex = 0;
			QuestSelection.Instance.canSelect[_index] = false;
		}
	}
}
