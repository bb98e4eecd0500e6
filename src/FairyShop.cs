/*
 * Runs the fairy summoning shop screen: it shows the Fairy Dust balance, draws each fairy's level
 * and equipped state, and lets the player spend dust on a random fairy or equip one. Gacha takes
 * the dust, has DataFairy pick a fairy, and starts SummonAnimation, which reveals it, shows a
 * result line from its pre-summon level, then raises that level up to a cap of 3. The disablePress
 * flag is set for the whole animation and makes every button handler return early. SettingFairy
 * and SetDescriptionFairy redraw the panel from DataFairy state after each change, and
 * DataFairy.selectID of 0 means no fairy is equipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FairyShop : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so only the most recently awoken shop is reachable through it.
	/// </summary>
	public static FairyShop Instance; 
	
	public TweenAlpha fairyAlpha;
	public GameObject 	windowDes;
	public UILabel 		descriptFairy;
	public UILabel 		currentDust;
	
	/// <summary>
	/// Tint for fairies still at level 0; enableCol is used for levels 1 to 3.
	/// </summary>
	public Color disableCol;
	public Color enableCol;
	
	/// <summary>
	/// One slot per fairy, indexed the same as DataFairy.fairyData, so it must hold at least as
	/// many entries as fairyData or the redraw loops go out of range.
	/// </summary>
	public List<FairySet> fairySet;
	
	public GameObject	summonButton;
	public GameObject 	descriptionG;
	
	public Transform effectPoint;
	public SpriteRenderer mainFairy;
	
	public GameObject blackMask;
	public UISprite starFairy;
	
	public GameObject starEffect;
	public GameObject showEffect;
	
	/// <summary>
	/// Indexed by DataFairy.indexF to pick the sprite shown for the summoned fairy.
	/// </summary>
	public List<Sprite> fairySprite;
	
	public UILabel descriptionText;
	
	[System.Serializable]
	public class CautionText{
		[Multiline]
		public string textTH;
		[Multiline]
		public string textEN;
	}
	
	[System.Serializable]
	public class FairySet{
		public UISprite windowEquip;
		public UISprite fairy;
		public UISprite level;
	}
	
	private CharacterBehavior	charBehavior;
	private NpcMessage 			npcMessage;
	
	/// <summary>
	/// Scratch strings filled by the switch in SetDescriptionFairy and used right after it; they
	/// keep their last values when no case matches.
	/// </summary>
	private string	effectText;
	private string	percentText;
	
	[HideInInspector]
	public bool	disablePress;
	
//===========================================
	void Awake(){
		Instance = this;
		
		// Requires an NpcMessage on this object and an object tagged Player with a
		// CharacterBehavior; either missing fails here or on first use.
		npcMessage = GetComponent<NpcMessage>();
		charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
	}
//===========================================
	public void UpdateGold(){
		// Shows the Fairy Dust material amount, not a gold value, looked up by name each time.
		currentDust.text = DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Fairy Dust")].ItemAmount.ToString();
	}
	
	public void OpenFairyShop(){
		// Hides the summon button once every fairy is at level 3; this method never shows it
		// again.
		if(CheckFairyMax()){
			summonButton.SetActive(false);
		}
		
		SettingFairy();
		SetDescriptionFairy();
		
        fairyAlpha.PlayForward();
		UpdateGold();
	}
	
	public void Gacha(){
		if(disablePress){ return; }
		// A summon costs 10 Fairy Dust; with fewer, the locked NPC message 0 is shown and nothing
		// is spent.
		if(DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Fairy Dust")].ItemAmount<10){
			ControlMessageBox.Instance.ClearMessage();
			npcMessage.SetMessageLock(0);
			ControlMessageBox.Instance.clearMessage = true;
			ControlMessageBox.Instance.StartMessage();
			return;
		}
		
		// Dust is taken and the fairy is rolled before the animation starts, so the result is
		// fixed even if the animation is interrupted.
		DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Fairy Dust")].ItemAmount -= 10;
		UpdateGold();
		SoundManagerA.Instance.PlayingSound("Buy");
		
		disablePress = true;
		// Sets DataFairy.indexF, which SummonAnimation reads at each later step.
		DataFairy.Instance.RandomFairy();
		
		StartCoroutine( SummonAnimation() );
	}
	
	/// <summary>
	/// Total run is about 2.6 seconds (1.7 + 0.2 + 0.5 + 0.2) before disablePress is cleared.
	/// </summary>
	IEnumerator	SummonAnimation(){
		EffectManager.Instance.PlayingEffect("SummonF2", effectPoint.transform.position);
		yield return new WaitForSeconds(1.7f);
		
		blackMask.SetActive(true);
		mainFairy.sprite = fairySprite[DataFairy.Instance.indexF];
		
		// Runs alongside this coroutine, so the fade-in overlaps the sound and effect below.
		StartCoroutine( FadeInCharacter(mainFairy) );
		
		yield return new WaitForSeconds(0.2f);
		SoundManagerA.Instance.PlayingSound("FairyGet");
		showEffect.SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		// The message uses the level before the increment below, so a new fairy at level 0 reads
		// as obtained and one at level 1 as levelled up.
		SettingText(DataFairy.Instance.indexF, DataFairy.Instance.fairyData[DataFairy.Instance.indexF].fairyLv);
		
		yield return new WaitForSeconds(0.2f);
		// Caps levels at 3; summoning a fairy already at 3 shows the max message and changes
		// nothing. Example: level 2 shows Level Max and becomes 3.
		if(DataFairy.Instance.fairyData[DataFairy.Instance.indexF].fairyLv<3){
			DataFairy.Instance.fairyData[DataFairy.Instance.indexF].fairyLv ++;
		}
		
		disablePress = false;
	}
	
	public void ConfirmFairy(){
		if(disablePress){ return; }
		SoundManagerA.Instance.PlayingSound("Touch");
		blackMask.SetActive(false);
		descriptionG.SetActive(false);
		showEffect.SetActive(false);
		// Makes the revealed fairy fully transparent so the next summon fades in from zero.
		mainFairy.color = new Color(1f, 1f, 1f, 0f);
		
		// Reloads the stat of the equipped fairy, since the summon may have raised its level.
		if(DataFairy.Instance.selectID != 0){
			DataFairy.Instance.LoadingStat(DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID));
		}
		SetDescriptionFairy();
		SettingFairy();
		
		// Rechecks after the summon, since it may have brought the last fairy to level 3.
		if(CheckFairyMax()){
			summonButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// True only when every fairy is at level 3; an empty fairy list also gives true.
	/// </summary>
	private bool	CheckFairyMax(){
		for(int i=0; i<DataFairy.Instance.fairyData.Count; i++){
			if(DataFairy.Instance.fairyData[i].fairyLv<3){
				return false;
			}
		}
		return true;
	}
	
	private void	SettingText(int indexF, int curLv){
		descriptionText.text = string.Empty;
		
		switch(indexF){
			case 0:	descriptionText.text = "Flamy "; 	break;
			case 1:	descriptionText.text = "Undine "; 	break;
			case 2:	descriptionText.text = "Gaia "; 	break;
			case 3:	descriptionText.text = "Gusty "; 	break;
			case 4:	descriptionText.text = "Ray "; 		break;
			case 5:	descriptionText.text = "Void "; 	break;
			case 6:	descriptionText.text = "Forcia "; 	break;
		}
		
		// Level 2 shares the max text with 3 because this gets the pre-increment level, so 2 means
		// the summon just reached 3.
		switch(curLv){
			case 0:	descriptionText.text += "Get !!";		starFairy.spriteName = "star_02";		break;
			case 1:	descriptionText.text += "Level Up !!";	starFairy.spriteName = "star_03";		break;
			case 2:
			case 3:	descriptionText.text += "Level Max !!";	starFairy.spriteName = "star_04";		break;
		}
		
		descriptionG.SetActive(true);
	}
	
	/// <summary>
	/// Raises alpha by 0.05 every 0.03 seconds, about 20 steps or roughly 0.6 seconds, clamping the
	/// last step so alpha ends at exactly 1.
	/// </summary>
	IEnumerator	FadeInCharacter(SpriteRenderer mainSprite){
		float	alphaF = 0f;
		while(alphaF< 1f){
			alphaF += 0.05f;
			if(alphaF> 1f){ alphaF = 1f; }
			mainSprite.color = new Color(1f, 1f, 1f, alphaF);
			yield return new WaitForSeconds(0.03f);
		}
	}
	
//=========================================== fairy shop
	public void	BackButton(){
		if(disablePress){ return; }
		SoundManagerA.Instance.PlayingSound("Cancel");
		// Refreshes the player's stats and HUD before closing so any equip or level change from
		// this visit takes effect.
		charBehavior.UpdateAttribute();
		charBehavior.UpdateHUD();
		DataFairy.Instance.CheckFairy();
		
		fairyAlpha.PlayReverse();
	}
	
	/// <summary>
	/// Resets every slot frame to gray, sets each star and tint from the fairy's level, then turns
	/// only the equipped slot green.
	/// </summary>
	private void	SettingFairy(){
		for(int i=0; i<DataFairy.Instance.fairyData.Count; i++){
			fairySet[i].windowEquip.spriteName = "btn_basic_gray";
			switch(DataFairy.Instance.fairyData[i].fairyLv){
				case 0: fairySet[i].level.spriteName = "star_01";	fairySet[i].fairy.color = disableCol; 	break;
				case 1: fairySet[i].level.spriteName = "star_02";	fairySet[i].fairy.color = enableCol; 	break;
				case 2: fairySet[i].level.spriteName = "star_03";	fairySet[i].fairy.color = enableCol; 	break;
				case 3: fairySet[i].level.spriteName = "star_04";	fairySet[i].fairy.color = enableCol; 	break;
			}
		}
		
		// An index outside 0 to 6, including whatever FindFairyIndex returns when nothing is
		// equipped, leaves all frames gray.
		switch(DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID)){
			case 0: fairySet[0].windowEquip.spriteName = "btn_basic_green";	break;
			case 1: fairySet[1].windowEquip.spriteName = "btn_basic_green";	break;
			case 2: fairySet[2].windowEquip.spriteName = "btn_basic_green";	break;
			case 3: fairySet[3].windowEquip.spriteName = "btn_basic_green";	break;
			case 4: fairySet[4].windowEquip.spriteName = "btn_basic_green";	break;
			case 5: fairySet[5].windowEquip.spriteName = "btn_basic_green";	break;
			case 6: fairySet[6].windowEquip.spriteName = "btn_basic_green";	break;
		}
	}
	
	private void	UnequipAll(){
		for(int i=0; i<fairySet.Count; i++){
			fairySet[i].windowEquip.spriteName = "btn_basic_gray";
		}
	}
	
	/// <summary>
	/// Toggles fairy 0: an unowned fairy (level 0) is ignored, the equipped one is unequipped by
	/// setting selectID to 0, and any other is equipped with its stats loaded. SelectFairy02 to
	/// SelectFairy07 repeat this for indexes 1 to 6.
	/// </summary>
	public void	SelectFairy01(){
		if(disablePress){ return; }
		if(DataFairy.Instance.fairyData[0].fairyLv==0){
			return;
		}
		
		if( DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID) == 0 ){
			fairySet[0].windowEquip.spriteName = "btn_basic_gray";
			SoundManagerA.Instance.PlayingSound("Cancel");
			// Unequipping only clears the ID; stats are not reloaded here, but BackButton
			// refreshes the character before closing.
			DataFairy.Instance.selectID = 0;
		}
		else{
			// Clears every green frame first so only one slot shows as equipped.
			UnequipAll();
			SoundManagerA.Instance.PlayingSound("Equip");
			fairySet[0].windowEquip.spriteName = "btn_basic_green";
			// selectID holds the fairy's ID rather than its list index, so it is converted here
			// and converted back with FindFairyIndex elsewhere.
			DataFairy.Instance.selectID = DataFairy.Instance.ConvertIndexToID(0);
			DataFairy.Instance.LoadingStat(0);
		}
		
		SetDescriptionFairy();
	}
	
	public void	SelectFairy02(){
		if(disablePress){ return; }
		if(DataFairy.Instance.fairyData[1].fairyLv==0){
			return;
		}
		
		if( DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID) == 1 ){
			fairySet[1].windowEquip.spriteName = "btn_basic_gray";
			SoundManagerA.Instance.PlayingSound("Cancel");
			DataFairy.Instance.selectID = 0;
		}
		else{
			UnequipAll();
			SoundManagerA.Instance.PlayingSound("Equip");
			fairySet[1].windowEquip.spriteName = "btn_basic_green";
			DataFairy.Instance.selectID = DataFairy.Instance.ConvertIndexToID(1);
			DataFairy.Instance.LoadingStat(1);
		}
		
		SetDescriptionFairy();
	}
	
	public void	SelectFairy03(){
		if(disablePress){ return; }
		if(DataFairy.Instance.fairyData[2].fairyLv==0){
			return;
		}
		
		if( DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID) == 2 ){
			fairySet[2].windowEquip.spriteName = "btn_basic_gray";
			SoundManagerA.Instance.PlayingSound("Cancel");
			DataFairy.Instance.selectID = 0;
		}
		else{
			UnequipAll();
			SoundManagerA.Instance.PlayingSound("Equip");
			fairySet[2].windowEquip.spriteName = "btn_basic_green";
			DataFairy.Instance.selectID = DataFairy.Instance.ConvertIndexToID(2);
			DataFairy.Instance.LoadingStat(2);
		}
		
		SetDescriptionFairy();
	}
	
	public void	SelectFairy04(){
		if(disablePress){ return; }
		if(DataFairy.Instance.fairyData[3].fairyLv==0){
			return;
		}
		
		if( DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID) == 3 ){
			fairySet[3].windowEquip.spriteName = "btn_basic_gray";
			SoundManagerA.Instance.PlayingSound("Cancel");
			DataFairy.Instance.selectID = 0;
		}
		else{
			UnequipAll();
			SoundManagerA.Instance.PlayingSound("Equip");
			fairySet[3].windowEquip.spriteName = "btn_basic_green";
			DataFairy.Instance.selectID = DataFairy.Instance.ConvertIndexToID(3);
			DataFairy.Instance.LoadingStat(3);
		}
		
		SetDescriptionFairy();
	}
	
	public void	SelectFairy05(){
		if(disablePress){ return; }
		if(DataFairy.Instance.fairyData[4].fairyLv==0){
			return;
		}
		
		if( DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID) == 4 ){
			fairySet[4].windowEquip.spriteName = "btn_basic_gray";
			SoundManagerA.Instance.PlayingSound("Cancel");
			DataFairy.Instance.selectID = 0;
		}
		else{
			UnequipAll();
			SoundManagerA.Instance.PlayingSound("Equip");
			fairySet[4].windowEquip.spriteName = "btn_basic_green";
			DataFairy.Instance.selectID = DataFairy.Instance.ConvertIndexToID(4);
			DataFairy.Instance.LoadingStat(4);
		}
		
		SetDescriptionFairy();
	}
	
	public void	SelectFairy06(){
		if(disablePress){ return; }
		if(DataFairy.Instance.fairyData[5].fairyLv==0){
			return;
		}
		
		if( DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID) == 5 ){
			fairySet[5].windowEquip.spriteName = "btn_basic_gray";
			SoundManagerA.Instance.PlayingSound("Cancel");
			DataFairy.Instance.selectID = 0;
		}
		else{
			UnequipAll();
			SoundManagerA.Instance.PlayingSound("Equip");
			fairySet[5].windowEquip.spriteName = "btn_basic_green";
			DataFairy.Instance.selectID = DataFairy.Instance.ConvertIndexToID(5);
			DataFairy.Instance.LoadingStat(5);
		}
		
		SetDescriptionFairy();
	}
	
	public void	SelectFairy07(){
		if(disablePress){ return; }
		if(DataFairy.Instance.fairyData[6].fairyLv==0){
			return;
		}
		
		if( DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID) == 6 ){
			fairySet[6].windowEquip.spriteName = "btn_basic_gray";
			SoundManagerA.Instance.PlayingSound("Cancel");
			DataFairy.Instance.selectID = 0;
		}
		else{
			UnequipAll();
			SoundManagerA.Instance.PlayingSound("Equip");
			fairySet[6].windowEquip.spriteName = "btn_basic_green";
			DataFairy.Instance.selectID = DataFairy.Instance.ConvertIndexToID(6);
			DataFairy.Instance.LoadingStat(6);
		}
		
		SetDescriptionFairy();
	}
	
	/// <summary>
	/// Builds the equipped fairy's name, level and effect text for the selected language, or hides
	/// the window when nothing is equipped. Both language branches format the same values.
	/// </summary>
	public void	SetDescriptionFairy(){
		if(VariableStatic.languageSet==0){
			if(DataFairy.Instance.selectID==0){
				descriptFairy.text = string.Empty;
				windowDes.SetActive(false);
			}
			else{
				windowDes.SetActive(true);
				switch(DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID)){
					// Even indexes show percent as a multiplier above 1 (1.15 gives 15), odd
					// indexes show it as a fraction (0.1 gives 10). percent is read from DataFairy
					// as last loaded by LoadingStat.
					case 0:{	effectText = "เพิ่มพลังโจมตีเวทย์มนต์ + ";		percentText = ((DataFairy.Instance.percent-1f)*100).ToString();	}	break;
					case 1:{	effectText = "ลดการใช้ MP ในการร่ายเวทย์ + ";	percentText = ((DataFairy.Instance.percent)*100).ToString();	}	break;
					case 2:{	effectText = "เพิ่มพลังป้องกัน + ";				percentText = ((DataFairy.Instance.percent-1f)*100).ToString();	}	break;
					case 3:{	effectText = "ลดเวลาการร่ายเวทย์ + ";			percentText = ((DataFairy.Instance.percent)*100).ToString();	}	break;
					case 4:{	effectText = "เพิ่มพลังชีวิตและพลังเวทย์มนต์ + ";	percentText = ((DataFairy.Instance.percent-1f)*100).ToString();	}	break;
					case 5:{	effectText = "ลดคูลดาวน์ในการใช้เวทย์ + ";		percentText = ((DataFairy.Instance.percent)*100).ToString();	}	break;
					case 6:{	effectText = "เพิ่มพลังโจมตี + ";				percentText = ((DataFairy.Instance.percent-1f)*100).ToString();	}	break;
				}
				descriptFairy.text = "ชื่อ : " + DataFairy.Instance.fairyData[DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID)].fairyName + "\n" +
					"ระดับ : " + DataFairy.Instance.fairyData[DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID)].fairyLv + "\n" +
					"\n" +
					"เอฟเฟค :" + effectText + percentText + "%";
			}
		}
		else{
			// The same logic as the branch above, with the English labels used for every
			// languageSet other than 0.
			if(DataFairy.Instance.selectID==0){
				descriptFairy.text = string.Empty;
				windowDes.SetActive(false);
			}
			else{
				windowDes.SetActive(true);
				switch(DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID)){
					case 0:{	effectText = "Increase magic + ";				percentText = ((DataFairy.Instance.percent-1f)*100).ToString();	}	break;
					case 1:{	effectText = "Reduce mp cost + ";				percentText = ((DataFairy.Instance.percent)*100).ToString();	}	break;
					case 2:{	effectText = "Increase defense + ";				percentText = ((DataFairy.Instance.percent-1f)*100).ToString();	}	break;
					case 3:{	effectText = "Reduce casting time + ";			percentText = ((DataFairy.Instance.percent)*100).ToString();	}	break;
					case 4:{	effectText = "Increase hp max & mp max+ ";		percentText = ((DataFairy.Instance.percent-1f)*100).ToString();	}	break;
					case 5:{	effectText = "Decrease cooldown + ";			percentText = ((DataFairy.Instance.percent)*100).ToString();	}	break;
					case 6:{	effectText = "Increase attack + ";				percentText = ((DataFairy.Instance.percent-1f)*100).ToString();	}	break;
				}
				descriptFairy.text = "Name : " + DataFairy.Instance.fairyData[DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID)].fairyName + "\n" +
					"Lv." + DataFairy.Instance.fairyData[DataFairy.Instance.FindFairyIndex(DataFairy.Instance.selectID)].fairyLv + "\n" +
					"\n" +
					"Effect :" + effectText + percentText + "%";
			}
		}
	}
}
