/*
 * Mirrors the player's active buffs into a row of UI windows every frame. Buff i fills window i
 * with the sprite whose name matches and a fill of remaining over total duration. Only Start hides
 * windows, so windows past the current buff count keep their previous state.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayBuff : MonoBehaviour {


	public static DisplayBuff Instance;

	[System.Serializable]
	public class BuffData
	{
		public string buffName;
		public Sprite buffImg;
	}



	public List<UI2DSprite> buffWindow;

	public List<BuffData> buffData;



	// Use this for initialization
	void Start () {

		Instance = this;

		HideAllBuffWindow ();
	}
	
	// Update is called once per frame
	void Update () {

		if (PlayerBuff.Instance.buff.Count > 0) 
		{
			for(int i = 0; i <PlayerBuff.Instance.buff.Count;i++)
			{
				// Assumes the buff count never exceeds the number of buff windows.
				buffWindow[i].enabled = true;

				buffWindow[i].sprite2D = UpdateImg(PlayerBuff.Instance.buff[i].buffname);
				buffWindow[i].fillAmount = ConvertGuage(PlayerBuff.Instance.buff[i].countDurationBuff, PlayerBuff.Instance.buff[i].duration);
			}
		}
	
	}

	float ConvertGuage (float curValue, float maxValue)
	{
		return curValue / maxValue;
	}
	
	Sprite UpdateImg (string _buffName)
	{
		for (int i = 0; i < buffData.Count; i++) {
			if (buffData [i].buffName == _buffName) {
				return buffData [i].buffImg;
			}
		}
		
		// An unknown buff name returns null, which leaves the window without a sprite.
		return null;
	}

	public void HideAllBuffWindow ()
	{
		for (int i = 0; i < buffWindow.Count; i++) {
			buffWindow [i].enabled = false;
		}
	}
}
