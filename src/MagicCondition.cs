/* 	this script for magic condition 
 * 	condition contain
 * ---------
 * 	-magic id
 * 	-magic material require
 * 	-magic child 
 * ---------
 * -case 1 : no magic child and no condition (not special or random magic) change color that magic
 * -case 2 : have magic child detect that magic already learn or not for change color (contain random magic child)
 */

using UnityEngine;
using System.Collections.Generic;

public class MagicCondition : MonoBehaviour {
	public enum MagicType{
		Passive,
		Active
	}
	public enum ConditionType{
		CanLearn,
		CantLearn,
		AlreadyLearn
	}

	public int magicID;
	public MagicType magicType;
	public bool specialMagic;
	/// <summary>
	/// These link sprites are recolored along with this node each time SettingLearn runs.
	/// </summary>
	public List<UISprite> magicLink;
	/// <summary>
	/// Every child must reach AlreadyLearn before this node can become CanLearn. CheckMagic reads
	/// each child's stored condition, so the children need to be checked before their parent.
	/// </summary>
	public List<MagicCondition> childMagic;
	public ConditionLearn conditionLearn;
	/// <summary>
	/// This state is written only by SettingLearn. The select and text methods read it, and so does
	/// CheckMagic on any parent node.
	/// </summary>
	public ConditionType condition;

	public Color canLearn;
	public Color cantLearn;
	public Color alreadyLearn;

	private string reqMagicName;

