/*
 * Shows floating text from a fixed pool of ControlText objects, styling each by a type key matched
 * against SettingText presets. SpawnText takes the first entry whose isUse is false, writes the
 * text, places it half a unit above the given point and hands it to SetText, which copies the
 * preset and calls Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextDamage : MonoBehaviour
{
	public static TextDamage Instance;
	public List<ControlText> cText;
	public List<SettingText> settingText;
	/// <summary>
	/// Instance is only assigned here in Start.
	/// </summary>
	void Start(){Instance = this;}
	
	public void SpawnText(string type,string text,Vector3 position)
	{
		// With every pooled text in use there is none to show, and the text is skipped.
		if(FindfreeText() == -1) return;
		cText[FindfreeText()].text.text = text;
		cText[FindfreeText()].transform.position = new Vector3(position.x,position.y+0.5f,position.z);
		SetText(cText[FindfreeText()],type);
	}
	int FindfreeText()
	{
		for(int i=0;i<cText.Count;i++)
		{
			if(!cText[i].isUse)
			{
				return i;
			}
		}
		return -1;
	}
	void SetText(ControlText _text,string _textType)
	{
		for(int j=0;j<settingText.Count;j++)
		{
			// The first preset whose textType matches wins; with no match, no style is applied and
			// Init is not called.
			if(_textType==settingText[j].textType)
			{
				_text.text.color = settingText[j].colorText;
				_text.text.fontSize = settingText[j].fontSize;
				_text.forcePower = settingText[j].forcePower;
				_text.speedFade = settingText[j].speedFade;
				_text.rotateText = settingText[j].rotateText;
				_text.useGravity = settingText[j].useGravity;

				if(settingText[j].stroke)
				{
					// Each pooled text needs a TextOutline component, since both branches fetch
					// it.
					_text.gameObject.GetComponent<TextOutline>().enabled = true;
					_text.gameObject.GetComponent<TextOutline>().pixelSize = settingText[j].strokeSize;
					_text.gameObject.GetComponent<TextOutline>().outlineColor = settingText[j].strokeColor;
					_text.gameObject.GetComponent<TextOutline>().SetShadow();
				}
				else
				{
					_text.gameObject.GetComponent<TextOutline>().enabled = false;
				}
				_text.Init();
				break;
			}
		}
	}

	[System.Serializable]
	public class SettingText
	{
		public string textType;
		public Color colorText;
		public int fontSize;
		public float forcePower;
		public float speedFade;
		public bool rotateText;
		public bool useGravity;
		public bool stroke;
		public float strokeSize;
		public Color strokeColor;
	}
}
