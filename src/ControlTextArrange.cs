/*
 * Mirrors a speaker name and message into display labels every frame, picks a portrait by exact
 * name match, and lets buttons set the font size or flip the shared language flag, which swaps the
 * bitmap fonts.
 */
using UnityEngine;

public class ControlTextArrange : MonoBehaviour
{
	public UI2DSprite bustShot;
	public Sprite[] spriteBustshot;

	public UILabel arrangeName;
	public UILabel arrangeMessage;
	public UILabel labelName;
	public UILabel labelText;

	public UILabel fontSize;
	public UIFont thFont;
	public UIFont enFont;
	
	public int decreaseSize;
	int switchCheck = 0;
	
	/// <summary>
	/// An unmatched name keeps the previous portrait, and spriteBustshot needs eleven entries for
	/// the last match to work.
	/// </summary>
	void Update ()
	{
		labelName.text = arrangeName.text;
		labelText.text = arrangeMessage.text;

		if(labelName.text=="Grey"){bustShot.sprite2D = spriteBustshot[0];}
		if(labelName.text=="Black"){bustShot.sprite2D = spriteBustshot[1];}
		if(labelName.text=="Viola"){bustShot.sprite2D = spriteBustshot[2];}
		if(labelName.text=="Leo"){bustShot.sprite2D = spriteBustshot[3];}
		if(labelName.text=="Roven"){bustShot.sprite2D = spriteBustshot[4];}
		if(labelName.text=="Luke"){bustShot.sprite2D = spriteBustshot[5];}
		if(labelName.text=="Ireen"){bustShot.sprite2D = spriteBustshot[6];}
		if(labelName.text=="Mira"){bustShot.sprite2D = spriteBustshot[7];}
		if(labelName.text=="Edward"){bustShot.sprite2D = spriteBustshot[8];}
		if(labelName.text=="Helen"){bustShot.sprite2D = spriteBustshot[9];}
		if(labelName.text=="Kite"){bustShot.sprite2D = spriteBustshot[10];}
		
	}
	
	public void ApplyFont()
	{
		// int.Parse throws on text that is not a whole number, such as an empty field.
		int fSize = int.Parse (fontSize.text);
		labelText.fontSize = fSize;
		labelName.fontSize = fSize;
	}
	
	public void SwichText()
	{
		// Any nonzero value becomes 0, so after this the flag is always 0 or 1; the fixed sizes 40
		// and 26 apply only while decreaseSize is 0, otherwise the size set by ApplyFont stays.
		if(VariableStatic.languageSet==0)
		{
			VariableStatic.languageSet=1;
		}
		else
		{
			VariableStatic.languageSet=0;
		}

		if(VariableStatic.languageSet==0)
		{
			labelText.bitmapFont = thFont;
			labelName.bitmapFont = thFont;

			if(decreaseSize==0)
			{
				labelText.fontSize = 40;
				labelName.fontSize = 40;
			}
		}
		else
		{
			labelText.bitmapFont = enFont;
			labelName.bitmapFont = enFont;
			
			if(decreaseSize==0)
			{
				labelText.fontSize = 26;
				labelName.fontSize = 26;
			}
		}
	}
}