	/// <summary>
	/// This works like SelectMagic, but it skips the disablePress check and the touch sound.
	/// </summary>
	public void AutoSelect(){
		MagicShop.Instance.SettingSelect(magicID, magicType.ToString(), specialMagic);
		SetPointerSelect();
		
		//-------- for setting button learn(if can learn)
		if(condition == ConditionType.CanLearn){
			if(magicType == MagicType.Passive){
				// ConvertIDToIndex turns magicID into a list index, and the element of that entry
				// decides which materials are required.
				MagicShop.Instance.SetMaterialRequireMat(conditionLearn, DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(magicID,"Passive")].element.ToString());
			}else{
				MagicShop.Instance.SetMaterialRequireMat(conditionLearn, DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(magicID,"Active")].element.ToString());
			}
			MagicShop.Instance.SetMaterialToText();
			MagicShop.Instance.learnButton.SetActive(true);
		}else{
			if(condition == ConditionType.CantLearn){
				reqMagicName = string.Empty;
				// This lists the names of all children, each on a new line in an NGUI color tag.
				// With children A and B, the result is "\nA" followed by ", \nB".
				for(int i=0;i<childMagic.Count; i++){
					if(childMagic[i].magicType == MagicType.Passive){
						if(i>0)	reqMagicName+=", ";
						reqMagicName+="\n"+"[FDD064FF]"+DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(childMagic[i].magicID, "Passive")].magicName+"[-]";
					}else if(childMagic[i].magicType == MagicType.Active){
						if(i>0)	reqMagicName+=", ";
						reqMagicName+="\n"+"[FDD064FF]"+DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(childMagic[i].magicID, "Active")].magicName+"[-]";
					}
				}
				MagicShop.Instance.SetDescriptionReq("Cant",reqMagicName);
			}else{
				MagicShop.Instance.SetDescriptionReq("Already", string.Empty);
			}
			// The learn button is hidden both for CantLearn and for AlreadyLearn.
			MagicShop.Instance.learnButton.SetActive(false);
		}
	}

	public void SelectMagic(){
		// While MagicShop sets disablePress, the press is ignored completely, with no sound and no
		// selection.
		if(MagicShop.Instance.disablePress)	return;		//check there have no loading before select magic

		//------- sound
		SoundManagerA.Instance.PlayingSound("Touch");

		MagicShop.Instance.SettingSelect(magicID, magicType.ToString(), specialMagic);
		SetPointerSelect();

		//-------- for setting button learn(if can learn)
		if(condition == ConditionType.CanLearn){
			if(magicType == MagicType.Passive){
				MagicShop.Instance.SetMaterialRequireMat(conditionLearn, DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(magicID,"Passive")].element.ToString());
			}else{
				MagicShop.Instance.SetMaterialRequireMat(conditionLearn, DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(magicID,"Active")].element.ToString());
			}
			MagicShop.Instance.SetMaterialToText();
			MagicShop.Instance.learnButton.SetActive(true);
		}else{
			if(condition == ConditionType.CantLearn){
				reqMagicName = string.Empty;
				for(int i=0;i<childMagic.Count; i++){
					if(childMagic[i].magicType == MagicType.Passive){
						if(i>0)	reqMagicName+=", ";
						reqMagicName+="\n"+"[FDD064FF]"+DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(childMagic[i].magicID, "Passive")].magicName+"[-]";
					}else if(childMagic[i].magicType == MagicType.Active){
						if(i>0)	reqMagicName+=", ";
						reqMagicName+="\n"+"[FDD064FF]"+DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(childMagic[i].magicID, "Active")].magicName+"[-]";
					}
				}
				MagicShop.Instance.SetDescriptionReq("Cant",reqMagicName);
			}else{
				MagicShop.Instance.SetDescriptionReq("Already", string.Empty);
			}
			MagicShop.Instance.learnButton.SetActive(false);
		}
	}


	//--- check for detect that this magic can learn or not ---
	public void CheckMagic(){
		// With no children, only the node's own isLearn matters, and the result is either Already
		// or Can.
		if(childMagic.Count==0){	//------ case no child magic -------
			if(magicType == MagicType.Passive){
				if(DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(magicID, magicType.ToString())].isLearn){
					SettingLearn("Already");
				}else{
					SettingLearn("Can");
				}
			}else if(magicType == MagicType.Active){
				if(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(magicID, magicType.ToString())].isLearn){
					SettingLearn("Already");
				}else{
					SettingLearn("Can");
				}
			}
		}else{	//----------- have magic child ----------------
			//--- detect that already learn or not ---
			if(magicType == MagicType.Passive){
				// The learned check comes before the child check, so a learned node stays Already
				// even if a child's state later changes.
				if(DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(magicID, magicType.ToString())].isLearn){
					SettingLearn("Already");
					return;
				}
			}else if(magicType == MagicType.Active){
				if(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(magicID, magicType.ToString())].isLearn){
					SettingLearn("Already");
					return;
				}
			}

			//------ check for child magic
			for(int i=0;i<childMagic.Count;i++){
				// A single child that is not AlreadyLearn is enough to make this node Cant.
				if(childMagic[i].condition == ConditionType.CantLearn || childMagic[i].condition == ConditionType.CanLearn){
					SettingLearn("Cant");
					return;
				}
			}
			// This is reached only when every child is AlreadyLearn.
			SettingLearn("Can");
		}
	}
	//------- setting color learn -------
	private void SettingLearn(string _type){
		// Can colors the node canLearn and its links cantLearn. Already colors the node canLearn
		// and its links alreadyLearn. Cant colors both cantLearn. Any other string leaves the
		// colors and condition unchanged.
		if(_type == "Can"){	//-------------- can learn ----------
			GetComponent<UISprite>().color = canLearn;
			for(int i=0;i<magicLink.Count;i++){
				magicLink[i].color = cantLearn;
			}
			condition = ConditionType.CanLearn;
		}else if(_type == "Already"){	//------- already learn -----------
			GetComponent<UISprite>().color = canLearn;
			for(int i=0;i<magicLink.Count;i++){
				magicLink[i].color = alreadyLearn;
			}
			condition = ConditionType.AlreadyLearn;
		}else if(_type == "Cant"){	//--------- cant learn ------------
			GetComponent<UISprite>().color = cantLearn;
			for(int i=0;i<magicLink.Count;i++){
				magicLink[i].color = cantLearn;
			}
			condition = ConditionType.CantLearn;
		}
	}

	//------- for re-seting description text -------
	public void SettingText(){
		// This refreshes only the description panel. It does not move the pointer or change the
		// learn button.
		if(condition == ConditionType.CanLearn){
			if(magicType == MagicType.Passive){
				MagicShop.Instance.SetMaterialRequireMat(conditionLearn, DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(magicID,"Passive")].element.ToString());
			}else{
				MagicShop.Instance.SetMaterialRequireMat(conditionLearn, DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(magicID,"Active")].element.ToString());
			}
			MagicShop.Instance.SetMaterialToText();
		}else if(condition == ConditionType.CantLearn){
			reqMagicName = string.Empty;
			for(int i=0;i<childMagic.Count; i++){
				if(childMagic[i].magicType == MagicType.Passive){
					if(i>0)	reqMagicName+=", ";
					reqMagicName+="\n"+"[FDD064FF]"+DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(childMagic[i].magicID, "Passive")].magicName+"[-]";
				}else if(childMagic[i].magicType == MagicType.Active){
					if(i>0)	reqMagicName+=", ";
					reqMagicName+="\n"+"[FDD064FF]"+DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(childMagic[i].magicID, "Active")].magicName+"[-]";
				}
			}
			MagicShop.Instance.SetDescriptionReq("Cant",reqMagicName);
		}else{
			MagicShop.Instance.SetDescriptionReq("Already", string.Empty);
		}
	}

	// -------- move cursor and icon to exact position ------------
	public void SetPointerSelect(){
		// The selection icon is moved under this node and sits at a local offset of (0,-3,0).
		MagicShop.Instance.selectMagicIcon.transform.parent = this.transform;
		MagicShop.Instance.selectMagicIcon.transform.localPosition = new Vector3(0,-3,0);

		//------ ring data ------
		MagicShop.Instance.selectParticle.GetComponent<ParticleSystem>().Stop();
		if(this.magicType == MagicType.Passive){
			MagicShop.Instance.selectParticle.GetComponent<SettingRingColor>().SetRingColor(MagicShop.Instance.selectMagicIcon.GetComponentInChildren<SettingRingColor>().passiveColor);
		}else{
			if(specialMagic){
				MagicShop.Instance.selectParticle.GetComponent<SettingRingColor>().SetRingColor(MagicShop.Instance.selectMagicIcon.GetComponentInChildren<SettingRingColor>().specialColor);
			}else{
				MagicShop.Instance.selectParticle.GetComponent<SettingRingColor>().SetRingColor(MagicShop.Instance.selectMagicIcon.GetComponentInChildren<SettingRingColor>().activeColor);
			}
		}
		MagicShop.Instance.selectParticle.GetComponent<ParticleSystem>().Play();
	}
}
