/*
 * Runs the opening cutscene as a chain of timed coroutines. PlayIntro starts from Start, fades in
 * the first picture, loads an NpcMessage and opens ControlMessageBox with the tag "Intro01". Each
 * later public stage (FadeToCG02 through FadeToCG05, then EndIntro) repeats this pattern with its
 * own tweens, sounds and tag. This class never starts those stages itself, so they must be started
 * from elsewhere in that order. EndIntro and ForceEndIntro both finish through SetLoad, which
 * stores the next-scene settings, saves two unlock flags and switches to the loading scene.
 */
using UnityEngine;
using System.Collections;
using UnitySampleAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class ControlIntro : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check, so a second instance in a scene overwrites the first.
    /// </summary>
    public static ControlIntro Instance;


    public NpcMessage log01;
    public NpcMessage log02;
    public NpcMessage log03;
    public NpcMessage log04;
    public NpcMessage log05;

    public TweenAlpha cg01Head;
    public TweenPosition cg01Head_Pos;
    public TweenPosition cg02Head_Pos;
    public TweenAlpha cg02Head_Tween;
    public TweenAlpha cg03King_Tween;
    public TweenAlpha cg04King_Fade;

    public TweenAlpha whiteScreen;
    public TweenAlpha blackScreen;


    /// <summary>
    /// Handle of the pending scene load, held while SetLoad waits before letting the scene
    /// activate.
    /// </summary>
    AsyncOperation asyncN;


    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(PlayIntro());
    }
    
    /// <summary>
    /// StopAllCoroutines halts every coroutine started on this component. That includes BGM fades
    /// started here through StartCoroutine and a running SetLoad, so calling this after
    /// ForceEndIntro would also stop the scene switch.
    /// </summary>
    public void StopAllCode()
    {
        StopAllCoroutines();
    }
    IEnumerator PlayIntro()
    {
        // The first picture only starts after a fixed 5.5 second delay from Start.
        yield return new WaitForSeconds(5.5f);

        cg01Head.PlayForward();

        log01.SetMessage();

        yield return new WaitForSeconds(1.0f);

        ControlMessageBox.Instance.StartMessage();
        // The tag and clearMessage are assigned only after StartMessage has been called, and every
        // stage in both files keeps this same order.
        ControlMessageBox.Instance.specialCode = "Intro01";
        ControlMessageBox.Instance.clearMessage = true;

    }
    public IEnumerator FadeToCG02()
    {
        yield return new WaitForSeconds(0.5f);

        cg02Head_Tween.PlayForward();
        cg02Head_Pos.PlayForward();

        log02.SetMessage();

        yield return new WaitForSeconds(1.0f);

        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Intro02";
        ControlMessageBox.Instance.clearMessage = true;
    }
    public IEnumerator FadeToCG03()
    {
        SoundManagerA.Instance.PlayingSound("Applause");

        yield return new WaitForSeconds(0.7f);

        // The BGM fade runs as its own coroutine on this component, so the waits below overlap it
        // instead of waiting for it to finish.
        StartCoroutine(SoundManagerA.Instance.FadeInOutBGM(0.5f, "6004"));

        yield return new WaitForSeconds(1.5f);

        cg03King_Tween.PlayForward();

        log03.SetMessage();

        yield return new WaitForSeconds(1.0f);

        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Intro03";
        ControlMessageBox.Instance.clearMessage = true;
    }
    public IEnumerator FadeToCG04()
    {
        StartCoroutine(SoundManagerA.Instance.FadeOutBGM());
        yield return new WaitForSeconds(0.5f);

        cg04King_Fade.PlayForward();

        SoundManagerA.Instance.PlayingSound("KingFootStep");
        yield return new WaitForSeconds(0.5f);

        // The CG04 fade is already playing forward when the CG03 picture is reversed out. Two
        // seconds later the fade is reversed as the new BGM starts.
        cg03King_Tween.PlayReverse();

        yield return new WaitForSeconds(2.0f);

        StartCoroutine(SoundManagerA.Instance.FadeInOutBGM(0.2f, "6003"));
        cg04King_Fade.PlayReverse();

        log04.SetMessage();
        yield return new WaitForSeconds(1.0f);

        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "Intro04";
        ControlMessageBox.Instance.clearMessage = true;
    }
    public IEnumerator FadeToCG05()
    {
        yield return new WaitForSeconds(0.5f);

        // Reversing the CG02 tween removes that picture before the last message, which is tagged
        // "EndIntro".
        cg02Head_Tween.PlayReverse();


        log05.SetMessage();
        yield return new WaitForSeconds(1.0f);

        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "EndIntro";
        ControlMessageBox.Instance.clearMessage = true;
    }
    public IEnumerator EndIntro()
    {
        SoundManagerA.Instance.PlayingSound("Applause");
        yield return new WaitForSeconds(0.2f);

        cg01Head_Pos.PlayReverse();
        whiteScreen.PlayReverse();

        yield return new WaitForSeconds(2.0f);

        StartCoroutine(SoundManagerA.Instance.FadeOutBGM());
        yield return new WaitForSeconds(2.0f);

        StartCoroutine(SetLoad(1.0f));
    }
    /// <summary>
    /// Skip path: there is no applause and no tweens, and the BGM fade and SetLoad start together,
    /// so the black screen begins at once.
    /// </summary>
    public void ForceEndIntro()
    {
        StartCoroutine(SoundManagerA.Instance.FadeOutBGM());
        StartCoroutine(SetLoad(1.0f));
    }
    IEnumerator SetLoad(float waitTime)
    {
        // The next-scene values and tutorialPart are written before the black screen and the load
        // start, so they are already set when LoadingScene activates.
        VariableStatic.nextWarp = "School";
        VariableStatic.nextBGM = "6005";

        VariableStatic.tutorialPart = 1;

        blackScreen.PlayForward();

        yield return new WaitForSeconds(waitTime);

        // With allowSceneActivation false, Unity holds progress at 0.9 and isDone stays false, so
        // the loop exits through the break, not through isDone.
        asyncN = SceneManager.LoadSceneAsync("LoadingScene");
        asyncN.allowSceneActivation = false;

        while (!asyncN.isDone)
        {
            if (asyncN.progress >= 0.9f)
            {
                break;
            }
            yield return null;
        }
        // The key array is replaced with five new entries before the SetInt calls below write
        // their flags.
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";

        // Unlock flags CG1 and CG2 are both stored as 1.
        EncryptedPlayerPrefs.SetInt("CG1", 1);
        EncryptedPlayerPrefs.SetInt("CG2", 1);




        // The extra 2 seconds keep the black screen up before activation. Yielding asyncN then
        // waits until the scene has switched.
        yield return new WaitForSeconds(2.0f);
        
        asyncN.allowSceneActivation = true;
        yield return asyncN;
    }

}
