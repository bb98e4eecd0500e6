using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The title's save-slot menu. Each slot label shows the saved name, or that the slot is empty,
/// from the DataSave and pName prefs. Choosing a slot sets VariableStatic.currentSlot; an empty
/// slot offers a new game, which opens the creation panel, and a saved slot offers continue.
/// </summary>
public class LoadDataMenu : MonoBehaviour {

	public List<UILabel> slotText;
	public GameObject slotWindow;
	public GameObject createPanel;
	public GameObject newGameButton;
	public GameObject continueButton;

	AsyncOperation asyncN;
	private bool disablePress;

	void Start()
	{
		UpdateSlotText();
	}

	public void UpdateSlotText()
	{
		for(int i=0; i<slotText.Count; i++)
		{
			if(EncryptedPlayerPrefs.GetInt("DataSave" + i, 0) == 1)
			{
				slotText[i].text = EncryptedPlayerPrefs.GetString("pName" + i, string.Empty);
			}
			else
			{
				if(VariableStatic.languageSet==0)slotText[i].text = "ว่าง";
				else slotText[i].text = "Empty";
			}
		}
	}

	public void SelectSlot(int _slot)
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Touch");
		VariableStatic.currentSlot = _slot;
		bool saved = EncryptedPlayerPrefs.GetInt("DataSave" + _slot, 0) == 1;
		newGameButton.SetActive(!saved);
		continueButton.SetActive(saved);
	}

	public void NewGame()
	{
		if(disablePress)
			return;

		SoundManagerA.Instance.PlayingSound("Confirm");
		slotWindow.SetActive(false);
		createPanel.SetActive(true);
	}

	/// <summary>
	/// Goes through the loading scene to the Intro when the slot has not passed it yet, else to the
	/// School hub, where the player, fresh from the title, reads the slot once the scene is up.
	/// </summary>
	public void ContinueGame()
	{
		if(disablePress || EncryptedPlayerPrefs.GetInt("DataSave" + VariableStatic.currentSlot, 0) == 0)
			return;

		disablePress = true;
		SoundManagerA.Instance.PlayingSound("Confirm");
		VariableStatic.loadGame = true;
		if(EncryptedPlayerPrefs.GetInt("IntroPass" + VariableStatic.currentSlot, 0) == 0)
		{
			VariableStatic.nextWarp = "Intro";
			VariableStatic.nextBGM = string.Empty;
		}
		else
		{
			VariableStatic.nextWarp = "School";
			VariableStatic.nextBGM = "6005";
		}
		StartCoroutine(SoundManagerA.Instance.FadeOutBGM());
		StartCoroutine(SetLoad(1f, "LoadingScene"));
	}

	public IEnumerator SetLoad(float waitTime, string sceneName)
	{
		yield return new WaitForSeconds(waitTime);

		asyncN = SceneManager.LoadSceneAsync(sceneName);
		// Activation is held back, so progress stops at 0.9 instead of reaching isDone.
		asyncN.allowSceneActivation = false;
		while(asyncN.progress < 0.9f)
		{
			yield return null;
		}

		// The 2 s wait lets the music fade run before the new scene activates.
		yield return new WaitForSeconds(2);

		asyncN.allowSceneActivation = true;
		yield return asyncN;
	}
}
