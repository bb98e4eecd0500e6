/*
 * Covers the title menu and the hub's save paths. Title builds a load menu with three slot labels
 * over a SaveData, and Creation adds the character preview and the creation panel. The tests walk
 * through creation, save and continue across a session reset, save-and-quit, a save point, and a
 * full save-load round trip through the prefs file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using Xunit;

public class TitleTests
{
	public TitleTests() { World.Reset(); }

	/// <summary>
	/// There is one label per save slot, and the slot index also suffixes the pref keys, as in
	/// pName2.
	/// </summary>
	static LoadDataMenu Title()
	{
		World.Sound();
		World.Make<SaveData>("SaveData");
		return World.Build<LoadDataMenu>("Load Menu", m =>
		{
			for (int i = 0; i < 3; i++) m.slotText.Add(World.Child(m, "Slot" + i).AddComponent<UILabel>());
		});
	}

	static CreateCharacter Creation(LoadDataMenu menu)
	{
		// The preview is built inactive and switched on only after createMode and its tag are set,
		// so whatever runs on activation already sees both.
		var look = new GameObject("Preview");
		look.SetActive(false);
		look.AddComponent<SpriteRenderer>(); look.AddComponent<Animator>();
		PlayerAvatar avatar = look.AddComponent<PlayerAvatar>();
		avatar.createMode = true;
		look.tag = "Player";
		look.SetActive(true);
		return World.Build<CreateCharacter>("Create", c =>
		{
			c.loadMenu = menu;
			c.pAvatar = avatar;
			c.faceScript = c.gameObject.AddComponent<UISprite>().gameObject.AddComponent<UpdateFace>();
		});
	}

	[Fact]
	public void CreationSpendsFivePointsAndWritesTheSlot()
	{
		LoadDataMenu menu = Title();
		CreateCharacter create = Creation(menu);
		EngineHost.Step();
		menu.SelectSlot(2);
		menu.NewGame();
		Assert.True(menu.createPanel.activeSelf);
		Assert.Equal(2, VariableStatic.currentSlot);

		// Trace from the defaults 50/25/5/5/5: DecreaseHP leaves HP at 50, then HP, MP, AT, DF and
		// MG take the five points, giving 55/28/6/6/6; the second MG finds no points left, so MG
		// stays at 6.
		create.ResetDefault();
		create.DecreaseHP();
		Assert.Equal(50, create.upgradeHP);
		create.UpgradeHP();
		create.UpgradeMP();
		create.UpgradeAT();
		// Confirming with points still unspent opens the warning instead of the confirm window.
		create.ConfirmCreate();
		Assert.True(create.warningWindow.activeSelf);
		create.ConfirmWarning();
		create.UpgradeDF();
		create.UpgradeMG();
		create.UpgradeMG();
		Assert.Equal(6, create.upgradeMG);
		Assert.Equal("0", create.pointRemainText.text);
		// One step of NextGendar gives Gendar 1, which the hub reads back as Female.
		create.NextGendar();
		create.ConfirmCreate();
		Assert.True(create.confirmWindow.activeSelf);
		create.ConfirmCreate2();

		Assert.Equal("Hero", PlayerPrefs.GetString("pName2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Gendar2"));
		Assert.Equal(new[] { 55, 28, 6, 6, 6 }, new[] { "pHP2", "pMP2", "pAT2", "pDF2", "pMG2" }.Select(PlayerPrefs.GetInt));
		// The default of 9 shows the key was written as 0 and is not merely absent.
		Assert.Equal(0, PlayerPrefs.GetInt("IntroPass2", 9));
		EngineHost.Run(3.2f);
		Assert.Equal(new[] { "Intro" }, SceneManager.Requests);

		// A fresh hub takes its stats from slot 2's keys, not from the prefab's 50/25/5/5/5.
		CharacterBehavior player = World.Town();
		Assert.Equal(new[] { 55, 28, 6, 6, 6 }, new[] { player.mainStat.hp, player.mainStat.mp, player.mainStat.at, player.mainStat.df, player.mainStat.mg });
		Assert.Equal(PlayerSex.Female, player.GetComponent<PlayerAvatar>().gender);
	}

	[Fact]
	public void ContinueRestoresTheSavedGameInANewSession()
	{
		VariableStatic.currentSlot = 2;
		CharacterBehavior player = World.Town();
		SaveData.Instance.MiniSave("Hero", 0, 0, 50, 25, 5, 5, 5);
		player.level = 4;
		player.mainStat.at = 9;
		player.statusPoint = 3;
		DataMaterial.Instance.material[0].ItemAmount = 750;
		DataMagic.Instance.activeMagic[1].isLearn = true;
		VariableStatic.tutorialPart = 5;
		SaveMenu save = GameObject.Find("UI Root/Save Menu").GetComponent<SaveMenu>();
		save.OpenWindow();
		save.Save();
		EngineHost.Run(4f);
		Assert.Equal(1, PlayerPrefs.GetInt("IntroPass2"));

		// Starts a new session that keeps the prefs file but resets everything else, including
		// VariableStatic.
		World.Reset(keepSaves: true);
		LoadDataMenu menu = Title();
		EngineHost.Step();
		Assert.Equal("Hero", menu.slotText[2].text);
		// Slot 0 was never saved, so it shows a fixed text rather than a name.
		Assert.Equal("ว่าง", menu.slotText[0].text);
		menu.SelectSlot(2);
		Assert.True(menu.continueButton.activeSelf);
		Assert.False(menu.newGameButton.activeSelf);
		menu.ContinueGame();
		EngineHost.Run(3.2f);
		Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
		Assert.Equal("School", VariableStatic.nextWarp);
		Assert.True(VariableStatic.loadGame);

		player = World.Town();
		// Building the hub consumes the loadGame flag while it applies the saved values.
		Assert.False(VariableStatic.loadGame);
		Assert.Equal(4, player.level);
		Assert.Equal(9, player.mainStat.at);
		Assert.Equal(3, player.statusPoint);
		Assert.Equal(750, DataMaterial.Instance.material[0].ItemAmount);
		Assert.True(DataMagic.Instance.activeMagic[1].isLearn);
		Assert.Equal(5, VariableStatic.tutorialPart);
	}

	[Fact]
	public void SaveAndQuitGoesBackToTheTitle()
	{
		CharacterBehavior player = World.Town();
		SaveExitMenu exit = GameObject.Find("UI Root/Save Exit Menu").GetComponent<SaveExitMenu>();
		exit.OpenWindow();
		Assert.False(GameManager.Instance.CanMove);
		// Save is pressed twice; the slot is still written, and the return to the title through
		// the loading scene is requested with destroyAll set.
		exit.Save();
		exit.Save();
		EngineHost.Run(8f);
		Assert.Equal(1, PlayerPrefs.GetInt("DataSave0"));
		Assert.Contains("LoadingScene", SceneManager.Requests);
		Assert.Equal("TitleScene", VariableStatic.nextWarp);
		Assert.True(VariableStatic.destroyAll);
	}

	[Fact]
	public void ASavePointSavesAndCanSendThePlayerBackToSchool()
	{
		CharacterBehavior player = World.Town();
		GameObject point = World.Make<SaveEvent>("Save Point").gameObject;
		// Entering the trigger and then interacting opens the save menu and freezes the player.
		point.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
		ControlMessageBox.Instance.InteractOBJ();
		SaveMenu save = GameObject.Find("UI Root/Save Menu").GetComponent<SaveMenu>();
		Assert.False(GameManager.Instance.CanMove);
		save.returnToSchool = true;
		save.Save();
		EngineHost.Run(4f);
		Assert.Equal(1, PlayerPrefs.GetInt("DataSave0"));
		// After the first Run(4f) the controller is still in town mode; the School request comes
		// only within the next one.
		Assert.Equal(ButtonController.ControllerMode.TownMode, ButtonController.Instance.controlMode);
		EngineHost.Run(4f);
		Assert.Contains("School", SceneManager.Requests);
	}

	[Fact]
	public void LoadDataRestoresEveryValueSaveWrites()
	{
		CharacterBehavior player = World.Town();
		SaveData.Instance.MiniSave("Hero", 1, 2, 60, 28, 6, 6, 5);
		player.level = 3; player.totalExp = 321; player.playTime = 42; player.equipStat.elementEnchance.fireEnchance = 0.2f;
		DataMaterial.Instance.material[5].ItemAmount = 7;
		DataMagic.Instance.passiveMagic[2].selectMagic = DataMagic.SelectMagic.Slot2;
		DataQuest.Instance.dataQuest[3].starGet = 2;
		DataNPC.Instance.npcData[1].friendShip = 3;
		DataFairy.Instance.fairyData[4].fairyLv = 2;
		VariableStatic.violaPart2 = true;
		SaveData.Instance.Save();
		// This snapshot of everything Save writes is the reference for the round trip.
		var saved = System.IO.File.ReadAllText(PlayerPrefs.FilePath);

		player.level = 9; player.totalExp = 0; player.playTime = 0; player.equipStat.elementEnchance.fireEnchance = 0;
		DataMaterial.Instance.material[5].ItemAmount = 0;
		DataMagic.Instance.passiveMagic[2].selectMagic = DataMagic.SelectMagic.None;
		DataQuest.Instance.dataQuest[3].starGet = 0;
		DataNPC.Instance.npcData[1].friendShip = 1;
		DataFairy.Instance.fairyData[4].fairyLv = 0;
		VariableStatic.violaPart2 = false;
		// LoadData followed by Save must reproduce the snapshot text exactly, so any value Save
		// writes but LoadData skips shows up as a difference.
		SaveData.Instance.LoadData();
		SaveData.Instance.Save();
		Assert.Equal(saved, System.IO.File.ReadAllText(PlayerPrefs.FilePath));
		Assert.Equal(3, player.level);

		// Clearing another slot leaves this one's keys.
		SaveData.Instance.DeleteData(1);
		Assert.Equal(saved, System.IO.File.ReadAllText(PlayerPrefs.FilePath));
	}
}
