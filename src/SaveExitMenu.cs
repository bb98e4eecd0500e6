/*
 * A two-step dialog where pattern 0 is the exit prompt and pattern 1 is the save prompt. In
 * pattern 0, cancel closes the window and the save button moves to pattern 1. In pattern 1, cancel
 * runs ExitFlow and save runs SaveFlow, which saves the game first. Both flows fade to black and
 * lower the music to silence, then SetLoad sets the VariableStatic warp values, destroys the
 * SoundManager and DataNPC objects, and loads LoadingScene headed for TitleScene. disablePress
 * locks both buttons once a flow starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveExitMenu : MonoBehaviour
{
    public TweenAlpha windowTween;
    public TweenAlpha blackScreen;
    public UILabel descriptionText;

    public int pattern;

    [HideInInspector] bool disablePress;

    AsyncOperation asyncN;

    void Awake()
    {
        // Each load of this object starts at the exit prompt.
        pattern = 0;
    }

    public void OpenWindow()
    {
        windowTween.PlayForward();
        // Player movement stays off while the dialog is open and is restored only by a pattern 0
        // cancel.
        GameManager.Instance.CanMove = false;
        SettingDescriptionText();
    }

    public void CloseWindow()
    {
        if (disablePress)
            return;

        switch (pattern)
        {
            case 0:
                pattern = 0;
                SoundManagerA.Instance.PlayingSound("Cancel");
                windowTween.PlayReverse();
                GameManager.Instance.CanMove = true;
                break;
            case 1:
                // Coroutines are started by string name here and in Save, so renaming ExitFlow or
                // SaveFlow breaks the buttons silently.
                StartCoroutine("ExitFlow");
                break;
        }
    }

    public void Save()
    {
        if (disablePress)
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        switch (pattern)
        {
            case 0:
                pattern = 1;
                SettingDescriptionText();
                break;
            case 1:
                StartCoroutine("SaveFlow");
                break;
        }
    }

    IEnumerator ExitFlow()
    {
        disablePress = true;
        windowTween.PlayReverse();
        // The tween is configured from 0 to 1 over one second and reset, so it replays from
        // transparent even if it ran before.
        blackScreen.from = 0;
        blackScreen.to = 1;
        blackScreen.duration = 1f;
        blackScreen.ResetToBeginning();
        blackScreen.PlayForward();
        ControlGUI.Instance.ManageController(false);
        yield return new WaitForSeconds(0.5f);
        // sfx fade out
        AudioSource bgm = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        float volume = bgm.volume;
        // The volume drops 0.1 every 0.2 seconds and is clamped at 0, so a full volume of 1 takes
        // about ten steps, roughly two seconds.
        while (volume > 0)
        {
            volume -= 0.1f;
            yield return new WaitForSeconds(0.2f);
            if (volume < 0)
                volume = 0;
            bgm.volume = volume;
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(SetLoad(1f));
    }

    IEnumerator SaveFlow()
    {
        disablePress = true;
        windowTween.PlayReverse();
        blackScreen.from = 0;
        blackScreen.to = 1;
        blackScreen.duration = 1f;
        blackScreen.ResetToBeginning();
        blackScreen.PlayForward();
        ControlGUI.Instance.ManageController(false);
        yield return new WaitForSeconds(0.5f);
        // sfx fade out
        AudioSource bgm = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        float volume = bgm.volume;
        while (volume > 0)
        {
            volume -= 0.1f;
            yield return new WaitForSeconds(0.2f);
            if (volume < 0)
                volume = 0;
            bgm.volume = volume;
        }
        // The save happens only after the fade, while input is locked.
        SoundManagerA.Instance.PlayingSound("Save");
        // save
        SaveData.Instance.Save();
        yield return new WaitForSeconds(1f);
        StartCoroutine(SetLoad(1f));
    }

    void SettingDescriptionText()
    {
        switch (pattern)
        {
            case 0:
                if (VariableStatic.languageSet == 0)
                {
                    descriptionText.text = "คุณต้องการที่จะออกเกม \nหรือไม่ ? ";
                } else {
                    descriptionText.text = "Do you want to exit \n the game?";
                }
                break;
            case 1:
                if (VariableStatic.languageSet == 0)
                {
                    descriptionText.text = "คุณต้องการที่จะเซฟเกม \nหรือไม่ ? ";
                } else {
                    descriptionText.text = "Do you want to save \n the game?";
                }
                break;
        }
    }

    IEnumerator SetLoad(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // These static values tell the loading scene where to go next and what to spawn.
        VariableStatic.destroyAll = true;
        Destroy(GameObject.Find("SoundManager"));
        Destroy(GameObject.Find("DataNPC"));
        VariableStatic.nextWarp = "TitleScene";
        VariableStatic.nextBGM = string.Empty;
        VariableStatic.isSpawnPref = true;
        VariableStatic.isSpawnPlayer = true;
        VariableStatic.loadGame = false;
        asyncN = SceneManager.LoadSceneAsync("LoadingScene");
        // With activation held back, Unity stops progress at 0.9 and isDone stays false, so the
        // loop must break on progress rather than wait for isDone.
        asyncN.allowSceneActivation = false;
        while (!asyncN.isDone)
        {
            // check load progress
            if (asyncN.progress >= 0.9f)
            {
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        // The 2 second pause happens before the scene is allowed to switch.
        asyncN.allowSceneActivation = true;
        yield return asyncN;
    }
}
