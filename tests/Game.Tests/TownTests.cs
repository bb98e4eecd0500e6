/*
 * Checks the hub's start-up spawning and the ways the player moves: warps between areas, gates,
 * scene exits, finishing a level and falling into a pit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TownTests
{
	public TownTests() { World.Reset(); }

	[Fact]
	public void HubStartSpawnsTheDataObjectsOnce()
	{
		World.Player();
		World.Make<SettingPrefStart>("Setting");
		// One SettingPrefStart brings the level, the shared data objects and the UI root, and the
		// lookups below check their loaded tables by index.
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
		// A second start in the same session, with a frame to run, leaves the first DataMagic as
		// the only one.
		World.Make<SettingPrefStart>("Setting");
		EngineHost.Step();
		Assert.Single(Object.FindObjectsOfType<DataMagic>());
		Assert.Same(first, DataMagic.Instance);
	}

	[Fact]
	public void WarpsMoveThePlayerBetweenAreasAndScenes()
	{
		CharacterBehavior player = World.Town();
		IndexLevelBound bounds = World.Level("School", "Library");
		// A bound 10 wide around its object gives the RightLimit of 5 that is checked after the
		// warp.
		World.Bound(bounds, "LibraryBounds").size = new Vector2(10, 4);
		LevelEnable areas = LevelEnable.Instance;
		Warp door = World.Build<Warp>("Door", w =>
		{
			w.enableName = "Library";
			w.boundName = "LibraryBounds";
			w.positionWarp.transform.position = new Vector3(30, 2, 0);
		});

		World.Enter(door, player);
		ControlMessageBox.Instance.InteractOBJ();
		Assert.Equal(new Vector3(30, 2, 0), player.transform.position);
		Assert.False(player._isFacingRight);
		Assert.Equal("Library", LevelEnable.Instance.currentLevel);
		// Areas follow the order given to Level: index 0 is School and index 1 is Library.
		Assert.True(areas.levels[1].activeSelf);
		Assert.False(areas.levels[0].activeSelf);
		// Movement stays locked during the transition and comes back by 1.2, once the new bound is
		// in place.
		Assert.False(GameManager.Instance.CanMove);
		EngineHost.Run(1.2f);
		Assert.Equal("LibraryBounds", player.GetComponent<PlayerBounds>().bound.name);
		Assert.Equal(5, bounds.GetComponent<LevelLimits>().RightLimit);
		Assert.True(GameManager.Instance.CanMove);

		ButtonController.Instance.controlMode = ButtonController.ControllerMode.BattleMode;
		GateScript gate = World.Make<GateScript>("Gate");
		// In battle mode, standing in the gate turns on interaction and marks the message box for
		// the gate; leaving it turns interaction off.
		World.Enter(gate, player);
		Assert.True(ButtonController.Instance.interactMode);
		Assert.True(ControlMessageBox.Instance.toGate);
		World.Exit(gate, player);
		Assert.False(ButtonController.Instance.interactMode);

		WarpToScene exit = World.Build<WarpToScene>("Exit", w => { w.sceneName = "Forest"; w.toBattle = true; });
		World.Enter(exit, player);
		Assert.True(ButtonController.Instance.interactMode);
		GameManager manager = GameManager.Instance;
		ControlMessageBox.Instance.InteractOBJ();
		EngineHost.Run(1.5f);
		Assert.Contains("Forest", SceneManager.Requests);

		World.Make<LevelManager>("LevelManager");
		World.Enter(World.Build<FinishLevel>("Finish", f => f.LevelName = "Boss Room"), player);
		World.Enter(World.Make<LevelRestarter>("Pit"), player);
		// The finish asks for Boss Room and the pit then makes one more request, so Boss Room is
		// second to last.
		Assert.Equal("Boss Room", SceneManager.Requests[SceneManager.Requests.Count - 2]);
		EngineHost.Step();
		// The GameManager instance survives these requests and one more frame.
		Assert.Same(manager, GameManager.Instance);
	}
}
