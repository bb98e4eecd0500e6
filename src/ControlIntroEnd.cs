/*
 * Plays the closing cutscene and then either one character ending or none. PlayIntro and the
 * public stages FadeToCG01, FadeToCG02 and EndIntro each run tweens and sounds, load an NpcMessage
 * and open ControlMessageBox with a tag. None of them starts the next, so they are driven from
 * outside in that order. EndIntro asks CheckNpcEnding which of six NPCs has friendship exactly 5.
 * It then either shows the end texts directly or opens that NPC's ending, whose last stage uses
 * the tag "Ending" and leads to CallEnding. SetLoad removes two named objects and returns to the
 * title through the loading scene.
 */
using UnityEngine;
using System.Collections;
using UnitySampleAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class ControlIntroEnd : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check, so the last instance to wake overwrites the others.
    /// </summary>
    public static ControlIntroEnd Instance;

    [Header("EndingLog Setting")]
    [Space(10)]
    public TweenAlpha cg01Head;
    public NpcMessage log01;
    public NpcMessage log02;
    public NpcMessage log03;
    public TweenPosition cg01Head_Pos;
    public TweenPosition cg02Roven_Pos;
    public TweenAlpha cg02Roven_Tween;
    public TweenAlpha theEndText;
    public TweenAlpha thxForPlayText;

    public TweenAlpha whiteScreen;
    public TweenAlpha blackScreen;


    /// <summary>
    /// Handle of the pending scene load, kept while SetLoad holds activation back.
    /// </summary>
    AsyncOperation asyncN;

    [Space(10)]
    [Header("CG Setting")]

    public UI2DSprite cgSet01;
    /// <summary>
    /// The two sprites are shared by every NPC ending. Each SetXLog01 method fills them with that
    /// NPC's pair, and cgAlpha01 and cgAlpha02 fade them in and out.
    /// </summary>
    public UI2DSprite cgSet02;
    public TweenAlpha cgAlpha01;
    public TweenAlpha cgAlpha02;

    [Header("Ireen Setting")]
    [Space(10)]
    public Sprite cgIreen01;
    public Sprite cgIreen02;
    public NpcMessage ireenLog01;
    public NpcMessage ireenLog02;
    public NpcMessage ireenLog03;

    [Header("Luke Setting")]
    [Space(10)]
    public Sprite cgluke01;
    /// <summary>
    /// Luke is the only NPC with four messages; every other NPC has three.
    /// </summary>
    public Sprite cgluke02;
    public NpcMessage lukeLog01;
    public NpcMessage lukeLog02;
    public NpcMessage lukeLog03;
    public NpcMessage lukeLog04;


    [Space(10)]
    [Header("Mira Setting")]
    public Sprite cgMira01;
    public Sprite cgMira02;
    public NpcMessage miraLog01;
    public NpcMessage miraLog02;
    public NpcMessage miraLog03;

    [Space(10)]
    [Header("Edward Setting")]
    public Sprite cgEdward01;
    public Sprite cgIEdward02;
    public NpcMessage edwardLog01;
    public NpcMessage edwardLog02;
    public NpcMessage edwardLog03;

    [Header("Helen Setting")]
    [Space(10)]
    public Sprite cgHelen01;
    public Sprite cgHelen02;
    public NpcMessage helenLog01;
    public NpcMessage helenLog02;
    public NpcMessage helenLog03;

    [Space(10)]
    [Header("Kite Setting")]
    public Sprite cgKite01;
    public Sprite cgKite02;
    public NpcMessage kiteLog01;
    public NpcMessage kiteLog02;
    public NpcMessage kiteLog03;




    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(PlayIntro());
    }


    IEnumerator PlayIntro()
    {
        yield return new WaitForSeconds(5.5f);

        cg01Head.PlayForward();

        log01.SetMessage();

        yield return new WaitForSeconds(1.0f);

        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "IntroE01";
        ControlMessageBox.Instance.clearMessage = true;

    }
    /// <summary>
    /// After the applause, the Roven picture moves and fades in before its message, which is tagged
    /// "IntroE02".
    /// </summary>
    public IEnumerator FadeToCG01()
    {
        SoundManagerA.Instance.PlayingSound("Applause");
        yield return new WaitForSeconds(0.7f);

        cg02Roven_Pos.PlayForward();
        cg02Roven_Tween.PlayForward();

        log02.SetMessage();

        yield return new WaitForSeconds(1.0f);

        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "IntroE02";
        ControlMessageBox.Instance.clearMessage = true;
    }
    /// <summary>
    /// The Roven picture fades out over the 0.7 second wait, and only 0.3 seconds separate the
    /// message from the message box.
    /// </summary>
    public IEnumerator FadeToCG02()
    {
        SoundManagerA.Instance.PlayingSound("Applause");
        yield return new WaitForSeconds(1.5f);

        cg02Roven_Tween.PlayReverse();
        yield return new WaitForSeconds(0.7f);

        log03.SetMessage();

        yield return new WaitForSeconds(0.3f);

        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "IntroE03";
        ControlMessageBox.Instance.clearMessage = true;
    }
    public IEnumerator EndIntro()
    {
        SoundManagerA.Instance.PlayingSound("Applause");
        yield return new WaitForSeconds(0.2f);

        cg01Head_Pos.PlayReverse();
        whiteScreen.PlayReverse();

        yield return new WaitForSeconds(2.0f);

        // The BGM fade runs as its own coroutine, and the 3 second wait lets it play before the
        // ending is chosen.
        StartCoroutine(SoundManagerA.Instance.FadeOutBGM());
        yield return new WaitForSeconds(3.0f);

        //Check Ending
        if (CheckNpcEnding() == -1)
        {
            // Reached when no NPC has friendship exactly 5. It plays the same end texts and load
            // as CallEnding but starts no second BGM fade, because this method already started
            // one.
            blackScreen.PlayForward();

            yield return new WaitForSeconds(2.0f);

            theEndText.PlayForward();
            yield return new WaitForSeconds(3.5f);
            theEndText.PlayReverse();

            yield return new WaitForSeconds(2.0f);

            thxForPlayText.PlayForward();
            yield return new WaitForSeconds(3.5f);
            thxForPlayText.PlayReverse();

            yield return new WaitForSeconds(2.0f);

            StartCoroutine(SetLoad(1.0f));
        }
        else if(CheckNpcEnding() == 0)
        {
            // CheckNpcEnding is called again for each branch, scanning from index 0 every time.
            // The indices map 0 to Ireen, 1 to Luke, 2 to Edward, 3 to Mira, 4 to Kite and 5 to
            // Helen, which is not the order in which the field groups are declared.
            blackScreen.PlayForward();

            yield return new WaitForSeconds(4.0f);

            // SetIreenLog01 is a plain method, so it runs while the black screen is still up. Its
            // second stage is what reverses the black screen.
            SetIreenLog01();
        }
        else if (CheckNpcEnding() == 1)
        {
            blackScreen.PlayForward();
            yield return new WaitForSeconds(4.0f);

            SetLukeLog01();
        }
        else if (CheckNpcEnding() == 2)
        {
            blackScreen.PlayForward();
            yield return new WaitForSeconds(4.0f);

            SetEdwardLog01();
        }
        else if (CheckNpcEnding() == 3)
        {
            blackScreen.PlayForward();
            yield return new WaitForSeconds(4.0f);

            SetMiraLog01();
        }
        else if (CheckNpcEnding() == 4)
        {
            blackScreen.PlayForward();
            yield return new WaitForSeconds(4.0f);

            SetKiteLog01();
        }
        else if (CheckNpcEnding() == 5)
        {
            blackScreen.PlayForward();
            yield return new WaitForSeconds(4.0f);

            SetHelenLog01();
        }
    }


    /// <summary>
    /// Returns the first index from 0 to 5 whose friendShip equals exactly 5f, or -1 if there is
    /// none. For example, with friendships {3, 5, 5, 0, 0, 0} it returns 1 and Luke's ending plays,
    /// even though index 2 also matches. A value of 4.9 or 5.5 does not count. npcData must hold at
    /// least six entries.
    /// </summary>
    public int CheckNpcEnding()
    {
        for(int i = 0; i < 6; i++)
        {
            if(DataNPC.Instance.npcData[i].friendShip == 5f)
            {
                return i;
            }
        }
        return -1;
    }


    //NPC: Ireen

    void SetIreenLog01()
    {
        // Each ending stores its own unlock flag: CG4 for Ireen, CG3 for Luke, CG6 for Edward, CG7
        // for Mira, CG8 for Kite and CG9 for Helen.
        EncryptedPlayerPrefs.SetInt("CG4", 1);
        // The sprites are swapped while the black screen covers them, before cgAlpha01 fades the
        // first one in.
        cgSet01.sprite2D = cgIreen01;
        cgSet02.sprite2D = cgIreen02;
        ireenLog01.SetMessage();

        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "IreenE01";
        ControlMessageBox.Instance.clearMessage = true;
    }
    public IEnumerator SetIreenLog02()
    {
        // M_FadeInOutBGM is called directly, not through StartCoroutine, unlike the BGM fades
        // elsewhere in this class.
        SoundManagerA.Instance.M_FadeInOutBGM(0, "6027");
        cgAlpha01.PlayForward();

        yield return new WaitForSeconds(0.3f);

        // The black screen reverses 0.3 seconds after the first sprite starts fading in. The white
        // screen is switched off as an object rather than tweened.
        blackScreen.PlayReverse();
        whiteScreen.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);


        ireenLog02.SetMessage();
        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "IreenE02";
        ControlMessageBox.Instance.clearMessage = true;


        // The second sprite starts fading in right after the message box opens, after the first
        // sprite's fade.
        cgAlpha02.PlayForward();
    }
    public IEnumerator SetIreenLog03()
    {
        // Reversing cgAlpha01 fades the first sprite back out, and the 1.2 second wait lets that
        // fade run before the final message tagged "Ending".
        cgAlpha01.PlayReverse();
        yield return new WaitForSeconds(1.2f);
        ireenLog03.SetMessage();
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Ending";
        ControlMessageBox.Instance.clearMessage = true;

    }

    /// <summary>
    /// Fades the BGM and shows "the end" and then the thanks text. Together the steps take 13
    /// seconds before SetLoad adds its own 1 second wait.
    /// </summary>
    public IEnumerator CallEnding()
    {
        StartCoroutine(SoundManagerA.Instance.FadeOutBGM());

        blackScreen.PlayForward();

        yield return new WaitForSeconds(2.0f);

        theEndText.PlayForward();
        yield return new WaitForSeconds(3.5f);
        theEndText.PlayReverse();

        yield return new WaitForSeconds(2.0f);

        thxForPlayText.PlayForward();
        yield return new WaitForSeconds(3.5f);
        thxForPlayText.PlayReverse();

        yield return new WaitForSeconds(2.0f);

        StartCoroutine(SetLoad(1.0f));
    }

    //NPC: Luke
    void SetLukeLog01()
    {
        EncryptedPlayerPrefs.SetInt("CG3", 1);
        cgSet01.sprite2D = cgluke01;
        cgSet02.sprite2D = cgluke02;
        lukeLog01.SetMessage();

        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "lukeE01";
        ControlMessageBox.Instance.clearMessage = true;
    }
    /// <summary>
    /// Follows the same pattern as SetIreenLog02, but with Luke's message and the tag "lukeE02".
    /// This method and Luke's other public stages are spelled with a lowercase "luke".
    /// </summary>
    public IEnumerator SetlukeLog02()
    {
        SoundManagerA.Instance.M_FadeInOutBGM(0, "6027");
        cgAlpha01.PlayForward();

        yield return new WaitForSeconds(0.3f);

        blackScreen.PlayReverse();
        whiteScreen.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);


        lukeLog02.SetMessage();
        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "lukeE02";
        ControlMessageBox.Instance.clearMessage = true;


        cgAlpha02.PlayForward();
    }
    public IEnumerator SetlukeLog03()
    {
        cgAlpha01.PlayReverse();
        yield return new WaitForSeconds(1.2f);
        lukeLog03.SetMessage();
        ControlMessageBox.Instance.StartMessage();
        // Unlike the other NPCs, Luke's third stage is tagged "lukeE03" rather than "Ending",
        // which makes room for a fourth stage.
        ControlMessageBox.Instance.specialCode = "lukeE03";
        ControlMessageBox.Instance.clearMessage = true;

    }
    public IEnumerator SetlukeLog04()
    {
        // Playing cgAlpha01 forward again brings the first sprite back before Luke's last message,
        // which is tagged "Ending".
        cgAlpha01.PlayForward();
        yield return new WaitForSeconds(1.2f);
        lukeLog04.SetMessage();
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Ending";
        ControlMessageBox.Instance.clearMessage = true;

    }

    //NPC: Edward
    void SetEdwardLog01()
    {
        EncryptedPlayerPrefs.SetInt("CG6", 1);
        cgSet01.sprite2D = cgEdward01;
        // Edward's second sprite comes from cgIEdward02.
        cgSet02.sprite2D = cgIEdward02;
        edwardLog01.SetMessage();

        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "edwardE01";
        ControlMessageBox.Instance.clearMessage = true;
    }
    /// <summary>
    /// Same pattern as SetIreenLog02, with Edward's message and the tag "edwardE02".
    /// </summary>
    public IEnumerator SetEdwardLog02()
    {
        SoundManagerA.Instance.M_FadeInOutBGM(0, "6027");
        cgAlpha01.PlayForward();

        yield return new WaitForSeconds(0.3f);

        blackScreen.PlayReverse();
        whiteScreen.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);


        edwardLog02.SetMessage();
        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "edwardE02";
        ControlMessageBox.Instance.clearMessage = true;


        cgAlpha02.PlayForward();
    }
    public IEnumerator SetEdwardLog03()
    {
        cgAlpha01.PlayReverse();
        yield return new WaitForSeconds(1.2f);
        edwardLog03.SetMessage();
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Ending";
        ControlMessageBox.Instance.clearMessage = true;

    }

    //NPC: Mira
    void SetMiraLog01()
    {
        EncryptedPlayerPrefs.SetInt("CG7", 1);
        cgSet01.sprite2D = cgMira01;
        cgSet02.sprite2D = cgMira02;
        miraLog01.SetMessage();

        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "miraE01";
        ControlMessageBox.Instance.clearMessage = true;
    }
    /// <summary>
    /// Same pattern as SetIreenLog02, with Mira's message and the tag "miraE02".
    /// </summary>
    public IEnumerator SetMiraLog02()
    {
        SoundManagerA.Instance.M_FadeInOutBGM(0, "6027");
        cgAlpha01.PlayForward();

        yield return new WaitForSeconds(0.3f);

        blackScreen.PlayReverse();
        whiteScreen.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);


        miraLog02.SetMessage();
        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "miraE02";
        ControlMessageBox.Instance.clearMessage = true;


        cgAlpha02.PlayForward();
    }
    public IEnumerator SetMiraLog03()
    {
        cgAlpha01.PlayReverse();
        yield return new WaitForSeconds(1.2f);
        miraLog03.SetMessage();
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Ending";
        ControlMessageBox.Instance.clearMessage = true;

    }

    //NPC: Kite
    void SetKiteLog01()
    {
        EncryptedPlayerPrefs.SetInt("CG8", 1);
        cgSet01.sprite2D = cgKite01;
        cgSet02.sprite2D = cgKite02;
        kiteLog01.SetMessage();

        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "kiteE01";
        ControlMessageBox.Instance.clearMessage = true;
    }
    /// <summary>
    /// Same pattern as SetIreenLog02, with Kite's message and the tag "kiteE02".
    /// </summary>
    public IEnumerator SetKiteLog02()
    {
        SoundManagerA.Instance.M_FadeInOutBGM(0, "6027");
        cgAlpha01.PlayForward();

        yield return new WaitForSeconds(0.3f);

        blackScreen.PlayReverse();
        whiteScreen.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);


        kiteLog02.SetMessage();
        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "kiteE02";
        ControlMessageBox.Instance.clearMessage = true;


        cgAlpha02.PlayForward();
    }
    public IEnumerator SetKiteLog03()
    {
        cgAlpha01.PlayReverse();
        yield return new WaitForSeconds(1.2f);
        kiteLog03.SetMessage();
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Ending";
        ControlMessageBox.Instance.clearMessage = true;

    }


    //NPC: Helen
    void SetHelenLog01()
    {
        EncryptedPlayerPrefs.SetInt("CG9", 1);
        cgSet01.sprite2D = cgHelen01;
        cgSet02.sprite2D = cgHelen02;
        helenLog01.SetMessage();

        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "helenE01";
        ControlMessageBox.Instance.clearMessage = true;
    }
    /// <summary>
    /// Same pattern as SetIreenLog02, with Helen's message and the tag "helenE02".
    /// </summary>
    public IEnumerator SetHelenLog02()
    {
        SoundManagerA.Instance.M_FadeInOutBGM(0, "6027");
        cgAlpha01.PlayForward();

        yield return new WaitForSeconds(0.3f);

        blackScreen.PlayReverse();
        whiteScreen.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);


        helenLog02.SetMessage();
        ControlMessageBox.Instance.StartMessage();

        ControlMessageBox.Instance.specialCode = "helenE02";
        ControlMessageBox.Instance.clearMessage = true;


        cgAlpha02.PlayForward();
    }
    public IEnumerator SetHelenLog03()
    {
        cgAlpha01.PlayReverse();
        yield return new WaitForSeconds(1.2f);
        helenLog03.SetMessage();
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "Ending";
        ControlMessageBox.Instance.clearMessage = true;

    }


    IEnumerator SetLoad(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Both objects are looked up by exact name and destroyed before the load starts. Unity
        // destroys them at the end of the frame.
        Destroy(GameObject.Find("SoundManager"));
        Destroy(GameObject.Find("DataNPC"));

        VariableStatic.nextWarp = "TitleScene";
        VariableStatic.nextBGM = "";

        // The spawn flags are set to true and loadGame to false before the title scene loads.
        VariableStatic.isSpawnPref = true;
        VariableStatic.isSpawnPlayer = true;


        VariableStatic.loadGame = false;

        asyncN = SceneManager.LoadSceneAsync("LoadingScene");
        // With activation turned off, progress stops at 0.9, so the loop exits through the break
        // and isDone stays false.
        asyncN.allowSceneActivation = false;

        while (!asyncN.isDone)
        {
            if (asyncN.progress >= 0.9f)
            {
                break;
            }
            yield return null;
        }

        // The load is held for 2 seconds before activation, and yielding asyncN then waits for the
        // switch to the scene.
        yield return new WaitForSeconds(2.0f);
        asyncN.allowSceneActivation = true;
        yield return asyncN;
    }

}
