/*
 * 	this script working with magic tree that have many page
 * 	and setting color of page when switch page
 * 	and also set the default board of TriggerSoulBoard script
 */

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MPageMagic : MonoBehaviour {
	/// <summary>
	/// pageSprite and isSelect are read by the same index, so isSelect needs at least as many
	/// entries as pageSprite or ResetPage goes out of range.
	/// </summary>
	public List<UISprite> pageSprite;
	public List<UISprite> isSelect;
	public TriggerSoulBoard checkBoard;

	public UIPanel scrollPanel;

	void Start(){
		SettingPage(0, true);
	}

	/// <summary>
	/// Every page is dimmed first, then only the chosen one goes back to full alpha and shows its
	/// marker; _page must be a valid index into both lists.
	/// </summary>
	public void SettingPage(int _page, bool updatePos){
		ResetPage();
		
		pageSprite[_page].color = new Color(pageSprite[_page].color.r, pageSprite[_page].color.g, pageSprite[_page].color.b, 1f);
		isSelect[_page].enabled = true;

		if(updatePos){
			StartCoroutine(SettingMagicCirclePos(_page));
		}
	}

	//------ reset all page ------
	private void ResetPage(){
		for(int i=0;i<pageSprite.Count;i++){
			// The RGB stays the same and only the alpha drops to 0.3, so the page looks faded
			// rather than recolored.
			pageSprite[i].color = new Color(pageSprite[i].color.r, pageSprite[i].color.g, pageSprite[i].color.b, 0.3f);
			isSelect[i].enabled = false;
		}
	}

	//-------- set page tree ----------
	public void SetPage1(){
		// Each SetPageN pairs one board name on checkBoard with page index N-1, for example
		// SetPage3 sets EarthBoard and page 2.
		checkBoard.defaultBoard="FireBoard";
		SoundManagerA.Instance.PlayingSound("Touch");
		SettingPage(0, true);
	}
	public void SetPage2(){
		checkBoard.defaultBoard="WaterBoard";
		SoundManagerA.Instance.PlayingSound("Touch");
		SettingPage(1, true);
	}
	public void SetPage3(){
		checkBoard.defaultBoard="EarthBoard";
		SoundManagerA.Instance.PlayingSound("Touch");
		SettingPage(2, true);
	}
	public void SetPage4(){
		checkBoard.defaultBoard="WindBoard";
		SoundManagerA.Instance.PlayingSound("Touch");
		SettingPage(3, true);
	}
	public void SetPage5(){
		checkBoard.defaultBoard="HolyBoard";
		SoundManagerA.Instance.PlayingSound("Touch");
		SettingPage(4, true);
	}
	public void SetPage6(){
		checkBoard.defaultBoard="DarkBoard";
		SoundManagerA.Instance.PlayingSound("Touch");
		SettingPage(5, true);
	}
	public void SetPage7(){
		checkBoard.defaultBoard="PowerBoard";
		SoundManagerA.Instance.PlayingSound("Touch");
		SettingPage(6, true);
	}

	private IEnumerator SettingMagicCirclePos(int _page){
		// The SpringPanel is turned off so that it does not drag the panel back after the manual
		// move below.
		if(scrollPanel.GetComponent<SpringPanel>() != null){
			scrollPanel.GetComponent<SpringPanel>().enabled=false;
		}
		
		yield return new WaitForSeconds(0.1f);
		//------- set circle postion and panel clip
		if(_page == 0){
			scrollPanel.transform.localPosition = new Vector3(0, 0, 0);
			scrollPanel.clipOffset = new Vector2(238, 0);
		}else if(_page == 1){
			scrollPanel.transform.localPosition = new Vector3(0, 640, 0);
			scrollPanel.clipOffset = new Vector2(238, -640);
		}else if(_page == 2){
			scrollPanel.transform.localPosition = new Vector3(0, 1280, 0);
			scrollPanel.clipOffset = new Vector2(238, -1280);
		}else if(_page == 3){
			scrollPanel.transform.localPosition = new Vector3(0, 1920, 0);
			scrollPanel.clipOffset = new Vector2(238, -1920);
		}else if(_page == 4){
			scrollPanel.transform.localPosition = new Vector3(0, 2560, 0);
			scrollPanel.clipOffset = new Vector2(238, -2560);
		}else if(_page == 5){
			scrollPanel.transform.localPosition = new Vector3(0, 3200, 0);
			scrollPanel.clipOffset = new Vector2(238, -3200);
		}else if(_page == 6){
			scrollPanel.transform.localPosition = new Vector3(0, 3840, 0);
			scrollPanel.clipOffset = new Vector2(238, -3840);
		}
	}

}
