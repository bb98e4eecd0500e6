/*
 * Runs the spell-drawing overlay. It shows and hides a dark backdrop, a magic circle, its counter
 * and the symbol of the spell being drawn, and it starts or stops the cursor-following effect for
 * the casting element. Half a second after Start it reads the selected burst magic from DataMagic.
 * From that it turns the burst gauge on or off and tints both the gauge and the counter with the
 * spell's element color. ShowDrawSpell and HideAll open and close the overlay, and both read the
 * current spell and element from Casting.Instance. Element names map to slots 0 to 6 of
 * elementColor in the fixed order Fire, Water, Wind, Earth, Power, Holy, Dark.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlDrawMagic : MonoBehaviour {
	/// <summary>
	/// Set in Start, so other scripts can reach it only after this component's Start has run; a
	/// later instance overwrites it.
	/// </summary>
	public static ControlDrawMagic Instance;

	public GameObject blackScreen;
	public GameObject magicCircleCount, magicCircle;
	public GameObject burstGuage;
	/// <summary>
	/// Symbols are found by GameObject name, which must equal the magic name passed in; each one
	/// needs TweenScale, TweenRotation, TweenColor and TweenAlpha components.
	/// </summary>
	public List<GameObject> symbol;
	/// <summary>
	/// Index of the symbol EnableSymbol last showed; HideTween stops this entry's tweens, whichever
	/// symbol PlaySymbolAnim played.
	/// </summary>
	public int indexHide;
	/// <summary>
	/// Needs at least seven entries, one per element, in the order SetColorMagicCount and
	/// ConvertElementToIndex use.
	/// </summary>
	public List<Color> elementColor;

	[Header("Effect")]
	public FollowMouse fireEffect;
	public FollowMouse waterEffect;
	public FollowMouse earthEffect;
	public FollowMouse windEffect;
	public FollowMouse holyEffect;
	public FollowMouse darkEffect;
	public FollowMouse powerEffect;

	CharacterBehavior charBehavior;

	void Start () {
		Instance = this;
		charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
		// Runs half a second after Start, and DataMagic.Instance must exist by then.
		Invoke("CheckBurstMagic",0.5f);
	}

	public void CheckBurstMagic(){
		// An ID of 0 from FindSelectID means no burst magic is selected, so the gauge is hidden
		// and the character can't use burst.
		if(DataMagic.Instance.FindSelectID(4,"Active") == 0){
			charBehavior.canUseBurst = false;
			burstGuage.SetActive(false);
		}else{
			charBehavior.canUseBurst = true;
			burstGuage.SetActive(true);
			// The selected ID is turned into an index into activeMagic, and that spell's element
			// is read as a string.
			string element = DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(4,"Active"),"Active")].element.ToString();
			burstGuage.GetComponent<UISprite>().color = new Color(255,255,255,1);
			// The tween target takes the element color's RGB. An unknown element falls back to
			// slot 0, the Fire color. The tween is disabled, so it does not play here.
			burstGuage.GetComponent<TweenColor>().to = new Color(elementColor[ConvertElementToIndex(element)].r, elementColor[ConvertElementToIndex(element)].g, elementColor[ConvertElementToIndex(element)].b,255);
			burstGuage.GetComponent<TweenColor>().enabled = false;

			// Unlike the gauge, an unknown element leaves the counter's color as it was, because
			// SetColorMagicCount has no fallback case.
			SetColorMagicCount(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(4,"Active"),"Active")].element.ToString());
		}
	}

	public void ShowDrawSpell(){
		blackScreen.SetActive(true);
		magicCircleCount.SetActive(true);
		magicCircle.SetActive(true);

		// Showing plays the alpha tweens in reverse and HideAll plays them forward, so the two
		// calls drive the same tweens in opposite directions.
		blackScreen.GetComponent<TweenAlpha>().PlayReverse();
		magicCircleCount.GetComponent<TweenAlpha>().PlayReverse();
		magicCircle.GetComponent<TweenAlpha>().PlayReverse();

		magicCircleCount.GetComponent<AudioSource>().Play();
		// Shows the symbol whose name equals the magicName of the active magic at
		// Casting.Instance.indexActive.
		EnableSymbol(DataMagic.Instance.activeMagic[Casting.Instance.indexActive].magicName);
		ControlDrawEffect("Enable");
	}

	/// <summary>
	/// Schedules HideAll after timer seconds; each call adds another pending HideAll rather than
	/// replacing an earlier one.
	/// </summary>
	public void InvokeHideAll(float timer){
		Invoke("HideAll",timer);
	}

	public void HideAll(){
		blackScreen.GetComponent<TweenAlpha>().PlayForward();
		magicCircleCount.GetComponent<TweenAlpha>().PlayForward();
		magicCircle.GetComponent<TweenAlpha>().PlayForward();
		magicCircleCount.GetComponent<AudioSource>().Stop();
		ControlDrawEffect("Disable");
		// Every symbol is deactivated, not only the one shown.
		for(int i = 0;i < symbol.Count;i++){
			symbol[i].SetActive(false);
		}
	}

	public void PlaySymbolAnim(string symbolName){
		for(int i = 0;i < symbol.Count;i++){
			if(symbol[i].name == symbolName){
				symbol[i].GetComponent<TweenScale>().PlayForward();
				symbol[i].GetComponent<TweenRotation>().PlayForward();
				symbol[i].GetComponent<TweenColor>().PlayForward();
				// Three seconds later HideTween stops the tweens of symbol[indexHide], the symbol
				// EnableSymbol last showed.
				Invoke("HideTween",3);
				break;
			}
		}
	}

	public void EnableSymbol(string symbolName){
		for(int i = 0;i < symbol.Count;i++){
			if(symbol[i].name == symbolName){
				symbol[i].SetActive(true);
				// Resetting returns these tweens to their start, so PlaySymbolAnim replays them
				// from the beginning on each cast.
				symbol[i].GetComponent<TweenScale>().ResetToBeginning();
				symbol[i].GetComponent<TweenRotation>().ResetToBeginning();
				symbol[i].GetComponent<TweenColor>().ResetToBeginning();
				symbol[i].GetComponent<TweenAlpha>().PlayReverse();
				indexHide = i;
				break;
			}
		}
	}

	public void HideMagicCircle(){
		blackScreen.SetActive(false);
	}

	public void HideBlackScreen(){
		magicCircleCount.SetActive(false);
	}

	/// <summary>
	/// Touches only the effect for Casting.Instance.castingElement; any other type or element does
	/// nothing. Disable picks its effect from castingElement at the moment of the call, so
	/// castingElement must still name the element that Enable used.
	/// </summary>
	public void ControlDrawEffect(string type){
		if(type == "Enable"){
			if(Casting.Instance.castingElement == "Fire"){
				fireEffect.enabled = true;
				fireEffect.ResetEffect();
				fireEffect.enableEffect = true;
			}else if(Casting.Instance.castingElement == "Water"){
				waterEffect.enabled = true;
				waterEffect.ResetEffect();
				waterEffect.enableEffect = true;
			}else if(Casting.Instance.castingElement == "Wind"){
				windEffect.enabled = true;
				windEffect.ResetEffect();
				windEffect.enableEffect = true;
			}else if(Casting.Instance.castingElement == "Earth"){
				earthEffect.enabled = true;
				earthEffect.ResetEffect();
				earthEffect.enableEffect = true;
			}else if(Casting.Instance.castingElement == "Power"){
				powerEffect.enabled = true;
				powerEffect.ResetEffect();
				powerEffect.enableEffect = true;
			}else if(Casting.Instance.castingElement == "Holy"){
				holyEffect.enabled = true;
				holyEffect.ResetEffect();
				holyEffect.enableEffect = true;
			}else if(Casting.Instance.castingElement == "Dark"){
				darkEffect.enabled = true;
				darkEffect.ResetEffect();
				darkEffect.enableEffect = true;
			}
		}else if(type == "Disable"){
			if(Casting.Instance.castingElement == "Fire"){
				fireEffect.enabled = false;
				fireEffect.ResetEffect();
				fireEffect.enableEffect = false;
			}else if(Casting.Instance.castingElement == "Water"){
				waterEffect.enabled = false;
				waterEffect.ResetEffect();
				waterEffect.enableEffect = false;
			}else if(Casting.Instance.castingElement == "Wind"){
				windEffect.enabled = false;
				windEffect.ResetEffect();
				windEffect.enableEffect = false;
			}else if(Casting.Instance.castingElement == "Earth"){
				earthEffect.enabled = false;
				earthEffect.ResetEffect();
				earthEffect.enableEffect = false;
			}else if(Casting.Instance.castingElement == "Power"){
				powerEffect.enabled = false;
				powerEffect.ResetEffect();
				powerEffect.enableEffect = false;
			}else if(Casting.Instance.castingElement == "Holy"){
				holyEffect.enabled = false;
				holyEffect.ResetEffect();
				holyEffect.enableEffect = false;
			}else if(Casting.Instance.castingElement == "Dark"){
				darkEffect.enabled = false;
				darkEffect.ResetEffect();
				darkEffect.enableEffect = false;
			}
		}
	}

	public void HideTween(){
		symbol[indexHide].GetComponent<TweenColor>().enabled = false;
		symbol[indexHide].GetComponent<TweenRotation>().enabled = false;
		symbol[indexHide].GetComponent<TweenScale>().enabled = false;
	}

	/// <summary>
	/// Colors the counter sprite by element name; a name outside the seven known elements leaves
	/// its color unchanged.
	/// </summary>
	public void SetColorMagicCount(string _color){
		switch(_color){
		case "Fire":
			magicCircleCount.GetComponent<UI2DSprite>().color = elementColor[0];
			break;
		case "Water":
			magicCircleCount.GetComponent<UI2DSprite>().color = elementColor[1];
			break;
		case "Wind":
			magicCircleCount.GetComponent<UI2DSprite>().color = elementColor[2];
			break;
		case "Earth":
			magicCircleCount.GetComponent<UI2DSprite>().color = elementColor[3];
			break;
		case "Power":
			magicCircleCount.GetComponent<UI2DSprite>().color = elementColor[4];
			break;
		case "Holy":
			magicCircleCount.GetComponent<UI2DSprite>().color = elementColor[5];
			break;
		case "Dark":
			magicCircleCount.GetComponent<UI2DSprite>().color = elementColor[6];
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Returns the elementColor slot for an element name; any unknown name, such as "Lightning",
	/// returns 0, the Fire slot.
	/// </summary>
	int ConvertElementToIndex(string _element){
		switch (_element){
		case "Fire":
			return 0;
		case "Water":
			return 1;
		case "Wind":
			return 2;
		case "Earth":
			return 3;
		case "Power":
			return 4;
		case "Holy":
			return 5;
		case "Dark":
			return 6;
		default:
			return 0;
		}
	}
}
