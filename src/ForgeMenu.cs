/*
 * Runs the forge screen, where the player spends materials to add bonuses to the equipped weapon
 * or armor and spends gold to reroll which three bonuses are offered. sceneState picks the path:
 * SelectForgeWeapon or SelectForgeArmor sets it and restores that type's saved three options, and
 * the Select handlers load the material cost of the highlighted option into requireMat/amountMat
 * and the canForge flags. Enhance checks the tier limit and those flags, deducts materials and
 * starts MoveToEquip, which plays the effect, applies the bonus to charBehavior.equipStat through
 * AddStatusToEquip and raises the enhance count. currentRank is derived from that count and picks
 * which entry of each option's enhanceAmount is shown and applied, while CheckLimit keeps capped
 * stats out of rerolls. Gold and material counts are read and written directly on the shared
 * DataMaterial.Instance.material list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All mutable forge state lives in this one component and is shared between the weapon and armor
/// paths: currentOption1..3, currentRank, the material fields and selectIndexOption always hold
/// values for whichever forge type was opened last, so switching type has to reload them.
/// </summary>
public class ForgeMenu : MonoBehaviour {
	
	// label
	public UILabel currentGold;
	[Header("Game Object")]
	[Space(10.0f)]
	public SceneState sceneState;
	/// <summary>
	/// OpenShop plays this fade forward; BackButton plays it in reverse when leaving from the
	/// choice screen.
	/// </summary>
	public TweenAlpha forgeAlpha;
	/// <summary>
	/// The weapon/armor choice panel. It and forgeMenu are swapped as a pair, one active while the
	/// other is inactive, by the Select forge methods and BackButton.
	/// </summary>
	public GameObject selectForge;
	/// <summary>
	/// Panel with the three option slots, the material labels and the forge buttons; active only
	/// while sceneState is ForgeWeapon or ForgeArmor.
	/// </summary>
	public GameObject forgeMenu;
	/// <summary>
	/// Highlight objects for slots 0, 1 and 2 of enhanceIcon. Each Select handler turns its own one
	/// on and the other two off, and Enhance and ResetSelect hide all three.
	/// </summary>
	public GameObject selectTop;
	public GameObject selectCenter;
	public GameObject selectBot;
	/// <summary>
	/// One label per material slot; SetMaterialToText writes the name with owned and needed counts,
	/// colors it, or clears it when that slot's name is empty.
	/// </summary>
	public UILabel materialReqLabel1;
	public UILabel materialReqLabel2;
	public UILabel materialReqLabel3;
	/// <summary>
	/// Lists every bonus the active equipment already carries; UpdateTextEffectEquip rebuilds it
	/// from scratch after each change and on panel open.
	/// </summary>
	public UILabel effectEquipLabel;
	/// <summary>
	/// Shows the enhance count against the cap for the player's rank, for example "7 / 10"; written
	/// by UpdateMaxEnhance.
	/// </summary>
	public UILabel maxEnhanceLabel;
	
	/// <summary>
	/// Icons beside the three material labels; set from DataMaterial by name, or to null when the
	/// matching slot needs no material.
	/// </summary>
	public UI2DSprite matIcon1;
	public UI2DSprite matIcon2;
	public UI2DSprite matIcon3;
	
	/// <summary>
	/// Particle object that sits on the highlighted slot and flies to iconEquipTrans during
	/// MoveToEquip. It needs a ParticleSystem component, since its emission rate is switched
	/// between 40 and 0 to show or hide it.
	/// </summary>
	public GameObject effectForge;
	/// <summary>
	/// Destination of the flying effect and the point where forgeEffectOBJ is spawned when the
	/// effect arrives.
	/// </summary>
	public Transform iconEquipTrans;
	/// <summary>
	/// Icons on the choice panel, refreshed by UpdateSelectIcon from the avatar's current weapon
	/// and armor codes.
	/// </summary>
	public UISprite iconWeapon;
	public UISprite iconArmor;
	/// <summary>
	/// Icon of the equipment being forged; UpdateIconEquip picks the weapon or armor code by
	/// sceneState.
	/// </summary>
	public UISprite iconMain;
	
	[Space(10.0f)]
	[Header("Option Enhance")]
	public List<UI2DSprite> enhanceIcon;
	/// <summary>
	/// Weapon option table. The index of an option in this list is what currentOption1..3,
	/// limitIndexUpgrade and selectIndexOption store. Index 0 is the only flat bonus and is shown
	/// without a percent sign; all later indices are shown as percents.
	/// </summary>
	public List<EnhanceOption> enhanceOptionW;
	/// <summary>
	/// Armor option table, with the same index rules; here indices 0 to 2 are flat bonuses shown
	/// without a percent sign and everything from 3 upward is shown with one.
	/// </summary>
	public List<EnhanceOption> enhanceOptionA;
	
	/// <summary>
	/// Spawned once at each of the three slots on every reroll, paid or free, at the slot's world
	/// position with no rotation.
	/// </summary>
	public GameObject enhanceEffectOBJ;
	/// <summary>
	/// Spawned at iconEquipTrans when the flying effect reaches the equipment icon, just before the
	/// 0.55 second wait that precedes the stat change.
	/// </summary>
	public GameObject forgeEffectOBJ;
	
	
	
	[Space(10.0f)]
	[Header("Material Save")]
	public string requireMat1;
	public string requireMat2;
	public string requireMat3;
	/// <summary>
	/// Count needed of the matching requireMat; Enhance subtracts exactly this from the owned
	/// amount.
	/// </summary>
	public int amountMat1;
	public int amountMat2;
	public int amountMat3;
	/// <summary>
	/// Label color when the owned count is below the need.
	/// </summary>
	public Color incomColor;
	/// <summary>
	/// Label color when the owned count covers the need.
	/// </summary>
	public Color comColor;
	
	/// <summary>
	/// Saved weapon option indices. SetDefaultEnhanceEffect restores them into currentOption1..3
	/// when the weapon panel opens, and BackButton stores the shown options back here, so the
	/// weapon keeps its offered three across visits. They must be valid indices into
	/// enhanceOptionW.
	/// </summary>
	public int defOptionW1;
	public int defOptionW2;
	public int defOptionW3;
	/// <summary>
	/// Saved armor option indices, used the same way with enhanceOptionA and the armor panel.
	/// </summary>
	public int defOptionA1;
	public int defOptionA2;
	public int defOptionA3;
	
	/// <summary>
	/// Enhance count of the weapon, raised by one per completed forge in MoveToEquip. It drives the
	/// reset price, currentRank, the material band and the cap check.
	/// </summary>
	public int currentWeaponEn;
	/// <summary>
	/// Enhance count of the armor, used the same way as currentWeaponEn on the armor path.
	/// </summary>
	public int currentArmorEn;

	/// <summary>
	/// Tier 0 to 4 set by UpdateRankPlayer from the active count. It indexes each option's
	/// enhanceAmount, so every option needs at least five entries for tier 4 to be reachable.
	/// </summary>
	int currentRank = 0;
	
	// current enhance option
	int currentOption1 = 0;
	/// <summary>
	/// With currentOption1 and currentOption3 these hold the option indices shown in slots 0, 1 and
	/// 2 of the active list. A reroll never picks any of them again, and since weapon and armor
	/// share them, SetDefaultEnhanceEffect must reload them whenever the panel type changes.
	/// </summary>
	int currentOption2 = 0;
	int currentOption3 = 0;
	
	/// <summary>
	/// Gold charged by RandomEnhance; set by UpdatePriceResetOption, and 0 until that has run once.
	/// </summary>
	int resetPrice = 0;
	
	//check mat enough
	bool canForge1 = false;
	/// <summary>
	/// Each flag, like canForge1, is true when its slot is empty or the material is owned in the
	/// needed amount; Enhance forges only when all three are true.
	/// </summary>
	bool canForge2 = false;
	bool canForge3 = false;
	
	/// <summary>
	/// Index of the option MoveToEquip will apply; set by the Select handlers and reset to 0 by
	/// ResetReqMat.
	/// </summary>
	int selectIndexOption = 0;
	
	/// <summary>
	/// Assigned in Start from this same GameObject. Its SetMessageLock is called with 0 when gold
	/// is short, 1 after a finished forge, 2 when materials are short and 3 at the tier limit, each
	/// time followed by ControlMessageBox.StartMessage.
	/// </summary>
	public NpcMessage npcMessage;
	/// <summary>
	/// Found in Start on the Player-tagged object; its equipStat receives every forged bonus, and
	/// UpdateAttribute runs after each change.
	/// </summary>
	public CharacterBehavior charBehavior;
	/// <summary>
	/// Also taken from the Player-tagged object; supplies the equipment icon codes and playerRank
	/// for the cap label and the tier check.
	/// </summary>
	public PlayerAvatar pAvatar;
	
	[HideInInspector]
	public bool disablePress = false;
	
	public bool startEffect = false;
	public bool enableEffect = false;
	
	/// <summary>
	/// Option indices rebuilt by CheckLimit before each reroll and searched by
	/// CheckLimitIndexUpgrade; shared by both forge types.
	/// </summary>
	public List<int> limitIndexUpgrade;
	
	/// <summary>
	/// Working values of the three draws in the reroll methods; copied into currentOption1..3 only
	/// after all three are found.
	/// </summary>
	int random1;
	int random2;
	int random3;
	
	
	/// <summary>
	/// Runs once before the first frame. It needs a GameObject tagged Player carrying both
	/// CharacterBehavior and PlayerAvatar; FindGameObjectWithTag returns null when none exists, and
	/// GetComponent on that would throw.
	/// </summary>
	void Start(){
		npcMessage = GetComponent<NpcMessage>();
		
		charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
		pAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
	}
	
	/// <summary>
	/// Leaves iconMain unchanged while sceneState is SelectForge.
	/// </summary>
	public void UpdateIconEquip(){
		if(sceneState == SceneState.ForgeWeapon){
			iconMain.spriteName = pAvatar.GetCodeWeapon();
		}
		
		else if(sceneState == SceneState.ForgeArmor){
			iconMain.spriteName = pAvatar.GetCodeArmor();
		}
		
	}
	
	/// <summary>
	/// Price starts at 20 gold and grows by 10 per enhance on the active equipment: at +3 it is 20
	/// + 3*10 = 50. The label is looked up by its full hierarchy path on every call, so the object
	/// and each parent on that path must keep these names.
	/// </summary>
	public void UpdatePriceResetOption(){
		if(sceneState == SceneState.ForgeWeapon){
			if(currentWeaponEn > 0){
				resetPrice = 20 + (currentWeaponEn*10);
				GameObject.Find("UI Root/Forge/Forge Menu/Reset Option/Label").GetComponent<UILabel>().text = resetPrice.ToString();
			}else{
				// A count of 0 or below lands here; for 0 this equals what the formula above
				// gives.
				resetPrice = 20;
				GameObject.Find("UI Root/Forge/Forge Menu/Reset Option/Label").GetComponent<UILabel>().text = resetPrice.ToString();
			}
		}
		
		if(sceneState == SceneState.ForgeArmor){
			if(currentArmorEn > 0){
				resetPrice = 20 + (currentArmorEn*10);
				GameObject.Find("UI Root/Forge/Forge Menu/Reset Option/Label").GetComponent<UILabel>().text = resetPrice.ToString();
				
			}else{
				resetPrice = 20;
				GameObject.Find("UI Root/Forge/Forge Menu/Reset Option/Label").GetComponent<UILabel>().text = resetPrice.ToString();
			}
		}
	}
	
	/// <summary>
	/// Reads the entry named "Gold" through ConvertNameToIndex, so the material list must contain
	/// one with that name.
	/// </summary>
	public void UpdateGold(){
		currentGold.text = DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount.ToString();
	}
	
	/// <summary>
	/// Reroll without charging gold and without the disablePress check; otherwise it runs the same
	/// steps as the paid path of RandomEnhance. Does nothing while sceneState is SelectForge.
	/// </summary>
	public void RandomEnhanceFree(){
		if(sceneState == SceneState.ForgeWeapon){
			RandomEnhanceOptionW();
			ResetSelect();
			
		}else if(sceneState == SceneState.ForgeArmor){
			RandomEnhanceOptionA();
			ResetSelect();
		}
		
	}
	
	/// <summary>
	/// Paid reroll: checks gold against resetPrice, which must already hold the price for the
	/// active equipment, charges it, rerolls and reselects the top slot. Ignored while disablePress
	/// is set and when sceneState is SelectForge.
	/// </summary>
	public void RandomEnhance(){
		if(disablePress == true){
			return;
		}
		
		if(sceneState == SceneState.ForgeWeapon){
			// Too little gold: only message 0 is shown, and gold and options stay unchanged. Gold
			// exactly equal to the price passes this test.
			if(DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount < resetPrice){
				
				ControlMessageBox.Instance.ClearMessage();
				npcMessage.SetMessageLock(0);
				ControlMessageBox.Instance.clearMessage = true;
				
				ControlMessageBox.Instance.StartMessage();
			}else{
				SoundManagerA.Instance.PlayingSound("Buy");
				// Deducts before rerolling and refreshes the gold label at once; the check above
				// keeps the amount from dropping below zero here.
				DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount -= resetPrice;
				UpdateGold();
				RandomEnhanceOptionW();
				ResetSelect();
			}
		}else if(sceneState == SceneState.ForgeArmor){
			if(DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount < resetPrice){
				
				ControlMessageBox.Instance.ClearMessage();
				npcMessage.SetMessageLock(0);
				ControlMessageBox.Instance.clearMessage = true;
				
				ControlMessageBox.Instance.StartMessage();
			}else{
				SoundManagerA.Instance.PlayingSound("Buy");
				DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex("Gold")].ItemAmount -= resetPrice;
				UpdateGold();
				RandomEnhanceOptionA();
				ResetSelect();
			}
		}
		
	}
	
	/// <summary>
	/// Fills the three slots from the saved defaults for weapons (_type 0) or armor (_type 1),
	/// using the current tier's amounts, and makes them the current options. currentRank must be
	/// updated first, as both callers do. Unlike a reroll it spawns no effects and plays no sound;
	/// any other _type only clears the selection through ResetSelect.
	/// </summary>
	public void SetDefaultEnhanceEffect(int _type){
		if(_type == 0){
			// languageSet 0 selects descriptionTH and any other value selects description; the two
			// branches are otherwise identical.
			if(VariableStatic.languageSet == 0)
			{
				enhanceIcon[0].sprite2D = enhanceOptionW[defOptionW1].enhanceIcon;
				// Only weapon index 0 is a flat amount; other indices get a percent sign, so an
				// amount of 5 at this tier shows as " + 5%".
				if(defOptionW1 == 0){
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW1].descriptionTH + " + " + enhanceOptionW[defOptionW1].enhanceAmount[currentRank];
				}else{
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW1].descriptionTH + " + " + enhanceOptionW[defOptionW1].enhanceAmount[currentRank] + "%";
				}
				
				
				enhanceIcon[1].sprite2D = enhanceOptionW[defOptionW2].enhanceIcon;
				if(defOptionW2 == 0){
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW2].descriptionTH + " + " + enhanceOptionW[defOptionW2].enhanceAmount[currentRank];
				}else{
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW2].descriptionTH + " + " + enhanceOptionW[defOptionW2].enhanceAmount[currentRank] + "%";
				}
				
				enhanceIcon[2].sprite2D = enhanceOptionW[defOptionW3].enhanceIcon;
				if(defOptionW3 == 0){
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW3].descriptionTH + " + " + enhanceOptionW[defOptionW3].enhanceAmount[currentRank];
				}
				else{
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW3].descriptionTH + " + " + enhanceOptionW[defOptionW3].enhanceAmount[currentRank]+ "%";
				}
			}else{
				enhanceIcon[0].sprite2D = enhanceOptionW[defOptionW1].enhanceIcon;
				if(defOptionW1 == 0){
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW1].description + " + " + enhanceOptionW[defOptionW1].enhanceAmount[currentRank];
				}else{
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW1].description + " + " + enhanceOptionW[defOptionW1].enhanceAmount[currentRank] + "%";
				}
				
				
				enhanceIcon[1].sprite2D = enhanceOptionW[defOptionW2].enhanceIcon;
				if(defOptionW2 == 0){
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW2].description + " + " + enhanceOptionW[defOptionW2].enhanceAmount[currentRank];
				}else{
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW2].description + " + " + enhanceOptionW[defOptionW2].enhanceAmount[currentRank] + "%";
				}
				
				enhanceIcon[2].sprite2D = enhanceOptionW[defOptionW3].enhanceIcon;
				if(defOptionW3 == 0){
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW3].description + " + " + enhanceOptionW[defOptionW3].enhanceAmount[currentRank];
				}
				else{
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionW[defOptionW3].description + " + " + enhanceOptionW[defOptionW3].enhanceAmount[currentRank]+ "%";
				}
			}
			
			
			// The restored defaults become the current options, so the next reroll excludes them
			// and the Select handlers read their costs.
			currentOption1 = defOptionW1;
			currentOption2 = defOptionW2;
			currentOption3 = defOptionW3;
			
		}else if(_type == 1){
			if(VariableStatic.languageSet == 0){
				enhanceIcon[0].sprite2D = enhanceOptionA[defOptionA1].enhanceIcon;
				// Armor indices 0, 1 and 2 are flat amounts and shown without a percent sign.
				if(defOptionA1 == 0 || defOptionA1 == 1 || defOptionA1 == 2){
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA1].descriptionTH + " + " + enhanceOptionA[defOptionA1].enhanceAmount[currentRank];
				}else{
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA1].descriptionTH + " + " + enhanceOptionA[defOptionA1].enhanceAmount[currentRank] + "%";
				}
				
				
				enhanceIcon[1].sprite2D = enhanceOptionA[defOptionA2].enhanceIcon;
				if(defOptionA2 == 0 || defOptionA2 == 1 || defOptionA2 == 2){
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA2].descriptionTH + " + " + enhanceOptionA[defOptionA2].enhanceAmount[currentRank];
				}else{
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA2].descriptionTH + " + " + enhanceOptionA[defOptionA2].enhanceAmount[currentRank] + "%";
				}
				
				enhanceIcon[2].sprite2D = enhanceOptionA[defOptionA3].enhanceIcon;
				if(defOptionA3 == 0 || defOptionA3 == 1 || defOptionA3 == 2){
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA3].descriptionTH + " + " + enhanceOptionA[defOptionA3].enhanceAmount[currentRank];
				}
				else{
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA3].descriptionTH + " + " + enhanceOptionA[defOptionA3].enhanceAmount[currentRank]+ "%";
				}
			}else{
				enhanceIcon[0].sprite2D = enhanceOptionA[defOptionA1].enhanceIcon;
				if(defOptionA1 == 0 || defOptionA1 == 1 || defOptionA1 == 2){
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA1].description + " + " + enhanceOptionA[defOptionA1].enhanceAmount[currentRank];
				}else{
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA1].description + " + " + enhanceOptionA[defOptionA1].enhanceAmount[currentRank] + "%";
				}
				
				
				enhanceIcon[1].sprite2D = enhanceOptionA[defOptionA2].enhanceIcon;
				if(defOptionA2 == 0 || defOptionA2 == 1 || defOptionA2 == 2){
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA2].description + " + " + enhanceOptionA[defOptionA2].enhanceAmount[currentRank];
				}else{
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA2].description + " + " + enhanceOptionA[defOptionA2].enhanceAmount[currentRank] + "%";
				}
				
				enhanceIcon[2].sprite2D = enhanceOptionA[defOptionA3].enhanceIcon;
				if(defOptionA3 == 0 || defOptionA3 == 1 || defOptionA3 == 2){
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA3].description + " + " + enhanceOptionA[defOptionA3].enhanceAmount[currentRank];
				}
				else{
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionA[defOptionA3].description + " + " + enhanceOptionA[defOptionA3].enhanceAmount[currentRank]+ "%";
				}
			}
			
			// Same hand-over for armor: the next reroll excludes these three and the Select
			// handlers read them.
			currentOption1 = defOptionA1;
			currentOption2 = defOptionA2;
			currentOption3 = defOptionA3;
		}
		// Clears any old highlight and material request, then selects the top slot, so a cost for
		// a shown option is always on screen.
		ResetSelect();
	}
	
	
	/// <summary>
	/// This rebuilds the list of option indices whose stat has reached its cap (1.0, or 100 for the
	/// ailment resists, which are whole percents), so rerolls cannot offer them. The indices must
	/// match the order of enhanceOptionW and enhanceOptionA. The same positions are used in
	/// UpdateTextEffectEquip.
	/// </summary>
	void CheckLimit(bool _isWeapon){
		// Starting from an empty list keeps only caps that hold right now; entries from the other
		// equipment type never carry over, since both share this list.
		limitIndexUpgrade.Clear();
		
		if(_isWeapon){
			// Weapon cast bonuses sit at positions 8 to 14. The bonuses at 0 to 7 have no cap test
			// here, so they can always be offered.
			if(charBehavior.equipStat.elementEnchance.fireCastDec >= 1f)
			{
				limitIndexUpgrade.Add(8);
			}
			
			if(charBehavior.equipStat.elementEnchance.waterCastDec >= 1f)
			{
				limitIndexUpgrade.Add(9);
			}
			
			if(charBehavior.equipStat.elementEnchance.windCastDec >= 1f)
			{
				limitIndexUpgrade.Add(10);
			}
			
			if(charBehavior.equipStat.elementEnchance.earthCastDec >= 1f)
			{
				limitIndexUpgrade.Add(11);
			}
			
			if(charBehavior.equipStat.elementEnchance.powerCastDec >= 1f)
			{
				limitIndexUpgrade.Add(12);
			}
			
			if(charBehavior.equipStat.elementEnchance.holyCastDec >= 1f)
			{
				limitIndexUpgrade.Add(13);
			}
			
			if(charBehavior.equipStat.elementEnchance.darkCastDec >= 1f)
			{
				limitIndexUpgrade.Add(14);
			}
		}
		else{
			
			// Armor cooldown bonuses sit at 3 to 9 and MP-cost bonuses at 10 to 16; the flat
			// bonuses at 0 to 2 have no cap test, so they can always be offered.
			if(charBehavior.equipStat.elementEnchance.fireCooldown >= 1f)
			{
				limitIndexUpgrade.Add(3);
			}
			
			if(charBehavior.equipStat.elementEnchance.waterCooldown >= 1f)
			{
				limitIndexUpgrade.Add(4);
			}
			
			if(charBehavior.equipStat.elementEnchance.windCooldown >= 1f)
			{
				limitIndexUpgrade.Add(5);
			}
			
			if(charBehavior.equipStat.elementEnchance.earthCooldown >= 1f)
			{
				limitIndexUpgrade.Add(6);
			}
			
			if(charBehavior.equipStat.elementEnchance.powerCooldown >= 1f)
			{
				limitIndexUpgrade.Add(7);
			}
			
			if(charBehavior.equipStat.elementEnchance.holyCooldown >= 1f)
			{
				limitIndexUpgrade.Add(8);
			}
			
			if(charBehavior.equipStat.elementEnchance.darkCooldown >= 1f)
			{
				limitIndexUpgrade.Add(9);
			}
			
			
			if(charBehavior.equipStat.elementEnchance.fireMpDec >= 1f)
			{
				limitIndexUpgrade.Add(10);
			}
			
			if(charBehavior.equipStat.elementEnchance.waterMpDec >= 1f)
			{
				limitIndexUpgrade.Add(11);
			}
			
			if(charBehavior.equipStat.elementEnchance.windMpDec >= 1f)
			{
				limitIndexUpgrade.Add(12);
			}
			
			if(charBehavior.equipStat.elementEnchance.earthMpDec >= 1f)
			{
				limitIndexUpgrade.Add(13);
			}
			
			if(charBehavior.equipStat.elementEnchance.powerMpDec >= 1f)
			{
				limitIndexUpgrade.Add(14);
			}
			
			if(charBehavior.equipStat.elementEnchance.holyMpDec >= 1f)
			{
				limitIndexUpgrade.Add(15);
			}
			
			if(charBehavior.equipStat.elementEnchance.darkMpDec >= 1f)
			{
				limitIndexUpgrade.Add(16);
			}
			
			//----- status ailment resist
			if(charBehavior.equipStat.elementEnchance.burnResist >= 100f)
			{
				limitIndexUpgrade.Add(17);
			}
			
			if(charBehavior.equipStat.elementEnchance.freezeResist >= 100f)
			{
				limitIndexUpgrade.Add(18);
			}
			
			if(charBehavior.equipStat.elementEnchance.stunResist >= 100f)
			{
				limitIndexUpgrade.Add(19);
			}
			
		}
		
	}
	
	/// <summary>
	/// Linear search; returns true when the index is in the capped list and false for an empty
	/// list. CheckLimit adds at most 7 entries for weapons and 17 for armor.
	/// </summary>
	public bool CheckLimitIndexUpgrade(int _index){
		for(int i=0; i < limitIndexUpgrade.Count; i++){
			if(limitIndexUpgrade[i] == _index){
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Picks three distinct weapon option indices by rejection sampling: each draw repeats until it
	/// avoids the three options on screen, the earlier draws and every capped index. The list
	/// therefore needs at least three indices outside that excluded set, or a loop never ends.
	/// Random.Range with int arguments excludes the upper bound, so draws lie in 0..Count-1.
	/// </summary>
	public void RandomEnhanceOptionW(){
		
		CheckLimit(true);
		
		// Example with 15 options, current options 0, 4 and 9 and index 8 capped: a draw of 4 or 8
		// is drawn again, while 3 is accepted.
		random1 = UnityEngine.Random.Range(0, enhanceOptionW.Count);
		while(random1 == currentOption1 || random1 == currentOption2 || random1 == currentOption3 || CheckLimitIndexUpgrade(random1)){
			
			random1 = UnityEngine.Random.Range(0, enhanceOptionW.Count);
		}
		
		random2 = UnityEngine.Random.Range(0, enhanceOptionW.Count);
		while(random2 == currentOption1 || random2 == currentOption2 || random2 == currentOption3 || random2 == random1 || CheckLimitIndexUpgrade(random2)){
			random2 = UnityEngine.Random.Range(0, enhanceOptionW.Count);
		}
		
		random3 = UnityEngine.Random.Range(0, enhanceOptionW.Count);
		while(random3 == currentOption1 || random3 == currentOption2 || random3 == currentOption3 || random3 == random1 || random3 == random2 || CheckLimitIndexUpgrade(random3)){
			random3 = UnityEngine.Random.Range(0, enhanceOptionW.Count);
		}	
		
		// The current options are overwritten only after all three draws, so every draw was tested
		// against what was on screen before the reroll.
		currentOption1 = random1;
		currentOption2 = random2;
		currentOption3 = random3;
		
		// Slots are filled in order 0, 1, 2, each with its sprite, its label and one
		// enhanceEffectOBJ at the slot's position.
		if(VariableStatic.languageSet == 0){
			enhanceIcon[0].sprite2D = enhanceOptionW[random1].enhanceIcon;
			if(random1 == 0){
				enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionW[random1].descriptionTH + " + " + enhanceOptionW[random1].enhanceAmount[currentRank];
			}else{
				enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionW[random1].descriptionTH + " + " + enhanceOptionW[random1].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[0].transform.position, Quaternion.identity);
			
			enhanceIcon[1].sprite2D = enhanceOptionW[random2].enhanceIcon;
			if(random2 == 0){
				enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionW[random2].descriptionTH + " + " + enhanceOptionW[random2].enhanceAmount[currentRank];
			}else{
				enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionW[random2].descriptionTH + " + " + enhanceOptionW[random2].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[1].transform.position, Quaternion.identity);
			
			enhanceIcon[2].sprite2D = enhanceOptionW[random3].enhanceIcon;
			if(random3 == 0){
				enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionW[random3].descriptionTH + " + " + enhanceOptionW[random3].enhanceAmount[currentRank];
			}
			else{
				enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionW[random3].descriptionTH + " + " + enhanceOptionW[random3].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[2].transform.position, Quaternion.identity);
		}else{
			enhanceIcon[0].sprite2D = enhanceOptionW[random1].enhanceIcon;
			if(random1 == 0){
				enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionW[random1].description + " + " + enhanceOptionW[random1].enhanceAmount[currentRank];
			}else{
				enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionW[random1].description + " + " + enhanceOptionW[random1].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[0].transform.position, Quaternion.identity);
			
			enhanceIcon[1].sprite2D = enhanceOptionW[random2].enhanceIcon;
			if(random2 == 0){
				enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionW[random2].description + " + " + enhanceOptionW[random2].enhanceAmount[currentRank];
			}else{
				enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionW[random2].description + " + " + enhanceOptionW[random2].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[1].transform.position, Quaternion.identity);
			
			enhanceIcon[2].sprite2D = enhanceOptionW[random3].enhanceIcon;
			if(random3 == 0){
				enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionW[random3].description + " + " + enhanceOptionW[random3].enhanceAmount[currentRank];
			}
			else{
				enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionW[random3].description + " + " + enhanceOptionW[random3].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[2].transform.position, Quaternion.identity);

		}
		
		
		// Played once per reroll after all three slots are updated, for both the paid and the free
		// path.
		SoundManagerA.Instance.PlayingSound("ReEnhance");
	}
	
	/// <summary>
	/// Armor counterpart of RandomEnhanceOptionW with the same rejection rules, run over
	/// enhanceOptionA after CheckLimit(false) has rebuilt the armor caps.
	/// </summary>
	public void RandomEnhanceOptionA(){
		
		CheckLimit(false);
		
		random1 = UnityEngine.Random.Range(0, enhanceOptionA.Count);
		// Same exclusions as the weapon draw: current options, earlier draws and capped armor
		// indices.
		while(random1 == currentOption1 || random1 == currentOption2 || random1 == currentOption3 || CheckLimitIndexUpgrade(random1)){
			
			random1 = UnityEngine.Random.Range(0, enhanceOptionA.Count);
		}
		
		random2 = UnityEngine.Random.Range(0, enhanceOptionA.Count);
		while(random2 == currentOption1 || random2 == currentOption2 || random2 == currentOption3 || random2 == random1 || CheckLimitIndexUpgrade(random2)){
			random2 = UnityEngine.Random.Range(0, enhanceOptionA.Count);
		}
		
		random3 = UnityEngine.Random.Range(0, enhanceOptionA.Count);
		while(random3 == currentOption1 || random3 == currentOption2 || random3 == currentOption3 || random3 == random1 || random3 == random2 || CheckLimitIndexUpgrade(random3)){
			random3 = UnityEngine.Random.Range(0, enhanceOptionA.Count);
		}	
		
		currentOption1 = random1;
		currentOption2 = random2;
		currentOption3 = random3;
		
		if(VariableStatic.languageSet == 0){
			enhanceIcon[0].sprite2D = enhanceOptionA[random1].enhanceIcon;
			// Indices 0 to 2 are flat armor bonuses; every other index shows a percent sign.
			if(random1 == 0 || random1 == 1 || random1 == 2)
			{
				enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionA[random1].descriptionTH + " + " + enhanceOptionA[random1].enhanceAmount[currentRank];
			}else{
				enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionA[random1].descriptionTH + " + " + enhanceOptionA[random1].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[0].transform.position, Quaternion.identity);
			
			enhanceIcon[1].sprite2D = enhanceOptionA[random2].enhanceIcon;
			if(random2 == 0 || random2 == 1 || random2 == 2){
				enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionA[random2].descriptionTH + " + " + enhanceOptionA[random2].enhanceAmount[currentRank];
			}else{
				enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionA[random2].descriptionTH + " + " + enhanceOptionA[random2].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[1].transform.position, Quaternion.identity);
			
			enhanceIcon[2].sprite2D = enhanceOptionA[random3].enhanceIcon;
			if(random3 == 0 || random3 == 1 || random3 == 2){
				enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionA[random3].descriptionTH + " + " + enhanceOptionA[random3].enhanceAmount[currentRank];
			}
			else{
				enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionA[random3].descriptionTH + " + " + enhanceOptionA[random3].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[2].transform.position, Quaternion.identity);
		}else
		{
			enhanceIcon[0].sprite2D = enhanceOptionA[random1].enhanceIcon;
			if(random1 == 0 || random1 == 1 || random1 == 2)
			{
				enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionA[random1].description + " + " + enhanceOptionA[random1].enhanceAmount[currentRank];
			}else{
				enhanceIcon[0].GetComponentInChildren<UILabel>().text = enhanceOptionA[random1].description + " + " + enhanceOptionA[random1].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[0].transform.position, Quaternion.identity);
			
			enhanceIcon[1].sprite2D = enhanceOptionA[random2].enhanceIcon;
			if(random2 == 0 || random2 == 1 || random2 == 2){
				enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionA[random2].description + " + " + enhanceOptionA[random2].enhanceAmount[currentRank];
			}else{
				enhanceIcon[1].GetComponentInChildren<UILabel>().text = enhanceOptionA[random2].description + " + " + enhanceOptionA[random2].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[1].transform.position, Quaternion.identity);
			
			enhanceIcon[2].sprite2D = enhanceOptionA[random3].enhanceIcon;
			if(random3 == 0 || random3 == 1 || random3 == 2){
				enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionA[random3].description + " + " + enhanceOptionA[random3].enhanceAmount[currentRank];
			}
			else{
				enhanceIcon[2].GetComponentInChildren<UILabel>().text = enhanceOptionA[random3].description + " + " + enhanceOptionA[random3].enhanceAmount[currentRank] + "%";
			}
			Instantiate(enhanceEffectOBJ, enhanceIcon[2].transform.position, Quaternion.identity);
		}
		
		
		// Played once after the three armor slots are updated.
		SoundManagerA.Instance.PlayingSound("ReEnhance");
	}
	
	/// <summary>
	/// Opens the weapon panel. Order matters: sceneState first, since every helper branches on it,
	/// and UpdateRankPlayer before SetDefaultEnhanceEffect, because the slot labels read
	/// enhanceAmount[currentRank]. The price, cap label and bonus list are then refreshed for
	/// currentWeaponEn.
	/// </summary>
	public void SelectForgeWeapon(){
		SoundManagerA.Instance.PlayingSound("Touch");
		sceneState = SceneState.ForgeWeapon;
		forgeMenu.SetActive(true);
		selectForge.SetActive(false);
		sceneState = SceneState.ForgeWeapon;
		
		// resetPrice must be recomputed for the weapon here, or a reroll would charge the last
		// armor price.
		UpdatePriceResetOption();
		UpdateIconEquip();
		UpdateRankPlayer();
		
		SetDefaultEnhanceEffect(0);
		
		UpdateMaxEnhance();
		UpdateTextEffectEquip();
	}
	
	/// <summary>
	/// Armor counterpart of SelectForgeWeapon, with the same order of steps, type 1 and
	/// currentArmorEn.
	/// </summary>
	public void SelectForgeArmor(){
		SoundManagerA.Instance.PlayingSound("Touch");
		sceneState = SceneState.ForgeArmor;
		forgeMenu.SetActive(true);
		selectForge.SetActive(false);
		sceneState = SceneState.ForgeArmor;
		
		UpdatePriceResetOption();
		UpdateIconEquip();
		UpdateRankPlayer();
		
		SetDefaultEnhanceEffect(1);
		
		UpdateMaxEnhance();
		UpdateTextEffectEquip();
	}
	
	/// <summary>
	/// Selection used by ResetSelect: same as SelectTop, but with no disablePress check and no
	/// sound.
	/// </summary>
	public void SelectTopAuto(){
		selectBot.SetActive(false);
		selectCenter.SetActive(false);
		selectTop.SetActive(true);
		
		if(sceneState == SceneState.ForgeWeapon){
			// Loads the cost of the top option for the current enhance count, then paints labels
			// and sets the canForge flags; SetMaterialToText must follow SetMaterialRequireMat to
			// see the new names.
			SetMaterialRequireMat(currentOption1,"Weapon");
			SetMaterialToText();
		}else if(sceneState == SceneState.ForgeArmor){
			SetMaterialRequireMat(currentOption1,"Armor");
			SetMaterialToText();
		}
		
		// Set after SetMaterialRequireMat, which writes currentOption3 into selectIndexOption, so
		// this line decides which option will be applied.
		selectIndexOption = currentOption1;
		
		// Parks the particle effect on the chosen slot; MoveToEquip starts its flight from here.
		effectForge.transform.position = enhanceIcon[0].transform.position;
	}
	
	/// <summary>
	/// Player tap on the top slot; ignored while disablePress is set, otherwise identical to
	/// SelectTopAuto plus the touch sound.
	/// </summary>
	public void SelectTop(){
		if(disablePress == true){
			return;
		}
		
		SoundManagerA.Instance.PlayingSound("Touch");
		selectBot.SetActive(false);
		selectCenter.SetActive(false);
		selectTop.SetActive(true);
		
		if(sceneState == SceneState.ForgeWeapon){
			SetMaterialRequireMat(currentOption1,"Weapon");
			SetMaterialToText();
		}else if(sceneState == SceneState.ForgeArmor){
			SetMaterialRequireMat(currentOption1,"Armor");
			SetMaterialToText();
		}
		
		// Must stay after the SetMaterialRequireMat call, which leaves currentOption3 in
		// selectIndexOption.
		selectIndexOption = currentOption1;
		
		effectForge.transform.position = enhanceIcon[0].transform.position;
	}
	
	/// <summary>
	/// Same as SelectTop for the center slot, currentOption2 and enhanceIcon[1].
	/// </summary>
	public void SelectCenter(){
		if(disablePress == true){
			return;
		}
		
		SoundManagerA.Instance.PlayingSound("Touch");
		selectBot.SetActive(false);
		selectCenter.SetActive(true);
		selectTop.SetActive(false);
		
		if(sceneState == SceneState.ForgeWeapon){
			SetMaterialRequireMat(currentOption2,"Weapon");
			SetMaterialToText();
		}else if(sceneState == SceneState.ForgeArmor){
			SetMaterialRequireMat(currentOption2,"Armor");
			SetMaterialToText();
		}
		
		// Must stay after the SetMaterialRequireMat call for the same reason as in SelectTop.
		selectIndexOption = currentOption2;
		
		effectForge.transform.position = enhanceIcon[1].transform.position;
	}
	
	/// <summary>
	/// Same as SelectTop for the bottom slot, currentOption3 and enhanceIcon[2].
	/// </summary>
	public void SelectBottom(){
		if(disablePress == true){
			return;
		}
		
		SoundManagerA.Instance.PlayingSound("Touch");
		selectBot.SetActive(true);
		selectCenter.SetActive(false);
		selectTop.SetActive(false);
		
		if(sceneState == SceneState.ForgeWeapon){
			SetMaterialRequireMat(currentOption3,"Weapon");
			SetMaterialToText();
		}else if(sceneState == SceneState.ForgeArmor){
			SetMaterialRequireMat(currentOption3,"Armor");
			SetMaterialToText();
		}
		
		selectIndexOption = currentOption3;
		
		effectForge.transform.position = enhanceIcon[2].transform.position;
	}
	
	#region SetMaterialRequireMat
	/// <summary>
	/// Sets the three material names and counts from the option's reqMat and the current enhance
	/// count of the given type. Counts fall into bands 0–5, 6–10, 11–15, 16–20 and 21–25; branches
	/// are tested in order, so a count of 15 takes the 11–15 band. For a count outside 0–25 or an
	/// equipType other than "Weapon" or "Armor" the fields keep their earlier values.
	/// </summary>
	public void SetMaterialRequireMat(int indexOption, string equipType){
		
		if(equipType == "Weapon"){
			// Stat options cost only Forge Stone in the lowest band, then Forge Stone plus Magic
			// Stone with both grade and count rising.
			if(enhanceOptionW[indexOption].reqMat == RequireMatType.EnchaneStat){
				if(currentWeaponEn >= 0 && currentWeaponEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 5;
					requireMat2 = string.Empty;
					amountMat2 = 0;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 6 && currentWeaponEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 8;
					requireMat2 = "Magic Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 11 && currentWeaponEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Magic Stone II";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 15 && currentWeaponEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Magic Stone II";
					amountMat2 = 6;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 21 && currentWeaponEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Magic Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				
			}else if(enhanceOptionW[indexOption].reqMat == RequireMatType.EnhanceFire){
				if(currentWeaponEn >= 0 && currentWeaponEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Fire Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 6 && currentWeaponEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Fire Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 11 && currentWeaponEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Fire Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 15 && currentWeaponEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Fire Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 21 && currentWeaponEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Fire Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionW[indexOption].reqMat == RequireMatType.EnhaceWater){
				if(currentWeaponEn >= 0 && currentWeaponEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Water Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 6 && currentWeaponEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Water Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 11 && currentWeaponEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Water Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 15 && currentWeaponEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Water Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 21 && currentWeaponEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Water Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionW[indexOption].reqMat == RequireMatType.EnhanceWind){
				if(currentWeaponEn >= 0 && currentWeaponEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Wind Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 6 && currentWeaponEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Wind Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 11 && currentWeaponEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Wind Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 15 && currentWeaponEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Wind Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 21 && currentWeaponEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Wind Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionW[indexOption].reqMat == RequireMatType.EnhanceEarth){
				
				if(currentWeaponEn >= 0 && currentWeaponEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Earth Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 6 && currentWeaponEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Earth Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 11 && currentWeaponEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Earth Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 15 && currentWeaponEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Earth Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 21 && currentWeaponEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Earth Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionW[indexOption].reqMat == RequireMatType.EnhancePower){
				
				if(currentWeaponEn >= 0 && currentWeaponEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Power Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 6 && currentWeaponEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Power Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 11 && currentWeaponEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Power Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 15 && currentWeaponEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Power Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 21 && currentWeaponEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Power Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 1;
				}
			}else if(enhanceOptionW[indexOption].reqMat == RequireMatType.EnhanceHoly){
				
				if(currentWeaponEn >= 0 && currentWeaponEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Holy Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 6 && currentWeaponEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Holy Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 11 && currentWeaponEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Holy Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 15 && currentWeaponEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Holy Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 21 && currentWeaponEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Holy Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionW[indexOption].reqMat == RequireMatType.EnhanceDark){
				if(currentWeaponEn >= 0 && currentWeaponEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Dark Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 6 && currentWeaponEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Dark Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 11 && currentWeaponEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Dark Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 15 && currentWeaponEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Dark Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentWeaponEn >= 21 && currentWeaponEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Dark Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}
		}
		
		//Equipment Armor
		else if(equipType == "Armor"){
			
			if(enhanceOptionA[indexOption].reqMat == RequireMatType.EnchaneStat){
				if(currentArmorEn >= 0 && currentArmorEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 5;
					requireMat2 = string.Empty;
					amountMat2 = 0;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 6 && currentArmorEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Magic Stone I";
					amountMat2 = 6;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 11 && currentArmorEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Magic Stone II";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 15 && currentArmorEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Magic Stone II";
					amountMat2 = 6;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 21 && currentArmorEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Magic Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				
			}else if(enhanceOptionA[indexOption].reqMat == RequireMatType.EnhanceFire){
				if(currentArmorEn >= 0 && currentArmorEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Fire Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 6 && currentArmorEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Fire Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 11 && currentArmorEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Fire Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 15 && currentArmorEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Fire Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 21 && currentArmorEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Fire Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionA[indexOption].reqMat == RequireMatType.EnhaceWater){
				if(currentArmorEn >= 0 && currentArmorEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Water Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 6 && currentArmorEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Water Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 11 && currentArmorEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Water Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 15 && currentArmorEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Water Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 21 && currentArmorEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Water Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionA[indexOption].reqMat == RequireMatType.EnhanceWind){
				if(currentArmorEn >= 0 && currentArmorEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Wind Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 6 && currentArmorEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Wind Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 11 && currentArmorEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Wind Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 15 && currentArmorEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Wind Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 21 && currentArmorEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Wind Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 1;
				}
			}else if(enhanceOptionA[indexOption].reqMat == RequireMatType.EnhanceEarth){
				
				if(currentArmorEn >= 0 && currentArmorEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Earth Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 6 && currentArmorEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Earth Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 11 && currentArmorEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Earth Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 15 && currentArmorEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Earth Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 21 && currentArmorEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Earth Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 1;
				}
			}else if(enhanceOptionA[indexOption].reqMat == RequireMatType.EnhancePower){
				
				if(currentArmorEn >= 0 && currentArmorEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Power Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 6 && currentArmorEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Power Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 11 && currentArmorEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Power Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 15 && currentArmorEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Power Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 21 && currentArmorEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Power Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionA[indexOption].reqMat == RequireMatType.EnhanceHoly){
				
				if(currentArmorEn >= 0 && currentArmorEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Holy Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 6 && currentArmorEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Holy Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 11 && currentArmorEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Holy Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 15 && currentArmorEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Holy Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 21 && currentArmorEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Holy Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}else if(enhanceOptionA[indexOption].reqMat == RequireMatType.EnhanceDark){
				if(currentArmorEn >= 0 && currentArmorEn <= 5){
					requireMat1 = "Forge Stone I";
					amountMat1 = 3;
					requireMat2 = "Dark Stone I";
					amountMat2 = 1;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 6 && currentArmorEn <= 10){
					requireMat1 = "Forge Stone I";
					amountMat1 = 6;
					requireMat2 = "Dark Stone I";
					amountMat2 = 3;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 11 && currentArmorEn <= 15){
					requireMat1 = "Forge Stone II";
					amountMat1 = 3;
					requireMat2 = "Dark Stone II";
					amountMat2 = 2;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 15 && currentArmorEn <= 20){
					requireMat1 = "Forge Stone III";
					amountMat1 = 6;
					requireMat2 = "Dark Stone II";
					amountMat2 = 4;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
				else if(currentArmorEn >= 21 && currentArmorEn <= 25){
					requireMat1 = "Forge Stone III";
					amountMat1 = 10;
					requireMat2 = "Dark Stone III";
					amountMat2 = 5;
					requireMat3 = string.Empty;
					amountMat3 = 0;
				}
			}
		}
		
		// Points the applied option at the bottom slot; the Select handlers overwrite it right
		// after this call with their own slot's option.
		selectIndexOption = currentOption3;
	}
	#endregion
	
	public void SetMaterialToText(){
		if(requireMat1 != string.Empty){
			materialReqLabel1.text = requireMat1 + "    (" + DataMaterial.Instance.ConvertNameToAmout(requireMat1) + "/" + amountMat1 + ")";
			// Owning exactly the needed amount is enough.
			if(DataMaterial.Instance.ConvertNameToAmout(requireMat1) >= amountMat1){
				materialReqLabel1.color = comColor;
				canForge1 = true;
			}else{
				materialReqLabel1.color = incomColor;
				canForge1 = false;
			}
			
			
			matIcon1.sprite2D = DataMaterial.Instance.ConvertNameToIcon(requireMat1);
			
		}else{
			// An unused slot must not block forging, so its flag is set true.
			materialReqLabel1.text = string.Empty;
			matIcon1.sprite2D = null;
			canForge1 = true;
		}
		
		if(requireMat2 != string.Empty){
			materialReqLabel2.text = requireMat2 + "    (" + DataMaterial.Instance.ConvertNameToAmout(requireMat2) + "/" + amountMat2 + ")";
			if(DataMaterial.Instance.ConvertNameToAmout(requireMat2) >= amountMat2){
				materialReqLabel2.color = comColor;
				canForge2 = true;
			}else{
				materialReqLabel2.color = incomColor;
				canForge2 = false;
			}
			
			matIcon2.sprite2D = DataMaterial.Instance.ConvertNameToIcon(requireMat2);
		}else{
			materialReqLabel2.text = string.Empty;
			matIcon2.sprite2D = null;
			canForge2 = true;
		}
		
		if(requireMat3 != string.Empty){
			materialReqLabel3.text = requireMat3 + "    (" + DataMaterial.Instance.ConvertNameToAmout(requireMat3) + "/" + amountMat3 + ")";
			if(DataMaterial.Instance.ConvertNameToAmout(requireMat3) >= amountMat3){
				materialReqLabel3.color = comColor;
				canForge3 = true;
			}else{
				materialReqLabel3.color = incomColor;
				canForge3 = false;
			}
			
			matIcon3.sprite2D = DataMaterial.Instance.ConvertNameToIcon(requireMat3);
		}else{
			materialReqLabel3.text = string.Empty;
			matIcon3.sprite2D = null;
			canForge3 = true;
		}
		
	}
	
	/// <summary>
	/// Clears the request, sets all flags false and the applied index to 0. SetMaterialToText turns
	/// the flags of empty slots true again, so it should run before anything reads them, as
	/// ResetSelect and MoveToEquip do.
	/// </summary>
	public void ResetReqMat(){
		requireMat1 = string.Empty;
		requireMat2 = string.Empty;
		requireMat3 = string.Empty;
		
		amountMat1 = 0;
		amountMat2 = 0;
		amountMat3 = 0;
		
		canForge1 = false;
		canForge2 = false;
		canForge3 = false;
		
		selectIndexOption = 0;
	}
	
	/// <summary>
	/// Used after a reroll or on panel open: hides the highlights, clears and repaints the material
	/// area, then selects the top slot so selectIndexOption and the flags match the options on
	/// screen.
	/// </summary>
	public void ResetSelect(){
		selectBot.SetActive(false);
		selectCenter.SetActive(false);
		selectTop.SetActive(false);
		
		ResetReqMat();
		SetMaterialToText();
		
		SelectTopAuto();
	}
	
	/// <summary>
	/// Forge button. The tier check comes before the material check, so at the cap message 3 shows
	/// even when materials are owned; short materials give message 2. On success the materials are
	/// deducted at once, the slots and highlights are cleared, and the bonus is applied later by
	/// MoveToEquip.
	/// </summary>
	public void Enhance(){
		if(disablePress == true){
			return;
		}
		
		SoundManagerA.Instance.PlayingSound("Touch");
		if(sceneState == SceneState.ForgeWeapon){
			// CheckEnhance uses currentRank, so the rank must already match the active count; the
			// panel-open methods and MoveToEquip keep it in step.
			if(CheckEnhance() == true){
				// The flags come from the last SetMaterialToText, so they reflect the counts at
				// the time of the last selection.
				if(canForge1 && canForge2 && canForge3){
					
					// Empty slots are skipped so no index lookup is made for a blank name.
					if(requireMat1 != string.Empty){
						DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat1)].ItemAmount -= amountMat1;
					}
					if(requireMat2 != string.Empty){
						DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat2)].ItemAmount -= amountMat2;
					}
					if(requireMat3 != string.Empty){
						DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat3)].ItemAmount -= amountMat3;
					}
					
					
					selectBot.SetActive(false);
					selectCenter.SetActive(false);
					selectTop.SetActive(false);
					
					// The slots stay blank after the forge; currentOption1..3 keep their values
					// and selectIndexOption still names the option MoveToEquip applies.
					enhanceIcon[0].sprite2D = null;
					enhanceIcon[1].sprite2D = null;
					enhanceIcon[2].sprite2D = null;
					
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = string.Empty;
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = string.Empty;
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = string.Empty;
					
					// The coroutine sets disablePress itself on its first step, so the lock is in
					// place before the next frame.
					StartCoroutine(MoveToEquip());
					
				}else{
					ControlMessageBox.Instance.ClearMessage();
					npcMessage.SetMessageLock(2);
					ControlMessageBox.Instance.clearMessage = true;
					
					ControlMessageBox.Instance.StartMessage();
				}
				
			}else{
				ControlMessageBox.Instance.ClearMessage();
				npcMessage.SetMessageLock(3);
				ControlMessageBox.Instance.clearMessage = true;
				
				ControlMessageBox.Instance.StartMessage();
			}
			
		}else if(sceneState == SceneState.ForgeArmor){
			// Armor path with the same steps and messages as the weapon path above.
			if(CheckEnhance() == true){
				if(canForge1 && canForge2 && canForge3){
					
					if(requireMat1 != string.Empty){
						DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat1)].ItemAmount -= amountMat1;
					}
					if(requireMat2 != string.Empty){
						DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat2)].ItemAmount -= amountMat2;
					}
					
					if(requireMat3 != string.Empty){
						DataMaterial.Instance.material[DataMaterial.Instance.ConvertNameToIndex(requireMat3)].ItemAmount -= amountMat3;
					}
					
					selectBot.SetActive(false);
					selectCenter.SetActive(false);
					selectTop.SetActive(false);
					enhanceIcon[0].sprite2D = null;
					enhanceIcon[1].sprite2D = null;
					enhanceIcon[2].sprite2D = null;
					
					enhanceIcon[0].GetComponentInChildren<UILabel>().text = string.Empty;
					enhanceIcon[1].GetComponentInChildren<UILabel>().text = string.Empty;
					enhanceIcon[2].GetComponentInChildren<UILabel>().text = string.Empty;
					
					StartCoroutine(MoveToEquip());
					
				}else{
					ControlMessageBox.Instance.ClearMessage();
					npcMessage.SetMessageLock(2);
					ControlMessageBox.Instance.clearMessage = true;
					
					ControlMessageBox.Instance.StartMessage();
				}
				
			}else{
				ControlMessageBox.Instance.ClearMessage();
				npcMessage.SetMessageLock(3);
				ControlMessageBox.Instance.clearMessage = true;
				
				ControlMessageBox.Instance.StartMessage();
			}
		}
	}
	
	/// <summary>
	/// Coroutine for a paid forge: flies effectForge to the equipment icon, applies the bonus,
	/// raises the count, refreshes price, cap and rank, and shows message 1. The bonus uses the
	/// tier from before the increment: going from +4 to +5 applies enhanceAmount[0], and only
	/// afterwards does UpdateRankPlayer move currentRank to 1.
	/// </summary>
	public IEnumerator MoveToEquip(){
		disablePress = true;
		
		// Vector2.Distance uses only x and y, so any depth difference between the two objects is
		// ignored.
		float distance = Vector2.Distance(effectForge.transform.position, iconEquipTrans.position);
		
		SoundManagerA.Instance.PlayingSound("ForgeEffectMove");
		
		// A short pause before the particles start emitting.
		yield return new WaitForSeconds(0.1f);
		StartEffectForge();
		// Moves at 2.5 units per second and stops within 0.15 units; a start 1.5 units away takes
		// about (1.5 - 0.15) / 2.5 ≈ 0.54 seconds. Each step waits for the next fixed update.
		while(distance >= 0.15f){
			effectForge.transform.position = Vector3.MoveTowards(effectForge.transform.position, iconEquipTrans.transform.position, Time.deltaTime*2.50f);
			distance = Vector2.Distance(effectForge.transform.position, iconEquipTrans.position);
			yield return new WaitForFixedUpdate();
		}
		
		SoundManagerA.Instance.PlayingSound("Enhance");
		
		Instantiate(forgeEffectOBJ, iconEquipTrans.transform.position, Quaternion.identity);
		// Waits for the burst to play before the stats change and the labels update.
		yield return new WaitForSeconds(0.55f);
		
		if(sceneState == SceneState.ForgeWeapon)
		{
			// selectIndexOption still names the option that was highlighted when Enhance was
			// pressed, since no Select handler can run while disablePress is set.
			AddStatusToEquip(enhanceOptionW[selectIndexOption].enhanceCode);
			currentWeaponEn++;
		}
		else if(sceneState == SceneState.ForgeArmor)
		{
			AddStatusToEquip(enhanceOptionA[selectIndexOption].enhanceCode);
			currentArmorEn++;
		}
		
		
		// Refreshed after the increment: at +5 the reset price becomes 20 + 5*10 = 70 and
		// currentRank moves to 1.
		UpdatePriceResetOption();
		UpdateMaxEnhance();
		UpdateRankPlayer();
		
		
		ControlMessageBox.Instance.ClearMessage();
		npcMessage.SetMessageLock(1);
		ControlMessageBox.Instance.clearMessage = true;
		
		ControlMessageBox.Instance.StartMessage();
		ControlMessageBox.Instance.specialCode = "FreeEnhance";
		
		// Clears the material area to match the now empty slots.
		ResetReqMat();
		SetMaterialToText();
		
		// Stops emission; the object itself stays at the equipment icon until the next selection
		// moves it back to a slot.
		ResetEffectForge();
	}
	
	/// <summary>
	/// 40 turns particle emission on; ResetEffectForge sets 0 to turn it off again.
	/// </summary>
	public void StartEffectForge(){
		effectForge.GetComponent<ParticleSystem>().emissionRate = 40f;
	}
	
	public void ResetEffectForge(){
		effectForge.GetComponent<ParticleSystem>().emissionRate = 0f;
	}
	
	/// <summary>
	/// Maps the enhance count to a tier in steps of five: 0–4 gives 0, 5–9 gives 1, up to 20–24
	/// giving 4; +7 gives 1. A count of 25 or more matches no branch and leaves currentRank as it
	/// was. These steps differ from the material bands of SetMaterialRequireMat, where 5 still
	/// counts in the lowest band.
	/// </summary>
	public void UpdateRankPlayer(){
		if(sceneState == SceneState.ForgeWeapon){
			if(currentWeaponEn >= 0 && currentWeaponEn < 5){
				currentRank = 0;
			}
			else if(currentWeaponEn >= 5 && currentWeaponEn < 10){
				currentRank = 1;
			}
			else if(currentWeaponEn >= 10 && currentWeaponEn < 15){
				currentRank = 2;
			}
			else if(currentWeaponEn >= 15 && currentWeaponEn < 20){
				currentRank = 3;
			}
			else if(currentWeaponEn >= 20 && currentWeaponEn < 25){
				currentRank = 4;
			}
		}else if(sceneState == SceneState.ForgeArmor){
			
			if(currentArmorEn >= 0 && currentArmorEn < 5){
				currentRank = 0;
			}
			else if(currentArmorEn >= 5 && currentArmorEn < 10){
				currentRank = 1;
			}
			else if(currentArmorEn >= 10 && currentArmorEn < 15){
				currentRank = 2;
			}
			else if(currentArmorEn >= 15 && currentArmorEn < 20){
				currentRank = 3;
			}
			else if(currentArmorEn >= 20 && currentArmorEn < 25){
				currentRank = 4;
			}
		}
	}
	
	/// <summary>
	/// Applies the option at selectIndexOption for the current tier to charBehavior.equipStat,
	/// choosing the stat by _enhanceCode and sceneState; a code with no branch changes nothing.
	/// After each change UpdateAttribute runs, then UpdateTextEffectEquip. Percent options are
	/// stored as fractions: an amount of 5 adds 0.05.
	/// </summary>
	public void AddStatusToEquip(string _enhanceCode){
		if(sceneState == SceneState.ForgeWeapon){
			if(_enhanceCode == "StatAttack"){
				// Flat amounts are truncated to int, so an amount of 2.7 adds 2.
				charBehavior.equipStat.at 
					+= (int)enhanceOptionW[selectIndexOption].enhanceAmount[currentRank];
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "FireEnhance"){
				// Element enhance bonuses have no upper clamp and no entry in CheckLimit, so they
				// can be stacked by repeated forges.
				charBehavior.equipStat.elementEnchance.fireEnchance 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "WaterEnhance"){
				charBehavior.equipStat.elementEnchance.waterEnchance 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "WindEnhance"){
				charBehavior.equipStat.elementEnchance.windEnchance 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "EarthEnhance"){
				charBehavior.equipStat.elementEnchance.earthEnchance 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "PowerEnhance"){
				charBehavior.equipStat.elementEnchance.powerEnchance 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "HolyEnhance"){
				charBehavior.equipStat.elementEnchance.holyEnchance 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "DarkEnhance"){
				charBehavior.equipStat.elementEnchance.darkEnchance 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			else if(_enhanceCode == "FireCast"){
				// Cast bonuses are clamped to 1: 0.95 plus an amount of 10 gives 1.05, stored as
				// 1. Once at 1, CheckLimit marks index 8, so this option is no longer offered.
				charBehavior.equipStat.elementEnchance.fireCastDec 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
					
				if(charBehavior.equipStat.elementEnchance.fireCastDec > 1f){
					charBehavior.equipStat.elementEnchance.fireCastDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "WaterCast"){
				charBehavior.equipStat.elementEnchance.waterCastDec 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.waterCastDec > 1f){
					charBehavior.equipStat.elementEnchance.waterCastDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "WindCast"){
				charBehavior.equipStat.elementEnchance.windCastDec 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
					
				if(charBehavior.equipStat.elementEnchance.windCastDec > 1f){
					charBehavior.equipStat.elementEnchance.windCastDec = 1f;
				}
					
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "EarthCast"){
				charBehavior.equipStat.elementEnchance.earthCastDec 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				if(charBehavior.equipStat.elementEnchance.earthCastDec > 1f){
					charBehavior.equipStat.elementEnchance.earthCastDec = 1f;
				}
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "PowerCast"){
				charBehavior.equipStat.elementEnchance.powerCastDec 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				if(charBehavior.equipStat.elementEnchance.powerCastDec > 1f){
					charBehavior.equipStat.elementEnchance.powerCastDec = 1f;
				}
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "HolyCast"){
				charBehavior.equipStat.elementEnchance.holyCastDec 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				if(charBehavior.equipStat.elementEnchance.holyCastDec > 1f){
					charBehavior.equipStat.elementEnchance.holyCastDec = 1f;
				}
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "DarkCast"){
				charBehavior.equipStat.elementEnchance.darkCastDec 
					+= (enhanceOptionW[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				if(charBehavior.equipStat.elementEnchance.darkCastDec > 1f){
					charBehavior.equipStat.elementEnchance.darkCastDec = 1f;
				}
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}
		}else if(sceneState == SceneState.ForgeArmor){
			// Armor codes StatDef, StatHP and StatMP add flat, truncated amounts to equipStat.df,
			// .hp and .mp with no upper clamp.
			if(_enhanceCode == "StatDef"){
				charBehavior.equipStat.df 
					+= (int)enhanceOptionA[selectIndexOption].enhanceAmount[currentRank];
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "StatHP"){
				charBehavior.equipStat.hp 
					+= (int)enhanceOptionA[selectIndexOption].enhanceAmount[currentRank];
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "StatMP"){
				charBehavior.equipStat.mp 
					+= (int)enhanceOptionA[selectIndexOption].enhanceAmount[currentRank];
				charBehavior.UpdateAttribute();
				
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "CooldownFire"){
				// Cooldown and MP-cost bonuses follow the weapon cast rule: added as amount × 0.01
				// and clamped to 1, which CheckLimit then marks.
				charBehavior.equipStat.elementEnchance.fireCooldown 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.fireCooldown > 1f){
					charBehavior.equipStat.elementEnchance.fireCooldown = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "CooldownWater"){
				charBehavior.equipStat.elementEnchance.waterCooldown 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.waterCooldown > 1f){
					charBehavior.equipStat.elementEnchance.waterCooldown = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "CooldownWind"){
				charBehavior.equipStat.elementEnchance.windCooldown 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.windCooldown > 1f){
					charBehavior.equipStat.elementEnchance.windCooldown = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "CooldownEarth"){
				charBehavior.equipStat.elementEnchance.earthCooldown 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.earthCooldown > 1f){
					charBehavior.equipStat.elementEnchance.earthCooldown = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "CooldownPower"){
				charBehavior.equipStat.elementEnchance.powerCooldown 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.powerCooldown > 1f){
					charBehavior.equipStat.elementEnchance.powerCooldown = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "CooldownHoly"){
				charBehavior.equipStat.elementEnchance.holyCooldown 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.holyCooldown > 1f){
					charBehavior.equipStat.elementEnchance.holyCooldown = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "CooldownDark"){
				charBehavior.equipStat.elementEnchance.darkCooldown 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.darkCooldown > 1f){
					charBehavior.equipStat.elementEnchance.darkCooldown = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "MPFire"){
				charBehavior.equipStat.elementEnchance.fireMpDec 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.fireMpDec > 1f){
					charBehavior.equipStat.elementEnchance.fireMpDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "MPWater"){
				charBehavior.equipStat.elementEnchance.waterMpDec 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.waterMpDec > 1f){
					charBehavior.equipStat.elementEnchance.waterMpDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "MPWind"){
				charBehavior.equipStat.elementEnchance.windMpDec 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.windMpDec > 1f){
					charBehavior.equipStat.elementEnchance.windMpDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "MPEarth"){
				charBehavior.equipStat.elementEnchance.earthMpDec 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.earthMpDec > 1f){
					charBehavior.equipStat.elementEnchance.earthMpDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "MPPower"){
				charBehavior.equipStat.elementEnchance.powerMpDec 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.powerMpDec > 1f){
					charBehavior.equipStat.elementEnchance.powerMpDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "MPHoly"){
				charBehavior.equipStat.elementEnchance.holyMpDec 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.holyMpDec > 1f){
					charBehavior.equipStat.elementEnchance.holyMpDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}else if(_enhanceCode == "MPDark"){
				
				charBehavior.equipStat.elementEnchance.darkMpDec 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]*0.01f);
				
				if(charBehavior.equipStat.elementEnchance.darkMpDec > 1f){
					charBehavior.equipStat.elementEnchance.darkMpDec = 1f;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}
			
			//----- status ailment resist
			else if(_enhanceCode == "ResBurn"){
				
				// Resist amounts are added as whole percents without the 0.01 factor and clamped
				// to 100: 95 plus 10 becomes 100.
				charBehavior.equipStat.elementEnchance.burnResist 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]);
				
				if(charBehavior.equipStat.elementEnchance.burnResist > 100){
					charBehavior.equipStat.elementEnchance.burnResist = 100;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "ResFreeze"){
				
				charBehavior.equipStat.elementEnchance.freezeResist 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]);
				
				if(charBehavior.equipStat.elementEnchance.freezeResist > 100){
					charBehavior.equipStat.elementEnchance.freezeResist = 100;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}
			
			else if(_enhanceCode == "ResStun"){
				
				charBehavior.equipStat.elementEnchance.stunResist 
					+= (enhanceOptionA[selectIndexOption].enhanceAmount[currentRank]);
				
				if(charBehavior.equipStat.elementEnchance.stunResist > 100){
					charBehavior.equipStat.elementEnchance.stunResist = 100;
				}
				
				charBehavior.UpdateAttribute();
				UpdateTextEffectEquip();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the bonus list from charBehavior.equipStat, one line per nonzero stat, each
	/// prefixed with a newline, so the text begins with a newline whenever any bonus exists.
	/// Fractions are shown as truncated percents, 0.157 as 15; flat stats are shown as stored.
	/// While sceneState is SelectForge the label is left untouched.
	/// </summary>
	void UpdateTextEffectEquip(){
		if(sceneState == SceneState.ForgeWeapon){
			// Clearing first is needed, because every line below appends to the text.
			effectEquipLabel.text = string.Empty;
			
			if(VariableStatic.languageSet == 0){
				if(charBehavior.equipStat.at > 0){
					// The label text comes from the option list by fixed position, so each stat's
					// line shows the description of the option at that index.
					effectEquipLabel.text += "\n" + enhanceOptionW[0].descriptionTH + " +" + charBehavior.equipStat.at.ToString();
				}
				if(charBehavior.equipStat.elementEnchance.fireEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[1].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.fireEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.waterEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[2].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.waterEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.windEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[3].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.windEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.earthEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[4].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.earthEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.powerEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[5].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.powerEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.holyEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[6].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.holyEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.darkEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[7].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.darkEnchance*100)).ToString() + "%";
				}
				
				//cast
				if(charBehavior.equipStat.elementEnchance.fireCastDec > 0.0f){
					// Cast bonuses occupy weapon positions 8 to 14, in the same order as the cap
					// tests in CheckLimit.
					effectEquipLabel.text += "\n" + enhanceOptionW[8].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.fireCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.waterCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[9].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.waterCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.windCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[10].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.windCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.earthCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[11].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.earthCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.powerCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[12].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.powerCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.holyCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[13].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.holyCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.darkCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[14].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.darkCastDec*100)).ToString() + "%";
				}
			}else{
				// Same lines with the description text for languageSet values other than 0.
				if(charBehavior.equipStat.at > 0){
					effectEquipLabel.text += "\n" + enhanceOptionW[0].description + " +" + charBehavior.equipStat.at.ToString();
				}
				if(charBehavior.equipStat.elementEnchance.fireEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[1].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.fireEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.waterEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[2].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.waterEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.windEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[3].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.windEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.earthEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[4].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.earthEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.powerEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[5].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.powerEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.holyEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[6].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.holyEnchance*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.darkEnchance > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[7].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.darkEnchance*100)).ToString() + "%";
				}
				
				//cast
				if(charBehavior.equipStat.elementEnchance.fireCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[8].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.fireCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.waterCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[9].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.waterCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.windCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[10].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.windCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.earthCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[11].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.earthCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.powerCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[12].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.powerCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.holyCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[13].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.holyCastDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.darkCastDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionW[14].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.darkCastDec*100)).ToString() + "%";
				}
			}
		}
		
		else if(sceneState == SceneState.ForgeArmor){
			// Armor order: equipStat.hp, .mp and .df at positions 0 to 2 shown as stored,
			// cooldowns at 3 to 9, MP costs at 10 to 16 and resists at 17 to 19.
			effectEquipLabel.text = string.Empty;
			
			if(VariableStatic.languageSet == 0){
				if(charBehavior.equipStat.hp > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[0].descriptionTH + " +" + charBehavior.equipStat.hp.ToString();
				}
				if(charBehavior.equipStat.mp > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[1].descriptionTH + " +" + charBehavior.equipStat.mp.ToString();
				}
				if(charBehavior.equipStat.df > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[2].descriptionTH + " +" + charBehavior.equipStat.df.ToString();
				}
				
				//cd
				if(charBehavior.equipStat.elementEnchance.fireCooldown > 0.0f){
					// Stored as a fraction, so × 100 and truncation give the shown percent: 0.3
					// shows as 30%.
					effectEquipLabel.text += "\n" + enhanceOptionA[3].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.fireCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.waterCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[4].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.waterCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.windCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[5].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.windCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.earthCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[6].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.earthCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.powerCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[7].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.powerCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.holyCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[8].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.holyCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.darkCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[9].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.darkCooldown*100)).ToString() + "%";
				}
				
				//mp cost
				if(charBehavior.equipStat.elementEnchance.fireMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[10].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.fireMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.waterMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[11].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.waterMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.windMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[12].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.windMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.earthMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[13].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.earthMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.powerMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[14].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.powerMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.holyMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[15].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.holyMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.darkMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[16].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.darkMpDec*100)).ToString() + "%";
				}
				
				//----- status ailment resist
				if(charBehavior.equipStat.elementEnchance.burnResist > 0){
					// Resists are already stored in whole percent, so they are only truncated, not
					// multiplied.
					effectEquipLabel.text += "\n" + enhanceOptionA[17].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.burnResist)).ToString() + "%";
				}
				
				if(charBehavior.equipStat.elementEnchance.freezeResist > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[18].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.freezeResist)).ToString() + "%";
				}
				
				if(charBehavior.equipStat.elementEnchance.stunResist > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[19].descriptionTH + " +" + ((int)(charBehavior.equipStat.elementEnchance.stunResist)).ToString() + "%";
				}
			}else{
				// Same lines with the description text for languageSet values other than 0.
				if(charBehavior.equipStat.hp > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[0].description + " +" + charBehavior.equipStat.hp.ToString();
				}
				if(charBehavior.equipStat.mp > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[1].description + " +" + charBehavior.equipStat.mp.ToString();
				}
				if(charBehavior.equipStat.df > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[2].description + " +" + charBehavior.equipStat.df.ToString();
				}
				
				//cd
				if(charBehavior.equipStat.elementEnchance.fireCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[3].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.fireCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.waterCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[4].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.waterCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.windCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[5].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.windCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.earthCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[6].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.earthCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.powerCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[7].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.powerCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.holyCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[8].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.holyCooldown*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.darkCooldown > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[9].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.darkCooldown*100)).ToString() + "%";
				}
				
				//mp cost
				if(charBehavior.equipStat.elementEnchance.fireMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[10].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.fireMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.waterMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[11].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.waterMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.windMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[12].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.windMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.earthMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[13].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.earthMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.powerMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[14].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.powerMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.holyMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[15].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.holyMpDec*100)).ToString() + "%";
				}
				if(charBehavior.equipStat.elementEnchance.darkMpDec > 0.0f){
					effectEquipLabel.text += "\n" + enhanceOptionA[16].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.darkMpDec*100)).ToString() + "%";
				}
				
				//----- status ailment resist
				if(charBehavior.equipStat.elementEnchance.burnResist > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[17].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.burnResist)).ToString() + "%";
				}
				
				if(charBehavior.equipStat.elementEnchance.freezeResist > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[18].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.freezeResist)).ToString() + "%";
				}
				
				if(charBehavior.equipStat.elementEnchance.stunResist > 0){
					effectEquipLabel.text += "\n" + enhanceOptionA[19].description + " +" + ((int)(charBehavior.equipStat.elementEnchance.stunResist)).ToString() + "%";
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Shows the enhance count against the cap for the player's rank: Rank5 caps at 5 and each
	/// higher rank adds 5, up to Rank1 at 25. A playerRank matching none of the five leaves the
	/// label unchanged.
	/// </summary>
	void UpdateMaxEnhance(){
		if(sceneState == SceneState.ForgeWeapon){
			if(pAvatar.playerRank == PlayerRank.Rank5){
				maxEnhanceLabel.text = currentWeaponEn + " / 5";
			}else if(pAvatar.playerRank == PlayerRank.Rank4){
				maxEnhanceLabel.text = currentWeaponEn + " / 10";
			}else if(pAvatar.playerRank == PlayerRank.Rank3){
				maxEnhanceLabel.text = currentWeaponEn + " / 15";
			}else if(pAvatar.playerRank == PlayerRank.Rank2){
				maxEnhanceLabel.text = currentWeaponEn + " / 20";
			}else if(pAvatar.playerRank == PlayerRank.Rank1){
				maxEnhanceLabel.text = currentWeaponEn + " / 25";
			}
		}else if(sceneState == SceneState.ForgeArmor){
			if(pAvatar.playerRank == PlayerRank.Rank5){
				maxEnhanceLabel.text = currentArmorEn + " / 5";
			}else if(pAvatar.playerRank == PlayerRank.Rank4){
				maxEnhanceLabel.text = currentArmorEn + " / 10";
			}else if(pAvatar.playerRank == PlayerRank.Rank3){
				maxEnhanceLabel.text = currentArmorEn + " / 15";
			}else if(pAvatar.playerRank == PlayerRank.Rank2){
				maxEnhanceLabel.text = currentArmorEn + " / 20";
			}else if(pAvatar.playerRank == PlayerRank.Rank1){
				maxEnhanceLabel.text = currentArmorEn + " / 25";
			}
		}
		
	}
	
	/// <summary>
	/// Forging is allowed only while the enhance count is below the limit of the current tier. From
	/// tier 1 upward the player's rank must also be at least the rank that caps at that tier. This
	/// relies on the declared order of PlayerRank values.
	/// </summary>
	public bool CheckEnhance(){
		// currentRank must have been updated for the same sceneState, as the panel-open methods
		// and MoveToEquip do; any state other than the two forge states returns false.
		if(sceneState == SceneState.ForgeWeapon){
			//rank 5
			if(currentRank == 0){
				// Tier 0 has no rank test, so any player may forge up to the count that moves the
				// tier to 1.
				if(currentWeaponEn < 5){
					return true;
				}
			}
			
			//rank 4
			else if(currentRank == 1){
				// Example: a weapon at +7 can be forged only when playerRank is Rank4 or higher.
				// UpdateMaxEnhance shows Rank4 as the rank capped at 10.
				if(currentWeaponEn < 10 && pAvatar.playerRank >= PlayerRank.Rank4){
					return true;
				}
			}
			
			//rank 3
			else if(currentRank == 2){
				// At tier 2, for example +12, forging needs Rank3 or higher.
				if(currentWeaponEn < 15 && pAvatar.playerRank >= PlayerRank.Rank3){
					return true;
				}
			}
			
			//rank 2
			else if(currentRank == 3){
				if(currentWeaponEn < 20 && pAvatar.playerRank >= PlayerRank.Rank2){
					return true;
				}
			}
			
			//rank 1
			else if(currentRank == 4){
				// At +25 UpdateRankPlayer leaves currentRank at 4 and this test fails, so 25 is
				// the last count reached.
				if(currentWeaponEn < 25 && pAvatar.playerRank >= PlayerRank.Rank1){
					return true;
				}
			}
		}else if(sceneState == SceneState.ForgeArmor){
			//rank 5
			if(currentRank == 0){
				if(currentArmorEn < 5){
					return true;
				}
			}
			
			//rank 4
			else if(currentRank == 1){
				// Armor uses the same tier limits and rank tests as the weapon branch above.
				if(currentArmorEn < 10 && pAvatar.playerRank >= PlayerRank.Rank4){
					return true;
				}
			}
			
			//rank 3
			else if(currentRank == 2){
				if(currentArmorEn < 15 && pAvatar.playerRank >= PlayerRank.Rank3){
					return true;
				}
			}
			
			//rank 2
			else if(currentRank == 3){
				if(currentArmorEn < 20 && pAvatar.playerRank >= PlayerRank.Rank2){
					return true;
				}
			}
			
			//rank 1
			else if(currentRank == 4){
				if(currentArmorEn < 25 && pAvatar.playerRank >= PlayerRank.Rank1){
					return true;
				}
			}
		}
		return false;
	}
	
	[System.Serializable]
	public class MaterialReq{
		public string materialName;
		public int amount;
	}
	
	/// <summary>
	/// Selects which material table SetMaterialRequireMat uses; Unity serializes enum fields by
	/// number, so inserting a member would shift what existing option data refers to.
	/// </summary>
	public enum RequireMatType{
		EnchaneStat = 0,
		EnhanceFire,
		EnhaceWater,
		EnhanceWind,
		EnhanceEarth,
		EnhancePower,
		EnhanceDark,
		EnhanceHoly
	}
	
	[System.Serializable]
	public class EnhanceOption{
		public string enhanceCode;
		public Sprite enhanceIcon;
		public string description;
		public string descriptionTH;
		/// <summary>
		/// The 5 sets only the initial capacity, not the count; the entries must come from the
		/// serialized data.
		/// </summary>
		public List<float> enhanceAmount = new List<float>(5);
		public RequireMatType reqMat;
	}
	
	/// <summary>
	/// True from OpenShop until the BackButton that closes the shop, so the controller is switched
	/// off and on once per visit.
	/// </summary>
	bool manualOpen = false;
	
	
	/// <summary>
	/// Disables the player controller once per visit, refreshes the choice icons and gold, fades
	/// the panel in, and updates the rank for whatever sceneState holds; the forge type itself is
	/// chosen later by the Select forge buttons.
	/// </summary>
	public void OpenShop(){
		if(manualOpen == false){
			ControlGUI.Instance.ManageController(false);
			manualOpen = true;
		}
		
		UpdateSelectIcon();
		forgeAlpha.PlayForward();
		UpdateIconEquip();
		UpdateGold();
		
		UpdateIconEquip();
		UpdateRankPlayer();
	}
	
	/// <summary>
	/// Steps back one level. From the choice screen it closes the shop; from a forge panel it
	/// returns to the choice screen and saves the shown options as that type's defaults, so
	/// reopening the panel shows the same three.
	/// </summary>
	public void BackButton(){
		if(disablePress == true){
			return;
		}
		
		SoundManagerA.Instance.PlayingSound("Cancel");
		
		// Closing from the choice screen only; the forge panels first step back to it.
		if(sceneState == SceneState.SelectForge){
			if(manualOpen == true){
				ControlGUI.Instance.ManageController(true);
				manualOpen = false;
			}
			
			// Refreshes stats and HUD on the way out so bonuses applied in the forge take effect
			// outside it.
			charBehavior.UpdateAttribute();
			charBehavior.UpdateHUD();
			
			forgeAlpha.PlayReverse();
			
			// Needs an object tagged NPC-Grey carrying an NpcMessage component.
			GameObject.FindGameObjectWithTag("NPC-Grey").GetComponent<NpcMessage>().SetMessage();
		}else if(sceneState == SceneState.ForgeWeapon){
			sceneState = SceneState.SelectForge;
			forgeMenu.SetActive(false);
			selectForge.SetActive(true);
			
			// Saved so SetDefaultEnhanceEffect shows the same options next time; rerolls made
			// during this visit are kept.
			defOptionW1 = currentOption1;
			defOptionW2 = currentOption2;
			defOptionW3 = currentOption3;
		}else if(sceneState == SceneState.ForgeArmor){
			sceneState = SceneState.SelectForge;
			forgeMenu.SetActive(false);
			selectForge.SetActive(true);
			
			// Same saving step for the armor defaults.
			defOptionA1 = currentOption1;
			defOptionA2 = currentOption2;
			defOptionA3 = currentOption3;
		}
	}
	
	/// <summary>
	/// Both icons are set on every call, independent of sceneState, so the choice panel always
	/// shows the current equipment.
	/// </summary>
	public void UpdateSelectIcon(){
		iconWeapon.spriteName = pAvatar.GetCodeWeapon();
		iconArmor.spriteName = pAvatar.GetCodeArmor();
	}
	
	/// <summary>
	/// SelectForge is the first member and so has the default value 0.
	/// </summary>
	public enum SceneState{
		SelectForge,
		ForgeWeapon,
		ForgeArmor
	}
}
