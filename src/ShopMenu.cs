/*
 * Runs an NPC shop window. OpenShop refreshes the gold label and the shelves, showing items the
 * player's rank reaches and locking the rest. A SetItemBuy0N press stores a shelf's name and
 * price, CallConfirmWindow checks gold and opens the confirm window, and BuyItem either resets
 * status, adds the item, or starts a message for the replace window when no slot is free. In the
 * replace window, a SetReplaceToSlot method stores the chosen slot and BuyItemReplace swaps the
 * item in. Gold is deducted only once a purchase goes through, and each outcome is reported
 * through npcMessage.SetMessageLock and ControlMessageBox.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMenu : MonoBehaviour {
	/// <summary>
	/// One shelf entry set in the Inspector. Its index in itemShelf matches the sprite at the same
	/// index in shelf and the numbered ItemShelf object in the scene hierarchy.
	/// </summary>
	[System.Serializable]
	public class ItemShelf{
		public string itemName;
		public int itemPrice;
		public PlayerRank unlockRank;
	}

	public TweenAlpha shopAlpha;
	public List<ItemShelf> itemShelf;
	public List<UISprite> shelf;
	public UILabel currentGold;
	public PlayerAvatar pAvatar;
	public GameObject confirmWindow;
	public GameObject replaceWindow;
	public UISprite replaceI;
	public UISprite replaceII;
	public UISprite replaceIII;
	
	/// <summary>
	/// Name and price of the last shelf picked; all later confirm, buy and replace steps read these
	/// two fields.
	/// </summary>
	public string currentItemBuy;
	public int currentPriceBuy;
	public NpcMessage npcMessage;

	/// <summary>
	/// 0-based index of the item slot picked in the replace window; read by BuyItemReplace.
	/// </summary>
	private int replaceNumber;
	private CharacterBehavior charBehavior;
	/// <summary>
	/// True only when OpenShop disabled the controller. CloseShop re-enables it only in that case,
	/// and repeated OpenShop calls disable it just once.
	/// </summary>
	private bool manualOpen;


	/// <summary>
	/// Both components come from the object tagged "Player"; SetItemToShelf and BuyItem depend on
	/// them.
	/// </summary>
	void Start(){
		pAvatar = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerAvatar> ();
		charBehavior = GameObject.FindGameObjectWithTag ("Player").GetComponent<CharacterBehavior> ();
	}

	public void SetItemToShelf(){
		// Object paths are built from the index: i = 0 gives "ItemShelf01" and i = 7 gives
		// "ItemShelf08". Each entry therefore needs a matching object under "UI Root/Shop/Grid".
		for (int i=0; i<itemShelf.Count; i++) {
			// Ranks are compared with <=, so an item unlocks at its own rank and at every rank
			// above it.
			if(itemShelf[i].unlockRank <= pAvatar.playerRank){
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Icon Item").GetComponent<UI2DSprite>().enabled = true;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Icon Item").GetComponent<UI2DSprite>().sprite2D = DataItem.Instance.ConvertNameToIconHigh(itemShelf[i].itemName);
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Label").GetComponent<UILabel>().text = itemShelf[i].itemName;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Buy Button").GetComponent<UISprite>().enabled = true;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Buy Button/Label").GetComponent<UILabel>().enabled = true;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Buy Button/Sprite").GetComponent<UISprite>().enabled = true;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Buy Button/Label").GetComponent<UILabel>().text = itemShelf[i].itemPrice.ToString();
				shelf[i].GetComponentInChildren<UILabel>().text = itemShelf[i].itemName;
				shelf[i].spriteName = "frame_item";
			}
			else{
				// A locked shelf clears the name, hides the icon, the buy button and its label and
				// price, and shows the lock frame.
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Label").GetComponent<UILabel>().text = string.Empty;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Icon Item").GetComponent<UI2DSprite>().enabled = false;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Buy Button").GetComponent<UISprite>().enabled = false;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Buy Button/Label").GetComponent<UILabel>().enabled = false;
				GameObject.Find("UI Root/Shop/Grid/ItemShelf0"+(i+1).ToString()+"/Buy Button/Sprite").GetComponent<UISprite>().enabled = false;
				shelf[i].spriteName ="frame_item_lock";
			}
		}
	}

	public void UpdateGold(){
		currentGold.text = DataMaterial.Instance.material [DataMaterial.Instance.ConvertNameToIndex ("Gold")].ItemAmount.ToString ();	
	}

	/*******************
   * SET ITEM TO BUY *
   * *****************/
	public void SetItemBuy01(){
		// Each SetItemBuy0N reads one fixed index from 0 to 7, so itemShelf must be long enough
		// for the matching button.
		currentItemBuy = itemShelf [0].itemName;
		currentPriceBuy = itemShelf [0].itemPrice;
	}

	public void SetItemBuy02(){
		currentItemBuy = itemShelf [1].itemName;
		currentPriceBuy = itemShelf [1].itemPrice;
	}

	public void SetItemBuy03(){
		currentItemBuy = itemShelf [2].itemName;
		currentPriceBuy = itemShelf [2].itemPrice;
	}

	public void SetItemBuy04(){
		currentItemBuy = itemShelf [3].itemName;
		currentPriceBuy = itemShelf [3].itemPrice;
	}

	public void SetItemBuy05(){
		currentItemBuy = itemShelf [4].itemName;
		currentPriceBuy = itemShelf [4].itemPrice;
	}

	public void SetItemBuy06(){
		currentItemBuy = itemShelf [5].itemName;
		currentPriceBuy = itemShelf [5].itemPrice;
	}

	public void SetItemBuy07(){
		currentItemBuy = itemShelf [6].itemName;
		currentPriceBuy = itemShelf [6].itemPrice;
	}

	public void SetItemBuy08(){
		currentItemBuy = itemShelf [7].itemName;
		currentPriceBuy = itemShelf [7].itemPrice;
	}

	/**********************
       * CONFIRM WINDOW *
       * ********************/

	public void CallConfirmWindow(){
		SoundManagerA.Instance.PlayingSound ("Touch");	
		// Gold below the price shows message lock 0 instead of the confirm window; gold equal to
		// the price is enough to proceed.
		if (DataMaterial.Instance.material [DataMaterial.Instance.ConvertNameToIndex ("Gold")].ItemAmount < currentPriceBuy) {
						npcMessage.SetMessageLock (0);
						ControlMessageBox.Instance.clearMessage = true;
						ControlMessageBox.Instance.StartMessage ();
				} else {
						confirmWindow.SetActive (true);
						GameObject.Find ("UI Root/Shop/Confirm Window/Label Item Name").GetComponent<UILabel> ().text = currentItemBuy;
				}
	}

	public void BuyItem(){
		// BuyItem does not check gold again and relies on CallConfirmWindow. "Reset Status" is a
		// service, not an item: gold is deducted and the character's status is reset, and nothing
		// is added to the item slots.
		if (currentItemBuy == "Reset Status") {
			SoundManagerA.Instance.PlayingSound("Buy");
			DataMaterial.Instance.material [DataMaterial.Instance.ConvertNameToIndex ("Gold")].ItemAmount -= currentPriceBuy;
			UpdateGold ();
			confirmWindow.SetActive (false);
			ControlMessageBox.Instance.clearMessage = true;
			npcMessage.SetMessageLock(3);
			ControlMessageBox.Instance.StartMessage ();		
			charBehavior.ResetStatus();		
				} else if (DataItem.Instance.AddItemToSlotShop (currentItemBuy)) {
			SoundManagerA.Instance.PlayingSound("Buy");
						DataMaterial.Instance.material [DataMaterial.Instance.ConvertNameToIndex ("Gold")].ItemAmount -= currentPriceBuy;
						UpdateGold ();
						confirmWindow.SetActive (false);
						ControlMessageBox.Instance.clearMessage = true;
						npcMessage.SetMessageLock(1);
						ControlMessageBox.Instance.StartMessage ();
				} else {
			// No slot was free, so nothing is charged. The message starts with specialCode
			// "Replace Window" set on ControlMessageBox.
			SoundManagerA.Instance.PlayingSound("Touch");
						confirmWindow.SetActive(false);
						ControlMessageBox.Instance.clearMessage = true;
						npcMessage.SetMessageLock(2);
						ControlMessageBox.Instance.specialCode = "Replace Window";
						ControlMessageBox.Instance.StartMessage();	
				}
	}

	/**********************
   * CONFIRM REPLACE *
   * ********************/

	public void SetReplaceToSlotI(){
		// Each SetReplaceToSlot method turns its own button green and the others gray, refreshes
		// the slots, previews the item in that slot, shows the confirm button and stores the slot
		// index.
		SoundManagerA.Instance.PlayingSound ("Replace");
		replaceI.spriteName = "btn_basic_green";
		replaceII.spriteName = "btn_basic_gray";
		replaceIII.spriteName = "btn_basic_gray";
		DataItem.Instance.CheckSlotItemShop ();
		DataItem.Instance.MatchIconToSlotShop (currentItemBuy, 0);
					
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button").GetComponent<UISprite> ().enabled = true;
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button/Text").GetComponent<UILabel> ().enabled = true;
		replaceNumber = 0;
	}

	public void SetReplaceToSlotII(){
		SoundManagerA.Instance.PlayingSound ("Replace");
		replaceI.spriteName = "btn_basic_gray";
		replaceII.spriteName = "btn_basic_green";
		replaceIII.spriteName = "btn_basic_gray";
		DataItem.Instance.CheckSlotItemShop ();
		DataItem.Instance.MatchIconToSlotShop (currentItemBuy, 1);
		
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button").GetComponent<UISprite> ().enabled = true;
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button/Text").GetComponent<UILabel> ().enabled = true;
		replaceNumber = 1;
	}
	
	public void SetReplaceToSlotIII(){
		SoundManagerA.Instance.PlayingSound ("Replace");
		replaceI.spriteName = "btn_basic_gray";
		replaceII.spriteName = "btn_basic_gray";
		replaceIII.spriteName ="btn_basic_green";
		DataItem.Instance.CheckSlotItemShop ();
		DataItem.Instance.MatchIconToSlotShop (currentItemBuy, 2);
		
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button").GetComponent<UISprite> ().enabled = true;
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button/Text").GetComponent<UILabel> ().enabled = true;
		replaceNumber = 2;
	}

	public void CancelConfirmWindow(){
		SoundManagerA.Instance.PlayingSound ("Cancel");	
		confirmWindow.SetActive (false);
	}

	public void CallReplaceWindow(){
		// Hides the confirm button until a SetReplaceToSlot method shows it again.
		replaceWindow.SetActive (true);
		DataItem.Instance.CheckSlotItemShop ();
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button").GetComponent<UISprite> ().enabled = false;
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button/Text").GetComponent<UILabel> ().enabled = false;
	}

	public void CancelReplaceWindow(){
		SoundManagerA.Instance.PlayingSound ("Cancel");
		replaceI.spriteName = "btn_basic_gray";
		replaceII.spriteName = "btn_basic_gray";
		replaceIII.spriteName = "btn_basic_gray";
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button").GetComponent<UISprite> ().enabled = false;
		GameObject.Find ("UI Root/Shop/Replace Window/Confirm Button/Text").GetComponent<UILabel> ().enabled = false;
		replaceWindow.SetActive (false);
	}

	/// <summary>
	/// Puts currentItemBuy into slot replaceNumber, charges the price, and shows message lock 1,
	/// the same message as a normal purchase.
	/// </summary>
	public void BuyItemReplace(){
		SoundManagerA.Instance.PlayingSound("Buy");
		DataItem.Instance.ReplaceItem (currentItemBuy, replaceNumber);
		DataMaterial.Instance.material [DataMaterial.Instance.ConvertNameToIndex ("Gold")].ItemAmount -= currentPriceBuy;
		UpdateGold ();	
		replaceWindow.SetActive (false);
		npcMessage.SetMessageLock (1);
		ControlMessageBox.Instance.clearMessage = true;
		ControlMessageBox.Instance.StartMessage ();
		
	}
	
	/**********************
   * OPEN SHOP *
   * ********************/

	public void OpenShop(){
		if (!manualOpen) {
			ControlGUI.Instance.ManageController(false);
			manualOpen = true;
				}	
		UpdateGold();
		SetItemToShelf ();
		shopAlpha.PlayForward ();
	}

	public void CloseShop(){
		if (manualOpen) {
			ControlGUI.Instance.ManageController (true);
			manualOpen = false;
				}
		SoundManagerA.Instance.PlayingSound ("Cancel");	
		// Resets the message of the object tagged "NPC-Grey", so that object must exist when the
		// shop closes.
		GameObject.FindGameObjectWithTag ("NPC-Grey").GetComponent<NpcMessage> ().SetMessage ();
		shopAlpha.PlayReverse ();
	}
}
