/*
 * Plays the scenes that follow a rank rise, plus a one-off scene after the last battle. Shortly
 * after Start, CheckEvent tries the last-battle scene first. Otherwise it calls CheckRanking,
 * which compares the shared upgradeRank flag and checkRankPart step with the player's rank to pick
 * the next upgrade, or simply shows controls and partner NPCs. Each scene spawns an effect,
 * updates the avatar, ranking board and face, fades in a dialogue object and starts its message
 * with the FadeAll code. StartFadeAll closes a scene: under a black fade it hides the dialogue
 * objects, then restores NPCs and controls.
 */
using UnityEngine;
using System.Collections;

public class UpgradeRanking : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one stored.
    /// </summary>
    public static UpgradeRanking Instance;
    /// <summary>
    /// Effects spawned at the avatar's position, one for each target rank.
    /// </summary>
    public GameObject effectRank4;
    public GameObject effectRank3;
    public GameObject effectRank2;
    public GameObject effectRank1;
    public ManagePartnerNPC managePartnerNpc;
    /// <summary>
    /// Looked up on the Player-tagged object in Start, so nothing here may use it before Start
    /// runs.
    /// </summary>
    private PlayerAvatar pAvatar;
    /// <summary>
    /// Dialogue scene objects; SetupLog enables one, and FadeAllCharacter disables all of them
    /// again.
    /// </summary>
    public GameObject logRank4;
    public GameObject logRank3;
    public GameObject logRank2;
    public GameObject logRank1;
    public GameObject logLeo;
    /// <summary>
    /// Portrait sprites faded in by SetupLog, one or two per scene.
    /// </summary>
    public SpriteRenderer lukeFade;
    public SpriteRenderer ireenFade;
    public SpriteRenderer miraFade;
    public SpriteRenderer edwardFade;
    public SpriteRenderer kiteFade;
    public SpriteRenderer helenFade;
    public SpriteRenderer rovenFade;
    public SpriteRenderer leoFade;
    
    void Awake()
    {
        Instance = this;
    }
    
    void Start()
    {
        pAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
        // Invoked by name after 0.3 seconds, so renaming CheckEvent stops the check from running.
        Invoke("CheckEvent",0.3f);
    }
    
    void CheckEvent()
    {
        // A true result means the last-battle scene has started and taken the controls, so the
        // rank check is skipped.
        if(CheckingLastBattle())
        {
        }
        else
        {
        CheckRanking(pAvatar.playerRank);
        }
    }
    
    public void ShowController()
    {
         ControlGUI.Instance.ManageController(true);
        managePartnerNpc.SetNPC(pAvatar.playerRank);
    }
    
    private bool CheckingLastBattle()
    {
        // The last-battle scene needs Rank1, SummaryRank() returning 2, at least one star on quest
        // entry 48, and leoPart still false. The scene then sets leoPart, so it plays only once.
        if(pAvatar.playerRank == PlayerRank.Rank1)
        {
            if(RankingBoard.Instance.SummaryRank() == 2 && DataQuest.Instance.dataQuest[48].starGet > 0 && !VariableStatic.leoPart)
            {
                StartCoroutine(SetUpLeoLog());
                return true;
            }
            else
            {
                return false;
            }
        }else{
            return false;
        }
    }
    
    public void CheckRanking(PlayerRank _rank)
    {
        // checkRankPart counts the upgrades already played, from 0 to 4. A branch runs only when
        // that count agrees with the current rank; e.g. step 1 with Rank4 plays the upgrade to
        // Rank3. If upgradeRank is set but no pair matches, nothing runs and the controls are left
        // as they were.
        if(!VariableStatic.upgradeRank)
        {
            ShowController();
        }
        else if(VariableStatic.checkRankPart == 0 && _rank == PlayerRank.Rank5)
        {
            ControlGUI.Instance.ManageController(false);
            StartCoroutine(UpgradeRank(4));
            // The flag is cleared as soon as the coroutine is scheduled, so a second CheckRanking
            // call cannot start the same upgrade again.
            VariableStatic.upgradeRank = false;
        }
        else if(VariableStatic.checkRankPart == 1 && _rank == PlayerRank.Rank4)
        {
            ControlGUI.Instance.ManageController(false);
            StartCoroutine(UpgradeRank(3));
            VariableStatic.upgradeRank = false;
        } 
        else if(VariableStatic.checkRankPart == 2 && _rank == PlayerRank.Rank3)
        {
            ControlGUI.Instance.ManageController(false);
            StartCoroutine(UpgradeRank(2));
            VariableStatic.upgradeRank = false;
        }
        else if(VariableStatic.checkRankPart == 3 && _rank == PlayerRank.Rank2)
        {
            ControlGUI.Instance.ManageController(false);
            StartCoroutine(UpgradeRank(1));
            VariableStatic.upgradeRank = false;
        }
    }
    
    /// <summary>
    /// Every branch follows one timeline. After 3 s the effect appears and the avatar updates. 2 s
    /// later the dialogue fades in, 0.5 s later the character flips and the message loads, and 0.4
    /// s later it starts with FadeAll and clearMessage set. checkRankPart then moves on by one.
    /// </summary>
    IEnumerator UpgradeRank(int _nRank)
    {
        yield return new WaitForSeconds(3f);
        // This stays true until FadeAllCharacter sets it back to false.
        ControlMessageBox.Instance.disableShowControl = true;
        if(_nRank == 4)
        {
        Instantiate(effectRank4, pAvatar.transform.position, Quaternion.identity);
        pAvatar.playerRank = PlayerRank.Rank4;
        pAvatar.SetupAvatar();
        RankingBoard.Instance.AddPlayerToRank();
        UpdateFace.Instance.FaceUpdate();
        yield return new WaitForSeconds(2f);
        SetupLog(1);
        yield return new WaitForSeconds(0.5f);
        pAvatar.gameObject.GetComponent<CharacterBehavior>().FlipCharacter();
        logRank4.GetComponent<NpcMessage>().SetMessage();
        yield return new WaitForSeconds(0.4f);
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "FadeAll";
        ControlMessageBox.Instance.clearMessage = true;
        VariableStatic.checkRankPart = 1;
        }
        else if(_nRank == 3)
        {
        Instantiate(effectRank3, pAvatar.transform.position, Quaternion.identity);
        pAvatar.playerRank = PlayerRank.Rank3;
        pAvatar.SetupAvatar();
        RankingBoard.Instance.AddPlayerToRank();
        UpdateFace.Instance.FaceUpdate();
        yield return new WaitForSeconds(2f);
        SetupLog(2);
        yield return new WaitForSeconds(0.5f);
        pAvatar.gameObject.GetComponent<CharacterBehavior>().FlipCharacter();
        logRank3.GetComponent<NpcMessage>().SetMessage();
        yield return new WaitForSeconds(0.4f);
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "FadeAll";
        ControlMessageBox.Instance.clearMessage = true;
        // The Rank3 and Rank1 upgrades also set story flags; both set greyPart.
        VariableStatic.violaPart1 = true;
        VariableStatic.greyPart = true;
        VariableStatic.checkRankPart = 2;
        }
        else if(_nRank == 2)
        {
        Instantiate(effectRank2, pAvatar.transform.position, Quaternion.identity);
        pAvatar.playerRank = PlayerRank.Rank2;
        pAvatar.SetupAvatar();
        RankingBoard.Instance.AddPlayerToRank();
        UpdateFace.Instance.FaceUpdate();
        yield return new WaitForSeconds(2f);
        SetupLog(3);
        yield return new WaitForSeconds(0.5f);
        pAvatar.gameObject.GetComponent<CharacterBehavior>().FlipCharacter();
        logRank2.GetComponent<NpcMessage>().SetMessage();
        yield return new WaitForSeconds(0.4f);
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "FadeAll";
        ControlMessageBox.Instance.clearMessage = true;
        VariableStatic.checkRankPart = 3;
        }
        else if(_nRank == 1)
        {
        Instantiate(effectRank1, pAvatar.transform.position, Quaternion.identity);
        pAvatar.playerRank = PlayerRank.Rank1;
        pAvatar.SetupAvatar();
        RankingBoard.Instance.AddPlayerToRank();
        UpdateFace.Instance.FaceUpdate();
        yield return new WaitForSeconds(2f);
        SetupLog(4);
        yield return new WaitForSeconds(0.5f);
        pAvatar.gameObject.GetComponent<CharacterBehavior>().FlipCharacter();
        logRank1.GetComponent<NpcMessage>().SetMessage();
        yield return new WaitForSeconds(0.4f);
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "FadeAll";
        ControlMessageBox.Instance.clearMessage = true;
        VariableStatic.violaPart2 = true;
        VariableStatic.greyPart = true;
        VariableStatic.checkRankPart = 4;
        }
        yield return new WaitForSeconds(1f);
    }
    
    /// <summary>
    /// Plays like an upgrade scene but without a rank change or effect: controls are hidden, scene
    /// 5 fades in, and the FadeAll message starts. leoPart records that the scene has played.
    /// </summary>
    IEnumerator SetUpLeoLog()
    {
        ControlGUI.Instance.ManageController(false);
        ControlMessageBox.Instance.disableShowControl = true;
        yield return new WaitForSeconds(2f);
        SetupLog(5);
        yield return new WaitForSeconds(0.5f);
        pAvatar.gameObject.GetComponent<CharacterBehavior>().FlipCharacter();
        logLeo.GetComponent<NpcMessage>().SetMessage();
        yield return new WaitForSeconds(0.4f);
        ControlMessageBox.Instance.StartMessage();
        ControlMessageBox.Instance.specialCode = "FadeAll";
        ControlMessageBox.Instance.clearMessage = true;
        VariableStatic.leoPart = true;
    }
    
    public void StartFadeAll()
    {
    StartCoroutine(FadeAllCharacter());    
    }
    
    /// <summary>
    /// Starts the reverse fade only after the 0.8 s fade to black has had time to finish, and hides
    /// the dialogue objects in that same step, so the swap happens while the screen is dark.
    /// </summary>
    IEnumerator FadeAllCharacter()
    {
            ControlBlackScreen.Instance.SettingFade(0f,1f,0.8f);
            yield return new WaitForSeconds(0.8f);
            ControlBlackScreen.Instance.SettingFadeReverse(0f,1f,0.8f);
            // All five scenes are hidden, whichever one was playing.
            logRank4.SetActive(false);
            logRank3.SetActive(false);
            logRank2.SetActive(false);
            logRank1.SetActive(false);
            logLeo.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            managePartnerNpc.SetNPC(pAvatar.playerRank);
            ControlGUI.Instance.ManageController(true);
            ControlMessageBox.Instance.disableShowControl = false;
    }
    
    /// <summary>
    /// Maps a scene number to a dialogue object and its portraits: 1 to 4 are the Rank4 to Rank1
    /// scenes and 5 is the logLeo scene. Any other number does nothing.
    /// </summary>
    public void SetupLog(int logNum)
    {
        switch(logNum)
        {
            case 1:
                logRank4.SetActive(true);
                StartCoroutine(FadeInCharacter(ireenFade));
                StartCoroutine(FadeInCharacter(lukeFade));
            break;
            case 2:
                logRank3.SetActive(true);
                StartCoroutine(FadeInCharacter(miraFade));
                StartCoroutine(FadeInCharacter(edwardFade));
            break;
            case 3:
                logRank2.SetActive(true);
                StartCoroutine(FadeInCharacter(kiteFade));
                StartCoroutine(FadeInCharacter(helenFade));
            break;
            case 4:
                logRank1.SetActive(true);
                StartCoroutine(FadeInCharacter(rovenFade));
            break;
            case 5:
                logLeo.SetActive(true);
                StartCoroutine(FadeInCharacter(leoFade));
            break;
        }
    }
    
    /// <summary>
    /// Raises alpha by 0.05 every 0.03 s, reaching full opacity in about 20 steps, roughly 0.6 s
    /// plus frame rounding; the clamp stops it above 1.
    /// </summary>
    IEnumerator FadeInCharacter(SpriteRenderer mainSprite)
    {
        float alphaF = 0f;
        while(alphaF < 1f)
        {
            alphaF += 0.05f;
            if(alphaF > 1f)
            {
                alphaF = 1f;
            }
            // The colour is rebuilt as white each step, so any earlier tint on the portrait is
            // replaced.
            mainSprite.color = new Color(1f,1f,1f,alphaF);
            yield return new WaitForSeconds(0.03f);
        }
    }
}
