/*
 * Shows mission text on screen: quest announcements that type out and clear after five seconds,
 * clear and fail banners with spawned effects, and a countdown after a clear. When the countdown
 * reaches 1, it hands off to the quest and summary screens, with a separate path for the last
 * quest.
 */
using UnityEngine;
using System.Collections;

public class DescriptionText : MonoBehaviour {

    public static DescriptionText Instance;

    public GameObject questText;
    public GameObject missionFailedText;
    public GameObject missionClearText;

    public GameObject timerGroupText;
    public UILabel timerText;

    public GameObject effectMissionFailed;
    public GameObject effectMissionClear;

	void Awake () 
    {
        Instance = this;
	}
	

    /// <summary>
    /// Rewinds every tween so a later PlayForward replays from the start, and sets the timer label
    /// back to 10 to match where the countdown begins.
    /// </summary>
    public void ResetDefault()
    {
        questText.GetComponent<UILabel>().text = string.Empty;
        questText.GetComponent<TypewriterEffect>().ResetToBeginning();
        questText.GetComponent<TypewriterEffect>().enabled = false;
        questText.GetComponent<TweenAlpha>().ResetToBeginning();

        missionFailedText.GetComponent<TweenScale>().ResetToBeginning();
        missionFailedText.GetComponent<TweenAlpha>().ResetToBeginning();

        missionClearText.GetComponent<TweenScale>().ResetToBeginning();
        missionClearText.GetComponent<TweenAlpha>().ResetToBeginning();

        timerText.text = "10";
    }

    public void SetQuestText(string _Text)
    {
        questText.GetComponent<UILabel>().enabled = true;
        questText.GetComponent<UILabel>().text = _Text;
        questText.GetComponent<TypewriterEffect>().enabled = true;
        questText.GetComponent<TypewriterEffect>().ResetToBeginning();
        questText.GetComponent<TweenAlpha>().PlayForward();

        // Scheduled by name, and each call adds its own timer. A second quest text set within five
        // seconds is therefore cleared by the first call's timer.
        Invoke("ResetText", 5.0f);
    }

    void ResetText()
    {
        questText.GetComponent<TypewriterEffect>().enabled = false;
        questText.GetComponent<UILabel>().text = string.Empty;
    }   

    public void PlayMissionClear()
    {
		missionClearText.GetComponent<TweenScale> ().PlayForward ();
		Instantiate (effectMissionClear, missionClearText.transform.position, Quaternion.identity);

        StartCoroutine(CountReturn());
    }

    public void PlayMissionFailed()
    {
		missionFailedText.GetComponent<TweenScale> ().PlayForward ();
		Instantiate (effectMissionFailed, missionFailedText.transform.position, Quaternion.identity);
    }

    IEnumerator CountReturn()
    {
        yield return new WaitForSeconds(1.5f);

        timerGroupText.GetComponent<TweenAlpha>().PlayForward();

        yield return new WaitForSeconds(0.5f);

        // Counts from 10 to 0 at one number per second. The hand-off runs after 1 has shown for a
        // second, then 0 shows for one more second before the timer fades out.
        for (int i = 10; i >= 0; i--)
        {
            timerText.text = i.ToString();

            yield return new WaitForSeconds(1.0f);

            if (i == 1)
            {
                // On the last quest, enemies are disabled, the final ranking starts and the
                // fireworks stop. Otherwise, sub-conditions are checked, the summary opens and
                // materials are added to the bag.
                if (QuestManage.Instance.lastQuest)
                {
                    QuestManage.Instance.DisableCodeAllEnemy();
                    StartCoroutine(SummaryScreen.Instance.UpdateLastRanking());
                    RovenOpening.Instance.DisableFirework();
                }
                else
                {
                    QuestManage.Instance.DisableCodeAllEnemy();
                    QuestManage.Instance.CheckSubCondtion();
                    SummaryScreen.Instance.OpenMenu();
                    QuestManage.Instance.AddMaterialToBag();
                }            
                
            }
        }

        timerGroupText.GetComponent<TweenAlpha>().PlayReverse();
    }
}
