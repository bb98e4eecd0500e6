/*
 * Shows the active quest in a panel that opens and closes: its name, three objective descriptions
 * with reward icons and labels, live progress counts, and the time left as mm:ss. The data comes
 * from QuestManage.Instance.questData and timerQuest, with descriptions built by DataQuest and
 * icons by DataMaterial. ShowQuestInfo toggles the panel and refreshes everything when it opens.
 * UpdateStat can be called repeatedly and only refreshes while the panel is shown. The static text
 * is written once per quest, guarded by the shared QuestManage.Instance.setDescription flag, which
 * this class sets but never clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestInfo : MonoBehaviour
{
    [Header("Main OBJ")]
    [Space(10)]
    public GameObject questInfoMenu;

    [Space(10)]
    public UILabel headerText;
    public UILabel timeText;

    [Space(10)]
    public List<ObjectiveDescript> objectiveDescript;

    /// <summary>
    /// Lets UpdateStat attempt the description pass once while the panel is shown; it is public so
    /// other code can reset it.
    /// </summary>
    [HideInInspector] public bool firstUpdate;
    /// <summary>
    /// Visibility as tracked here; only ShowQuestInfo changes it.
    /// </summary>
    bool isShow;

    [Serializable]
    public class ObjectiveDescript
    {
        public UILabel description;
        public UILabel description2;
        public UI2DSprite iconItem;
        public UILabel itemName;
    }

    public void ShowQuestInfo()
    {
        if (isShow)
        {
            SoundManagerA.Instance.PlayingSoundTimeScale("Cancel");
            questInfoMenu.SetActive(false);
            isShow = false;
        }
        else
        {
            SoundManagerA.Instance.PlayingSoundTimeScale("Touch");
            // The text is filled before SetActive(true), so the panel never shows a frame of stale
            // labels.
            SettextDescription();
            UpdateObjectiveStatus();
            timeText.text = UpdateTimingQuest(QuestManage.Instance.timerQuest);
            questInfoMenu.SetActive(true);
            isShow = true;
        }
    }

    public void UpdateStat()
    {
        if (isShow)
        {
            // SettextDescription still checks setDescription itself, so this flag only saves
            // repeated calls, not repeated writes.
            if (!firstUpdate)
            {
                SettextDescription();
                firstUpdate = true;
            }
            timeText.text = UpdateTimingQuest(QuestManage.Instance.timerQuest);
            UpdateObjectiveStatus();
        }
    }

    void SettextDescription()
    {
        // Once the shared flag is true, header, descriptions and reward labels stay as they are
        // until other code clears it for the next quest.
        if (QuestManage.Instance.setDescription)
            return;

        // header
        headerText.text = QuestManage.Instance.questData.questName;

        // update obj
        // main
        objectiveDescript[0].description.text = DataQuest.Instance.ConvertObjectiveToDescription(QuestManage.Instance.questData.mainObjective.objective
            , QuestManage.Instance.questData.mainObjective.objectiveID, QuestManage.Instance.questData.mainObjective.amount);
        // Reward index matches objective slot; the label reads amount, a space, then name, so
        // amount 3 gives "3 " followed by the item name.
        objectiveDescript[0].iconItem.sprite2D = DataMaterial.Instance.ConvertNameToIcon(QuestManage.Instance.questData.reward[0].itemName);
        objectiveDescript[0].itemName.text = QuestManage.Instance.questData.reward[0].amount + " " + QuestManage.Instance.questData.reward[0].itemName;
        // sub1
        objectiveDescript[1].description.text = DataQuest.Instance.ConvertObjectiveToDescription(QuestManage.Instance.questData.subObjective[0].objective
            , QuestManage.Instance.questData.subObjective[0].objectiveID, QuestManage.Instance.questData.subObjective[0].amount);
        objectiveDescript[1].iconItem.sprite2D = DataMaterial.Instance.ConvertNameToIcon(QuestManage.Instance.questData.reward[1].itemName);
        objectiveDescript[1].itemName.text = QuestManage.Instance.questData.reward[1].amount + " " + QuestManage.Instance.questData.reward[1].itemName;
        // sub2
        objectiveDescript[2].description.text = DataQuest.Instance.ConvertObjectiveToDescription(QuestManage.Instance.questData.subObjective[1].objective
            , QuestManage.Instance.questData.subObjective[1].objectiveID, QuestManage.Instance.questData.subObjective[1].amount);
        objectiveDescript[2].iconItem.sprite2D = DataMaterial.Instance.ConvertNameToIcon(QuestManage.Instance.questData.reward[2].itemName);
        objectiveDescript[2].itemName.text = QuestManage.Instance.questData.reward[2].amount + " " + QuestManage.Instance.questData.reward[2].itemName;

        QuestManage.Instance.setDescription = true;
    }

    void UpdateObjectiveStatus()
    {
        // Only SlayMonster and CollectItem objectives get a counter, e.g. amountCurrent 2 and
        // amount 5 give "(2/5)"; any other objective type clears the label so an old count does
        // not linger.
        if (QuestManage.Instance.questData.mainObjective.objective == Objective.SlayMonster ||
            QuestManage.Instance.questData.mainObjective.objective == Objective.CollectItem)
        {
            objectiveDescript[0].description2.text = "(" + QuestManage.Instance.questData.mainObjective.amountCurrent + "/" + 
                QuestManage.Instance.questData.mainObjective.amount + ")";
        } else {
            objectiveDescript[0].description2.text = string.Empty;
        }
        if (QuestManage.Instance.questData.subObjective[0].objective == Objective.SlayMonster ||
            QuestManage.Instance.questData.subObjective[0].objective == Objective.CollectItem)
        {
            objectiveDescript[1].description2.text = "(" + QuestManage.Instance.questData.subObjective[0].amountCurrent + "/" +
                QuestManage.Instance.questData.subObjective[0].amount + ")";
        } else {
            objectiveDescript[1].description2.text = string.Empty;
        }
        if (QuestManage.Instance.questData.subObjective[1].objective == Objective.SlayMonster ||
            QuestManage.Instance.questData.subObjective[1].objective == Objective.CollectItem)
        {
            objectiveDescript[2].description2.text = "(" + QuestManage.Instance.questData.subObjective[1].amountCurrent + "/" +
                QuestManage.Instance.questData.subObjective[1].amount + ")";
        } else {
            objectiveDescript[2].description2.text = string.Empty;
        }
    }

    /// <summary>
    /// Formats a second count as MM:SS. Minutes are taken modulo 60, so hours are dropped: 3725
    /// gives 62.08 % 60 = 2 minutes and 3725 % 60 = 5 seconds, which yields "02:05". Fractions are
    /// floored, so 59.9 gives "00:59".
    /// </summary>
    public string UpdateTimingQuest(float _second)
    {
        string timeLeft = string.Empty;

        //set min
        if (_second >= 60)
        {
            int Mins = Mathf.FloorToInt(_second / 60 % 60);
            if (Mins < 10)
            {
                timeLeft = timeLeft + "0" + Mins + ":";
            } else
            {
                timeLeft = timeLeft + Mins + ":";
            }
        } else
        {
            // Under one minute the minute field is fixed at "00:" instead of being computed.
            timeLeft = timeLeft + "00:";
        }

        // set Sec
        int Secs = Mathf.FloorToInt(_second % 60);
        if (Secs < 10)
        {
            timeLeft = timeLeft + "0" + Secs;
        } else
        {
            timeLeft = timeLeft + Secs;
        }

        return timeLeft;
    }
}
