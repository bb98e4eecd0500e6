/*
 * Checks NPC dialogue and the item shop. The dialogue test covers name and sex codes, tutorial
 * pictures and choice buttons, and a "Shop" choice that opens the shop. The shop test covers
 * buying with gold into a free slot, refusing when gold runs short, and offering a replace window
 * when the slots are full. It also covers the Reset Status item refunding spent points.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	public ShopTests() { World.Reset(); }


	// The shop's window under UI Root, its shelves as the scene names them, and its keeper.
	static ShopMenu Shop()
	{
		NpcMessage grey = World.Build<NpcMessage>("Grey", n =>
		{
			n.npcName = "Grey";
			foreach (string text in new[] { "Not enough gold.", "Thank you!", "Your bag is full.", "Your points are back." }) n.messageSet.Add(World.Line("Grey", text));
		});
		// Grey is tagged so the shop can be paired with its keeper; the four lines are the only
		// messages the shop tests read back.
		grey.tag = "NPC-Grey";
		World.At("UI Root/Shop/Confirm Window/Label Item Name").AddComponent<UILabel>();
		World.At<UISprite>("UI Root/Shop/Replace Window/Confirm Button");
		World.At<UILabel>("UI Root/Shop/Replace Window/Confirm Button/Text");
		ShopMenu shop = World.At<ShopMenu>("UI Root/Shop");
		World.Wire(shop);
		shop.npcMessage = grey;
		shop.confirmWindow = World.At("UI Root/Shop/Confirm Window");
		shop.replaceWindow = World.At("UI Root/Shop/Replace Window");
		string[] items = { "Potion", "Reset Status" };
		for (int i = 0; i < items.Length; i++)
		{
			string shelf = "UI Root/Shop/Grid/ItemShelf0" + (i + 1);
			World.At<UI2DSprite>(shelf + "/Icon Item");
			World.At<UILabel>(shelf + "/Label");
			World.At<UISprite>(shelf + "/Buy Button");
			World.At<UILabel>(shelf + "/Buy Button/Label");
			World.At<UISprite>(shelf + "/Buy Button/Sprite");
			shop.shelf.Add(World.At<UISprite>(shelf + "/Frame"));
			World.At<UILabel>(shelf + "/Frame/Name");
			// Shelf 1 sells Potion for 100 and shelf 2 sells Reset Status for 200, both from Rank
			// 5.
			shop.itemShelf.Add(new ShopMenu.ItemShelf { itemName = items[i], itemPrice = 100 * (i + 1), unlockRank = PlayerRank.Rank5 });
		}
		DataItem.Instance.itemData.Add(new DataItem.ItemData { itemName = "Potion" });
		EngineHost.Step();
		return shop;
	}

	[Fact]
	public void TalkingToAnNpcShowsTheLineAndItsChoices()
	{
		CharacterBehavior player = World.Town();
		player.playerName = "Mika";
		ShopMenu shop = Shop();
		CallTutorPic pics = World.Build<CallTutorPic>("Tutor Pics", c => c.tutorPics.Add(World.Child(c, "Pic-Shop")));
		NpcMessage npc = World.Build<NpcMessage>("Teacher", n =>
		{
			n.npcName = "Teacher";
			n.transform.localScale = new Vector3(-1, 1, 1);
			MessageSet first = World.Line("Grey", "Hello [P], tell [S] about the shop.", "Next");
			first.enablePlayerCode = first.enableSexCode = first.richTextEng = first.richTextThai = true;
			first.picCode = "Pic-Shop";
			n.messageSet.Add(first);
			n.messageSet.Add(World.Line("Grey", "What do you need?", "Shop", "End"));
		});
		// With languageSet 1, [P] is expected to become the player name and [S] to become "him".
		VariableStatic.languageSet = 1;

		ControlMessageBox box = ControlMessageBox.Instance;
		// Before any NPC trigger is entered, InteractOBJ shows no text.
		box.InteractOBJ();
		Assert.Empty(box.messageText.text);
		World.Enter(npc, player);
		box.InteractOBJ();
		EngineHost.Step();
		Assert.Equal("Grey", box.messageName.text);
		Assert.Equal("Hello Mika, tell him about the shop.", box.messageText.text);
		// The line's picCode turns on the matching tutorial picture, and a line with one choice
		// shows only the first button.
		Assert.True(pics.tutorPics[0].activeSelf);
		Assert.Equal("Next", box.chooseButton[0].GetComponentInChildren<UILabel>().text);
		Assert.False(box.chooseButton[1].gameObject.activeSelf);
		Assert.False(GameManager.Instance.CanMove);

		box.DecisionButtonI();
		EngineHost.Step();
		Assert.Equal("What do you need?", box.messageText.text);
		Assert.True(box.chooseButton[1].gameObject.activeSelf);
		Assert.Equal("Shop", box.chooseButton[0].GetComponentInChildren<UILabel>().text);
		// Choosing "Shop" fills the shelves after 1.5 s, hides both buttons and empties
		// messageSave, while movement stays blocked.
		box.DecisionButtonI();
		EngineHost.Run(1.5f);
		Assert.Equal("Potion", World.At<UILabel>("UI Root/Shop/Grid/ItemShelf01/Label").text);
		Assert.False(box.chooseButton[0].gameObject.activeSelf);
		Assert.False(box.chooseButton[1].gameObject.activeSelf);
		Assert.Empty(box.messageSave);
		Assert.False(GameManager.Instance.CanMove);
	}

	[Fact]
	public void TheItemShopSellsForGoldIntoAFreeSlot()
	{
		CharacterBehavior player = World.Town();
		ShopMenu shop = Shop();
		DataMaterial gold = DataMaterial.Instance;
		// 150 gold buys the 100 Potion into slot 0 and leaves 50. The next confirm is refused with
		// Grey's "Not enough gold." and the window stays closed.
		gold.material[0].ItemAmount = 150;
		shop.OpenShop();
		Assert.Equal("150", shop.currentGold.text);

		shop.SetItemBuy01();
		shop.CallConfirmWindow();
		Assert.True(shop.confirmWindow.activeSelf);
		shop.BuyItem();
		Assert.Equal(50, gold.material[0].ItemAmount);
		Assert.Equal("Potion", DataItem.Instance.slotCode[0]);
		EngineHost.Step();
		Assert.Equal("Thank you!", ControlMessageBox.Instance.messageText.text);

		shop.confirmWindow.SetActive(false);
		shop.CallConfirmWindow();
		Assert.False(shop.confirmWindow.activeSelf);
		EngineHost.Step();
		Assert.Equal("Not enough gold.", ControlMessageBox.Instance.messageText.text);

		gold.material[0].ItemAmount = 1000;
		DataItem.Instance.slotCode[1] = DataItem.Instance.slotCode[2] = "Potion";
		shop.BuyItem();
		Assert.Equal(1000, gold.material[0].ItemAmount);
		Assert.Equal("Replace Window", ControlMessageBox.Instance.specialCode);
		EngineHost.Step();
		ControlMessageBox.Instance.DecisionButtonI();
		EngineHost.Run(1.5f);
		Assert.True(shop.replaceWindow.activeSelf);
		shop.CancelReplaceWindow();
		Assert.False(shop.replaceWindow.activeSelf);
		Assert.False(World.At<UISprite>("UI Root/Shop/Replace Window/Confirm Button").enabled);

		// Reset Status costs 200, so 1000 becomes 800; AT 8 falls back to 5 and refunds 3 points.
		player.mainStat.at = 8;
		player.statusPoint = 0;
		shop.SetItemBuy02();
		shop.BuyItem();
		Assert.Equal(800, gold.material[0].ItemAmount);
		Assert.Equal(3, player.statusPoint);
		Assert.Equal(5, player.mainStat.at);
	}
}
