/*
 * Builds a magic shop with one fire board of two spells, where the second lists the first as its
 * child. It checks that learning costs stones and gold, that the spell is marked learned only
 * after a delay, and that the dependent spell then becomes learnable. Opening the shop sets each
 * node's condition, and a SoulBoard collider entering the trigger picks the board.
 */
using UnityEngine;
using Xunit;

public class MagicShopTests
{
	public MagicShopTests() { World.Reset(); }

	/// <summary>
	/// Each node becomes a child of the board and is added to its magicList. The spells given in
	/// before are stored as childMagic.
	/// </summary>
	static MagicCondition Node(ManageMagicBoard board, int id, ConditionLearn cost, params MagicCondition[] before)
	{
		MagicCondition node = World.Child(board, "Node" + id).AddComponent<MagicCondition>();
		node.gameObject.AddComponent<UISprite>();
		node.magicID = id;
		node.magicType = MagicCondition.MagicType.Active;
		node.conditionLearn = cost;
		node.canLearn = Color.white;
		node.cantLearn = Color.gray;
		node.childMagic.AddRange(before);
		board.magicList.Add(node);
		return node;
	}

	[Fact]
	public void ASpellIsLearnedForItsStonesAndGold()
	{
		World.Town();
		MagicShop shop = World.At<NpcMessage>("UI Root/Magic Shop").gameObject.AddComponent<MagicShop>();
		World.Wire(shop);
		foreach (string text in new[] { "Hello", "Learned!", "Not enough materials." })
			shop.GetComponent<NpcMessage>().messageSet.Add(World.Line("Viola", text));
		for (int i = 0; i < 3; i++) shop.cautionText.Add(new MagicShop.CautionText { textEN = "caution" + i });
		shop.selectParticle.AddComponent<ParticleSystem>();
		shop.selectParticle.AddComponent<SettingRingColor>();
		World.Child(shop.selectMagicIcon, "Ring").AddComponent<ParticleSystem>().gameObject.AddComponent<SettingRingColor>();
		ManageMagicBoard fire = World.Make<ManageMagicBoard>("Fire Board", shop.transform);
		shop.magicBoard.Add(fire);
		MagicCondition fireball = Node(fire, 2001, ConditionLearn.Lv1);
		MagicCondition inferno = Node(fire, 2101, ConditionLearn.Special1, fireball);
		MPageMagic pages = World.Build<MPageMagic>("Pages", p =>
		{
			for (int i = 0; i < 7; i++)
			{
				p.pageSprite.Add(World.Child(p, "Page" + i).AddComponent<UISprite>());
				p.isSelect.Add(World.Child(p, "Selected" + i).AddComponent<UISprite>());
			}
		});
		TriggerSoulBoard soul = World.Build<TriggerSoulBoard>("Soul", t => t.mPageMagic = pages);
		DataMaterial data = DataMaterial.Instance;
		VariableStatic.languageSet = 1;
		EngineHost.Step();

		shop.OpenMagicShop();
		Assert.Equal(MagicCondition.ConditionType.CanLearn, fireball.condition);
		Assert.Equal(MagicCondition.ConditionType.CantLearn, inferno.condition);
		// A BoxCollider tagged SoulBoard is sent into the trigger. That selects the first page and
		// shows the learn button.
		var board = new GameObject("FireBoard", typeof(BoxCollider)) { tag = "SoulBoard" };
		soul.SendMessage("OnTriggerEnter", board.GetComponent<Collider>());
		Assert.True(pages.isSelect[0].enabled);
		Assert.True(shop.learnButton.activeSelf);
		// With no stones, the requirement label shows 0 of the 4 needed.
		Assert.Equal("Fire Stone I    (0/4)", shop.materialReqLabel1.text);

		shop.LearnMagic();
		EngineHost.Step();
		// Learning with too few stones shows the materials reply and leaves the spell unlearned.
		Assert.Equal("Not enough materials.", ControlMessageBox.Instance.messageText.text);
		ControlMessageBox.Instance.DecisionButtonI();
		EngineHost.Run(1f);
		Assert.False(DataMagic.Instance.activeMagic[0].isLearn);

		// With 5 stones and 250 gold, learning takes 4 stones and 200 gold, leaving 1 and 50. The
		// spell is marked learned only after 1.1 s, which also makes inferno learnable.
		data.material[data.ConvertNameToIndex("Fire Stone I")].ItemAmount = 5;
		data.material[0].ItemAmount = 250;
		fireball.SelectMagic();
		shop.LearnMagic();
		Assert.Equal(1, data.material[data.ConvertNameToIndex("Fire Stone I")].ItemAmount);
		Assert.Equal(50, data.material[0].ItemAmount);
		Assert.Equal("50", shop.currentGold.text);
		Assert.False(DataMagic.Instance.activeMagic[0].isLearn);
		EngineHost.Run(1.1f);
		Assert.True(DataMagic.Instance.activeMagic[0].isLearn);
		Assert.Equal(MagicCondition.ConditionType.AlreadyLearn, fireball.condition);
		Assert.Equal(MagicCondition.ConditionType.CanLearn, inferno.condition);
		Assert.Equal("Learned!", ControlMessageBox.Instance.messageText.text);
	}
}
