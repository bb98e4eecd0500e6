/*
 * Runs the whole partner feature as one scenario. Ireen is invited through her dialogue, then her
 * friendship is raised with materials from the partner menu. A spell is swapped into a partner
 * slot, the partner is dismissed, town partners are unlocked by rank, and finally one partner
 * replaces another. Each step builds only the UI objects it touches, then advances the engine a
 * frame or a span of seconds with EngineHost. Singletons such as DataNPC, DataMaterial and
 * ControlMessageBox carry state from step to step, so the steps must keep their order.
 */
using UnityEngine;
using Xunit;

public class PartnerTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this Reset runs before every test and no
	/// singleton state leaks between them.
	/// </summary>
	public PartnerTests() { World.Reset(); }


	[Fact]
	public void APartnerIsInvitedGivenGiftsForFriendshipAndLeaves()
	{
		CharacterBehavior player = World.Town();
		Transform ui = GameObject.Find("UI Root").transform;
		PartnerDecision decision = World.Build<PartnerDecision>("Partner Decision", null, ui);
		// The menu gets three active icons, a level-up label with three tweens, five hearts and
		// four upgrade rows; its own NpcMessage holds the one "Thank you!" line the test expects
		// after an upgrade.
		MenuPartner menu = World.Build<MenuPartner>("Partner Menu", m =>
		{
			foreach (UISprite icon in new[] { m.active01, m.active02, m.active03 })
			{
				icon.gameObject.AddComponent<SetReplaceMagic>();
				World.Child(icon, "Label").AddComponent<UILabel>();
			}
			foreach (System.Type tween in new[] { typeof(TweenAlpha), typeof(TweenScale), typeof(TweenPosition) }) m.textLevelup.AddComponent(tween);
			for (int i = 0; i < 5; i++) m.heart.Add(World.Child(m, "Heart" + i).AddComponent<UISprite>());
			for (int i = 0; i < 4; i++)
			{
				m.iconUpgrade.Add(World.Child(m, "Upgrade" + i).AddComponent<UISprite>());
				m.descriptUpgrade.Add(World.Child(m, "Detail" + i).AddComponent<UILabel>());
			}
			m._npcMessage = m.gameObject.AddComponent<NpcMessage>();
			m._npcMessage.messageSet.Add(World.Line("Ireen", "Thank you!"));
		}, ui);
		ManageMagicListNPC spells = World.Build<ManageMagicListNPC>("Partner Spells", l =>
		{
			l.menu = menu;
			l.selectMagic.AddComponent<UISprite>();
			World.Child(l.selectMagic.transform, "Ring").AddComponent<ParticleSystem>().gameObject.AddComponent<SettingRingColor>();
			for (int i = 0; i < 4; i++) l.magicList.Add(World.Child(l, "Entry" + i).AddComponent<UISprite>().gameObject.AddComponent<SetReplaceMagic>());
		}, ui);
		// Ireen's FriendshipLog holds five lines, and at zero friendship the test expects its
		// first line, "Friendship 0", to be shown.
		NpcMessage ireen = World.Build<NpcMessage>("Ireen", n =>
		{
			n.npcID = 3001;
			n.transform.localScale = new Vector3(-1, 1, 1);
			n.npcName = "Ireen";
			n.messageSet.Add(World.Line("Ireen", "Hi.", "Leave", "End"));
			FriendshipLog log = n.gameObject.AddComponent<FriendshipLog>();
			for (int i = 0; i < 5; i++) log.messageSet.Add(World.Line("Ireen", "Friendship " + i, "Leave", "End"));
		});
		EngineHost.Step();

		// With no partner set, entering Ireen's trigger is expected to turn her first decision
		// into "Invite"; it reads "Leave" once she is the partner and "Invite" again after
		// dismissal.
		World.Enter(ireen, player);
		Assert.Equal("Invite", ireen.messageSet[0].decisionI);
		ControlMessageBox.Instance.InteractOBJ();
		EngineHost.Step();
		Assert.Equal("Friendship 0", ControlMessageBox.Instance.messageText.text);
		ControlMessageBox.Instance.DecisionButtonI();
		EngineHost.Run(1f);
		// After the invite, DataNPC holds her ID, and spell slot 0 holds 2001.
		Assert.Equal(3001, DataNPC.Instance.npcID);
		Assert.Equal(2001, DataNPC.Instance.magicSlot[0]);
		Assert.Equal("Leave", ireen.messageSet[0].decisionI);

		DataMaterial data = DataMaterial.Instance;
		menu.OpenMenu();
		Assert.Equal("Fireball", menu.active01.spriteName);
		Assert.Equal("Heart-Full", menu.heart[0].spriteName);
		// The menu names its three required materials only after OpenMenu; 50 of each are given so
		// the upgrade has enough, and the first name is kept to check what was spent.
		string first = menu.requireMat1;
		data.AddItem(first, 50);
		data.AddItem(menu.requireMat2, 50);
		data.AddItem(menu.requireMat3, 50);
		menu.SetMaterialToText();
		menu.Upgrade();
		EngineHost.Run(1f);
		Assert.Equal("Thank you!", ControlMessageBox.Instance.messageText.text);
		ControlMessageBox.Instance.DecisionButtonI();
		EngineHost.Run(1f);
		// Friendship rises by half steps: one upgrade moves it to 1.5 and half-fills heart[1], and
		// the next one moves it to 2.
		Assert.Equal(1.5f, DataNPC.Instance.npcData[0].friendShip);
		Assert.Equal(50 - menu.amountMat1, data.ConvertNameToAmout(first));
		Assert.Equal("Heart-Half", menu.heart[1].spriteName);
		menu.Upgrade();
		EngineHost.Run(1f);
		Assert.Equal(2f, DataNPC.Instance.npcData[0].friendShip);
		// Worked value: 100 + FloorToInt(100 * 0.1) = 110 spell damage at friendship 2.
		Assert.Equal(100 + Mathf.FloorToInt(100 * (10 * 0.01f)), DataNPC.Instance.npcData[0].spellDamage);

		// 2012 is added to the partner's learned list so the list opened for slot 1 has an entry
		// for it at index 1.
		DataNPC.Instance.npcData[0].magicList.Add(2012);
		spells.SettingMagicNPC(1, 0);
		spells.magicList[1].SelectMagicNPC();
		spells.ReplaceMagic();
		Assert.Equal(2012, DataNPC.Instance.magicSlot[1]);
		Assert.Equal("Power Punch", menu.active02.spriteName);

		// Dismissing through the decision window clears the partner ID and slot 0 back to 0.
		decision.OpenWindow();
		decision.ConfirmRemove();
		Assert.Equal(0, DataNPC.Instance.npcID);
		Assert.Equal(0, DataNPC.Instance.magicSlot[0]);
		Assert.Equal("Invite", ireen.messageSet[0].decisionI);

		// All eight partner objects are hidden first, so the asserts after SetNPC(Rank3) show only
		// what SetNPC turned on: Mira on, Kite off, and fairy dust drops enabled.
		ManagePartnerNPC town = World.Build<ManagePartnerNPC>("Partners");
		foreach (GameObject npc in new[] { town.luke, town.ireen, town.mira, town.edward, town.helen, town.kite, town.leo, town.gacha }) npc.SetActive(false);
		town.SetNPC(PlayerRank.Rank3);
		Assert.True(town.mira.activeSelf);
		Assert.False(town.kite.activeSelf);
		Assert.True(DataFairy.Instance.enableDropDust);

		// An Invite on the second button, with a partner already there, asks to replace it.
		World.Enter(ireen, player);
		ControlMessageBox.Instance.InteractOBJ();
		EngineHost.Step();
		ControlMessageBox.Instance.DecisionButtonI();
		EngineHost.Run(1f);
		NpcMessage luke = World.Build<NpcMessage>("Luke", n =>
		{
			n.npcID = 3002;
			n.transform.localScale = new Vector3(-1, 1, 1);
			n.messageSet.Add(World.Line("Luke", "Hey.", "End", "Leave"));
			n.gameObject.AddComponent<FriendshipLog>().messageSet.Add(n.messageSet[0]);
		});
		EngineHost.Step();
		// Ireen's trigger is left first, so only Luke's is entered when the box is opened.
		World.Exit(ireen, player);
		World.Enter(luke, player);
		ControlMessageBox.Instance.InteractOBJ();
		EngineHost.Step();
		// While Ireen is the partner, button II on Luke does not swap partners at once; it only
		// sets isReplace, and the swap happens on ConfirmRemove.
		ControlMessageBox.Instance.DecisionButtonII();
		Assert.Equal(3001, DataNPC.Instance.npcID);
		Assert.True(decision.isReplace);
		decision.ConfirmRemove();
		Assert.Equal(3002, DataNPC.Instance.npcID);
	}
}
