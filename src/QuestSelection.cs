/*
 * Runs a three-step quest board window: pick a rank, pick one of ten quests, then confirm and
 * start. questState and UpdateStateScene decide which of three panels is active, and CloseWindow
 * steps back one state at a time, hiding the window only from SelectRank. Rank buttons are gated
 * by flags that UpdateAvatarRank sets from the player's rank, quest buttons by canSelect, and both
 * by disablePress, which StartQuest raises while warping to WorldMap. A quest slot maps through
 * _mSelectQuest.structQuest[i].selectIndex to DataQuest.Instance.dataQuest. ForceSelectQuest50
 * jumps straight to confirming slot 9 and marks the session so closing takes a separate path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestSelection : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake is the one reached
    /// through Instance.
    /// </summary>
    public static QuestSelection Instance;

    public TweenAlpha windowTween;

    public enum QuestState
    {
        SelectRank,
        SelectQuest,
        ConfirmQuest
    }
    public QuestState questState;

    public ManageSelectQuest _mSelectQuest; // index 0-9

    [Header("GameObject")]
    [Space(10)]
    public GameObject selectRankOBJ;
    public GameObject selectQuestOBJ;
    public GameObject confirmQuestOBJ;

    [Space(10)]
    [Header("List")]
    public List<ManageSelectRank> rankSelect;
    /// <summary>
    /// Hidden when rank 1 is chosen and shown again whenever the SelectRank panel is restored.
    /// </summary>
    public GameObject stageRoven;

    [Space(10)]
    [Header("Quest Detail")]
    public UILabel headerText;
    [Space(10)]
    public List<ObjectiveDescript> objectiveDescript;

    public GameObject startQuestButton;
    public UILabel requireText;

    /// <summary>
    /// Ten entries, where index N-1 gates SelectQuestIndexN; this class only reads it.
    /// </summary>
    public List<bool> canSelect;

    [Serializable]
    public class ObjectiveDescript
    {
        public UILabel description;
        public UI2DSprite iconItem;
        public UILabel itemName;
    }

    PlayerAvatar pAvatar;
    /// <summary>
    /// Mirror the enabled state of the rank buttons and are set together with them in
    /// UpdateAvatarRank.
    /// </summary>
    bool canSelectR5, canSelectR4, canSelectR3, canSelectR2, canSelectR1;
    /// <summary>
    /// Raised by StartQuest so no button reacts during the warp; cleared by CloseWindow and
    /// ForceCloseWindow.
    /// </summary>
    bool disablePress;
    /// <summary>
    /// dataQuest index handed to DataQuest.selectIndexQuest on start; it is written only when the
    /// rank check passes.
    /// </summary>
    int confirmIndexQuest;
    /// <summary>
    /// Pairs the ManageController(false) on open with a single ManageController(true) on close,
    /// even if OpenWindow runs again while already open.
    /// </summary>
    bool manualOpen;

    // leo special case
    bool leoCloseQuest;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // OpenWindow reads pAvatar, so it must not run before Start has found the object tagged
        // Player.
        pAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
    }

    public void OpenWindow()
    {
        if (!manualOpen)
        {
            ControlGUI.Instance.ManageController(false);
            manualOpen = true;
        }
        windowTween.PlayForward();
        questState = QuestState.SelectRank;

        // Rank gates are recomputed on every open, so a rank gained since the last visit takes
        // effect right away.
        UpdateAvatarRank(pAvatar.playerRank);
        UpdateStateScene(questState);
    }

    public void CloseWindow()
    {
        if (disablePress)
            return;

        // leo closequest
        if (leoCloseQuest)
        {
            // The forced path closes the window from any state in one press instead of stepping
            // back.
            if (manualOpen)
            {
                ControlGUI.Instance.ManageController(true);
                manualOpen = false;
            }
            SoundManagerA.Instance.PlayingSound("Cancel");
            questState = QuestState.SelectRank;
            windowTween.PlayReverse();
            // Only this forced close sets lastBattleDecision; the normal cancel path leaves it
            // alone.
            ControlMessageBox.Instance.lastBattleDecision = true;
            leoCloseQuest = false;
        } else {

            // Only a cancel that closes the window hands the controller back.
            if (manualOpen && questState == QuestState.SelectRank)
            {
                ControlGUI.Instance.ManageController(true);
                manualOpen = false;
            }

            SoundManagerA.Instance.PlayingSound("Cancel");
            if (questState == QuestState.SelectRank)
            {
                // Closing from the first step also refreshes the message on the object tagged
                // NPC-Black before the window fades out.
                GameObject.FindGameObjectWithTag("NPC-Black").GetComponent<NpcMessage>().SetMessage();
                windowTween.PlayReverse();
            }
            else if (questState == QuestState.SelectQuest)
            {
                // Backing out of quest selection returns to the rank panel; stageRoven is shown
                // again there if rank 1 had hidden it.
                questState = QuestState.SelectRank;
                UpdateStateScene(questState);
            }
            else if (questState == QuestState.ConfirmQuest)
            {
                questState = QuestState.SelectQuest;
                UpdateStateScene(questState);
            }
            leoCloseQuest = false;
        }
        disablePress = false;
    }

    /// <summary>
    /// Called through Invoke from StartQuest; it only hides the window and unlocks presses, leaving
    /// questState, manualOpen and the controller as they are.
    /// </summary>
    public void ForceCloseWindow()
    {
        windowTween.PlayReverse();
        disablePress = false;
    }

    /// <summary>
    /// Each SelectRankN checks its own flag and disablePress, switches to the quest panel, then has
    /// _mSelectQuest fill the ten slots for rank N.
    /// </summary>
    public void SelectRank5()
    {
        if (!canSelectR5)
            return;
        if (disablePress)
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.SelectQuest;
        UpdateStateScene(questState);
        _mSelectQuest.SettingSelectQuest(5);
    }

    public void SelectRank4()
    {
        if (!canSelectR4)
            return;
        if (disablePress)
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.SelectQuest;
        UpdateStateScene(questState);
        _mSelectQuest.SettingSelectQuest(4);
    }

    public void SelectRank3()
    {
        if (!canSelectR3)
            return;
        if (disablePress)
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.SelectQuest;
        UpdateStateScene(questState);
        _mSelectQuest.SettingSelectQuest(3);
    }

    public void SelectRank2()
    {
        if (!canSelectR2)
            return;
        if (disablePress)
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.SelectQuest;
        UpdateStateScene(questState);
        _mSelectQuest.SettingSelectQuest(2);
    }

    public void SelectRank1()
    {
        if (!canSelectR1)
            return;
        if (disablePress)
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.SelectQuest;
        UpdateStateScene(questState);
        _mSelectQuest.SettingSelectQuest(1);
        // Only rank 1 hides stageRoven.
        stageRoven.SetActive(false);
    }

    // leo special case
    public void ForceSelectQuest50()
    {
        // Skips the canSelect and disablePress checks. The rank 1 list is loaded first so that
        // structQuest[9] holds a quest from that list before it is read. The state passes through
        // SelectQuest before ConfirmQuest.
        leoCloseQuest = true;
        questState = QuestState.SelectQuest;
        UpdateStateScene(questState);
        _mSelectQuest.SettingSelectQuest(1);
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[9].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[9].selectIndex);
    }

    /// <summary>
    /// Exactly one of the three panels is left active for each state; a value outside the enum
    /// changes nothing.
    /// </summary>
    public void UpdateStateScene(QuestState _qState)
    {
        if (_qState == QuestState.SelectRank)
        {
            selectRankOBJ.SetActive(true);
            selectQuestOBJ.SetActive(false);
            confirmQuestOBJ.SetActive(false);
            // Restores the panel hidden by SelectRank1.
            if (!stageRoven.activeSelf)
                stageRoven.SetActive(true);
        }
        else if (_qState == QuestState.SelectQuest)
        {
            selectRankOBJ.SetActive(false);
            selectQuestOBJ.SetActive(true);
            confirmQuestOBJ.SetActive(false);
        }
        else if (_qState == QuestState.ConfirmQuest)
        {
            selectRankOBJ.SetActive(false);
            selectQuestOBJ.SetActive(false);
            confirmQuestOBJ.SetActive(true);
        }
    }

    /// <summary>
    /// A lower rank number unlocks more buttons: Rank5 enables only index 0, and each step down
    /// adds one, so Rank3 enables indices 0 to 2 and sets canSelectR5, R4 and R3. A rank not listed
    /// leaves buttons and flags unchanged.
    /// </summary>
    public void UpdateAvatarRank(PlayerRank _rank)
    {
        if (_rank == PlayerRank.Rank5)
        {
            rankSelect[0].CanSelect();
            rankSelect[1].DisableSelect();
            rankSelect[2].DisableSelect();
            rankSelect[3].DisableSelect();
            rankSelect[4].DisableSelect();
            canSelectR5 = true;
            canSelectR4 = false;
            canSelectR3 = false;
            canSelectR2 = false;
            canSelectR1 = false;
        }
        else if (_rank == PlayerRank.Rank4)
        {
            rankSelect[0].CanSelect();
            rankSelect[1].CanSelect();
            rankSelect[2].DisableSelect();
            rankSelect[3].DisableSelect();
            rankSelect[4].DisableSelect();
            canSelectR5 = true;
            canSelectR4 = true;
            canSelectR3 = false;
            canSelectR2 = false;
            canSelectR1 = false;
        }
        else if (_rank == PlayerRank.Rank3)
        {
            rankSelect[0].CanSelect();
            rankSelect[1].CanSelect();
            rankSelect[2].CanSelect();
            rankSelect[3].DisableSelect();
            rankSelect[4].DisableSelect();
            canSelectR5 = true;
            canSelectR4 = true;
            canSelectR3 = true;
            canSelectR2 = false;
            canSelectR1 = false;
        }
        else if (_rank == PlayerRank.Rank2)
        {
            rankSelect[0].CanSelect();
            rankSelect[1].CanSelect();
            rankSelect[2].CanSelect();
            rankSelect[3].CanSelect();
            rankSelect[4].DisableSelect();
            canSelectR5 = true;
            canSelectR4 = true;
            canSelectR3 = true;
            canSelectR2 = true;
            canSelectR1 = false;
        }
        else if (_rank == PlayerRank.Rank1)
        {
            rankSelect[0].CanSelect();
            rankSelect[1].CanSelect();
            rankSelect[2].CanSelect();
            rankSelect[3].CanSelect();
            rankSelect[4].CanSelect();
            canSelectR5 = true;
            canSelectR4 = true;
            canSelectR3 = true;
            canSelectR2 = true;
            canSelectR1 = true;
        }
    }

    // event
    public void StartQuest()
    {
        if (disablePress)
            return;

        // Locked first so a second press during the warp does nothing.
        disablePress = true;
        // The chosen quest is published before the warp so the next scene can read it.
        DataQuest.Instance.selectIndexQuest = confirmIndexQuest;
        ControlMessageBox.Instance.SetWarpScene("WorldMap", true);
        ControlMessageBox.Instance.WarpScene();
        // The name is passed as a string to Invoke, so renaming ForceCloseWindow would silently
        // stop the delayed close.
        Invoke("ForceCloseWindow", 0.5f);
    }

    /// <summary>
    /// Each SelectQuestIndexN checks disablePress and canSelect[N-1], switches to the confirm panel
    /// and fills it from structQuest[N-1].selectIndex.
    /// </summary>
    public void SelectQuestIndex01()
    {
        if (disablePress)
            return;
        if (!canSelect[0])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[0].selectIndex);
        // SettingConfirmQuestText builds its prompt from headerText.text, so SetQuestDetail must
        // run before it.
        SettingConfirmQuestText(_mSelectQuest.structQuest[0].selectIndex);
    }

    public void SelectQuestIndex02()
    {
        if (disablePress)
            return;
        if (!canSelect[1])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[1].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[1].selectIndex);
    }

    public void SelectQuestIndex03()
    {
        if (disablePress)
            return;
        if (!canSelect[2])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[2].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[2].selectIndex);
    }

    public void SelectQuestIndex04()
    {
        if (disablePress)
            return;
        if (!canSelect[3])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[3].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[3].selectIndex);
    }

    public void SelectQuestIndex05()
    {
        if (disablePress)
            return;
        if (!canSelect[4])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[4].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[4].selectIndex);
    }

    public void SelectQuestIndex06()
    {
        if (disablePress)
            return;
        if (!canSelect[5])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[5].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[5].selectIndex);
    }

    public void SelectQuestIndex07()
    {
        if (disablePress)
            return;
        if (!canSelect[6])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[6].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[6].selectIndex);
    }

    public void SelectQuestIndex08()
    {
        if (disablePress)
            return;
        if (!canSelect[7])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[7].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[7].selectIndex);
    }

    public void SelectQuestIndex09()
    {
        if (disablePress)
            return;
        if (!canSelect[8])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[8].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[8].selectIndex);
    }

    public void SelectQuestIndex10()
    {
        if (disablePress)
            return;
        if (!canSelect[9])
            return;

        SoundManagerA.Instance.PlayingSound("Touch");
        questState = QuestState.ConfirmQuest;
        UpdateStateScene(questState);
        SetQuestDetail(_mSelectQuest.structQuest[9].selectIndex);
        SettingConfirmQuestText(_mSelectQuest.structQuest[9].selectIndex);
    }

    // update quest detail
    public void SetQuestDetail(int _index)
    {
        // update header
        headerText.text = DataQuest.Instance.dataQuest[_index].questName;

        // update obj
        // main
        objectiveDescript[0].description.text = DataQuest.Instance.ConvertObjectiveToDescription(DataQuest.Instance.dataQuest[_index].mainObjective.objective
            , DataQuest.Instance.dataQuest[_index].mainObjective.objectiveID, DataQuest.Instance.dataQuest[_index].mainObjective.amount);
        // Uses the same slot layout as the active-quest panel, so each dataQuest entry needs at
        // least three rewards and two sub objectives.
        objectiveDescript[0].iconItem.sprite2D = DataMaterial.Instance.ConvertNameToIcon(DataQuest.Instance.dataQuest[_index].reward[0].itemName);
        objectiveDescript[0].itemName.text = DataQuest.Instance.dataQuest[_index].reward[0].amount + " " + DataQuest.Instance.dataQuest[_index].reward[0].itemName;
        // sub1
        objectiveDescript[1].description.text = DataQuest.Instance.ConvertObjectiveToDescription(DataQuest.Instance.dataQuest[_index].subObjective[0].objective
            , DataQuest.Instance.dataQuest[_index].subObjective[0].objectiveID, DataQuest.Instance.dataQuest[_index].subObjective[0].amount);
        objectiveDescript[1].iconItem.sprite2D = DataMaterial.Instance.ConvertNameToIcon(DataQuest.Instance.dataQuest[_index].reward[1].itemName);
        objectiveDescript[1].itemName.text = DataQuest.Instance.dataQuest[_index].reward[1].amount + " " + DataQuest.Instance.dataQuest[_index].reward[1].itemName;
        // sub2
        objectiveDescript[2].description.text = DataQuest.Instance.ConvertObjectiveToDescription(DataQuest.Instance.dataQuest[_index].subObjective[1].objective
            , DataQuest.Instance.dataQuest[_index].subObjective[1].objectiveID, DataQuest.Instance.dataQuest[_index].subObjective[1].amount);
        objectiveDescript[2].iconItem.sprite2D = DataMaterial.Instance.ConvertNameToIcon(DataQuest.Instance.dataQuest[_index].reward[2].itemName);
        objectiveDescript[2].itemName.text = DataQuest.Instance.dataQuest[_index].reward[2].amount + " " + DataQuest.Instance.dataQuest[_index].reward[2].itemName;
    }

    public void SettingConfirmQuestText(int _index)
    {
        // A requireRank of 0 means no requirement; any other value is checked through
        // RankingBoard.CheckRequireRank.
        if (DataQuest.Instance.dataQuest[_index].requireRank == 0)
        {
            // languageSet 0 picks the non-English text and any other value picks English.
            if (VariableStatic.languageSet == 0)
            {
                requireText.text = "คุณต้องการจะรับเควส\n" + headerText.text + "\nหรือไม่?";
            } else {
                requireText.text = "Are you sure to start quest \n" + headerText.text + "?";
            }
            startQuestButton.SetActive(true);
            confirmIndexQuest = _index;
        } else
        {
            // check rank present
            if (RankingBoard.Instance.CheckRequireRank(DataQuest.Instance.dataQuest[_index].requireRank))
            {
                if (VariableStatic.languageSet == 0)
                {
                    requireText.text = "คุณต้องการจะรับเควส\n" + headerText.text + "\nหรือไม่?";
                } else {
                    requireText.text = "Are you sure to start quest \n" + headerText.text + "?";
                }
                startQuestButton.SetActive(true);
                confirmIndexQuest = _index;
            } else
            {
                if (VariableStatic.languageSet == 0)
                {
                    requireText.text = "ต้องการ Rank ขั้นต่ำ " + DataQuest.Instance.dataQuest[_index].requireRank + "\n ถึงจะรับเควสนี้ได้";
                } else {
                    requireText.text = "Require minimum rank " + DataQuest.Instance.dataQuest[_index].requireRank + " to start this quest";
                }
                // When the check fails, the start button is hidden and confirmIndexQuest keeps its
                // earlier value, so StartQuest cannot be pressed with the refused quest.
                startQuestButton.SetActive(false);
            }
        }
    }
}
