using UnityEngine;
using Xunit;

public class TownTests
{
	public TownTests() { World.Reset(); }

	[Fact]
	public void HubStartSpawnsTheDataObjectsOnce()
	{
		World.Player();
		World.Make<SettingPrefStart>("Setting");
		Assert.NotNull(GameObject.Find("Level"));
		foreach (string name in new[] { "DataMaterial", "DataMagic", "DataQuest", "DataNPC", "DataFairy", "UI Root" })
			Assert.True(GameObject.Find(name) != null, name);
		Assert.Equal("Gold", DataMaterial.Instance.material[0].materialName);
		Assert.Equal("Fairy Dust", DataMaterial.Instance.material[34].materialName);
		Assert.Equal("Fireball", DataMagic.Instance.activeMagic[0].magicName);
		Assert.Equal(51, DataQuest.Instance.dataQuest.Count);
		Assert.Equal(new[] { "Ireen", "Luke", "Edward", "Mira", "Kite", "Helen" }, DataNPC.Instance.npcData.ConvertAll(n => n.name));
		Assert.Equal(8001, DataFairy.Instance.fairyData[0].fairyID);
		Assert.False(VariableStatic.isSpawnPref);

		DataMagic first = DataMagic.Instance;
		World.Make<SettingPrefStart>("Setting");
		EngineHost.Step();
		Assert.Single(Object.FindObjectsOfType<DataMagic>());
		Assert.Same(first, DataMagic.Instance);
	}
}
