/*
 * Swaps this label's bitmap font and size to match the language setting, using the label's first
 * size as the base.
 */
using UnityEngine;

public class SwitchText : MonoBehaviour {

	public UIFont thFont;
	public UIFont enFont;
	public int decreaseSize;
	public int defSize;
	bool         first;

	void Start () {
		SettingText ();
	}

	public void SettingText(){
		if(!first){
			defSize = GetComponent<UILabel>().fontSize;
			first = true;
		}

		if(VariableStatic.languageSet == 0){
			GetComponent<UILabel>().bitmapFont = thFont;
			GetComponent<UILabel>().fontSize = defSize;
		}else{
			GetComponent<UILabel>().bitmapFont = enFont;
			// A decreaseSize of 0 means shrink by 14, so a base of 40 becomes 26.
			if(decreaseSize == 0){
				GetComponent<UILabel>().fontSize = defSize - 14;
			}else{
				GetComponent<UILabel>().fontSize = defSize - decreaseSize;
			}
		}
	}
}
