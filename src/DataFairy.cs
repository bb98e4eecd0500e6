/*
 * Keeps the fairy-companion data and the current selection alive across scene loads, and reaches
 * the rest of the game through the static Instance. CheckFairy turns selectID into a spawned or
 * reused "Fairy" object. It gives that object the animator controller named after the chosen
 * fairy, places it on the Player-tagged object, and copies the fairy's effect type and level-based
 * percent into selectEffectType and percent. The story coroutines play a timed summon cutscene.
 * CompleteFStory then unlocks the fairy at index 0, selects ID 8001 and calls CheckFairy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataFairy : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently woken instance wins.
    /// </summary>
    public static DataFairy Instance;

    [System.Serializable]
    public class FairyData
    {
        public string fairyName;
        public int fairyID;
        public int fairyLv;
        public int effectType;
        public List<float> percent;
    }

    public bool enableDropDust, disableFairyStory;
    public int indexF;
    /// <summary>
    /// Holds a fairy ID, not a list index, and 0 means no companion. CheckFairy maps it to an index
    /// through FindFairyIndex.
    /// </summary>
    public int selectID;

    public int selectEffectType;
    /// <summary>
    /// Filled by LoadingStat from the selected fairy's percent list, using the entry for its
    /// current level.
    /// </summary>
    public float percent;

    public List<FairyData> fairyData;

    /// <summary>
    /// The one spawned companion object, reused on later CheckFairy calls instead of being spawned
    /// again.
    /// </summary>
    public GameObject saveFairy;

    void Awake()
    {
        // Keeps this GameObject across scene loads, so fairy levels and the selection survive
        // scene changes.
        DontDestroyOnLoad(this);
        Instance = this;
    }

    /// <summary>
    /// Picks a random fairy among indices 0 to 6 and redraws until it finds one below level 3, or
    /// keeps the first pick once every fairy is at level 3. It returns an index, not an ID.
    /// </summary>
    public int RandomFairy()
    {
        indexF = 0;
        do
        {
            indexF = Random.Range(0, 7);
        }
        while (fairyData[indexF].fairyLv >= 3 && fairyData.Exists(f => f.fairyLv < 3));
        return indexF;
    }

    public void CheckFairy()
    {
        if (selectID != 0)
        {
            if (saveFairy != null)
            {
                // A companion already exists, so only its controller and position change.
                saveFairy.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("PetAnimator/" + fairyData[FindFairyIndex(selectID)].fairyName) as RuntimeAnimatorController;
                saveFairy.transform.position = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position;
                LoadingStat(FindFairyIndex(selectID));
            }
            else
            {
                // No companion exists yet, so the "PetAnimator/Fairy" prefab is spawned at the
                // origin, renamed, and then set up the same way.
                saveFairy = Instantiate(Resources.Load("PetAnimator/Fairy"), Vector3.zero, Quaternion.identity) as GameObject;
                saveFairy.name = "Fairy";
                saveFairy.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("PetAnimator/" + fairyData[FindFairyIndex(selectID)].fairyName) as RuntimeAnimatorController;
                saveFairy.transform.position = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position;
                LoadingStat(FindFairyIndex(selectID));
            }
        }
        else
        {
            if (saveFairy != null)
            {
                // A selectID of 0 removes the companion; on the next non-zero selection a new one
                // is spawned.
                Destroy(saveFairy);
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first index whose fairyID matches, or -1 when none does.
    /// </summary>
    public int FindFairyIndex(int id)
    {
        for (int a = 0; a < fairyData.Count; a++)
        {
            if (id == fairyData[a].fairyID)
            {
                return a;
            }
        }
        return -1;
    }

    public int ConvertIndexToID(int _index)
    {
        return fairyData[_index].fairyID;
    }

    public void LoadingStat(int _index)
    {
        selectEffectType = fairyData[_index].effectType;

        // Levels 1 to 3 map to percent[0] to percent[2]; for example, level 2 with percent [5, 10,
        // 15] gives 10. Level 0 or any other level leaves percent at its previous value, while
        // selectEffectType is still updated.
        if (fairyData[_index].fairyLv > 0)
        {
            switch (fairyData[_index].fairyLv)
            {
                case 1:
                    percent = fairyData[_index].percent[0];
                    break;
                case 2:
                    percent = fairyData[_index].percent[1];
                    break;
                case 3:
                    percent = fairyData[_index].percent[2];
                    break;
            }
        }
    }

    public void StartStory()
    {
        StartCoroutine("FairyStory");
    }

    IEnumerator FairyStory()
    {
        // Controls are switched off for the whole cutscene and switched back on only at the end of
        // CompleteFStory.
        ControlGUI.Instance.ManageController(false);

        yield return new WaitForSeconds(1);
        GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>().FlipCharacter();

        yield return new WaitForSeconds(1.5f);
        EffectManager.Instance.PlayingEffect("SummonF", GameObject.FindGameObjectWithTag("Gacha").transform.position);

        yield return new WaitForSeconds(2);
        EffectManager.Instance.PlayingEffect("FOpening", GameObject.FindGameObjectWithTag("Gacha").transform.position);

        yield return new WaitForSeconds(0.3f);
        // The fade runs alongside this coroutine: 20 steps of 0.05 alpha at 0.03 s each is about
        // 0.6 s, which fits inside the 1.2 s wait before the message.
        StartCoroutine(FadeInCharacter(GameObject.FindGameObjectWithTag("Flamy").GetComponent<SpriteRenderer>()));

        yield return new WaitForSeconds(1.2f);
        GameObject.FindGameObjectWithTag("Flamy").GetComponent<NpcMessage>().SetMessage();

        yield return new WaitForSeconds(0.4f);

        ControlMessageBox.Instance.StartMessage();
        // The message box is tagged "ComFStory" right after it starts.
        ControlMessageBox.Instance.specialCode = "ComFStory";
        ControlMessageBox.Instance.clearMessage = true;
    }

    IEnumerator FadeInCharacter(SpriteRenderer mainSprite)
    {
        float alphaF = 0;

        while (alphaF < 1.0f)
        {
            alphaF += 0.05f;
            // Repeated 0.05 float steps can land slightly past 1, so alpha is clamped to exactly
            // 1. RGB is forced to white on every step.
            if (alphaF > 1)
            {
                alphaF = 1;
            }
            mainSprite.color = new Color(1, 1, 1, alphaF);
            yield return new WaitForSeconds(0.03f);
        }
    }

    public void CompleteFairyStory()
    {
        StartCoroutine(CompleteFStory());
    }

    IEnumerator CompleteFStory()
    {
        // The scene is swapped while the screen fades to black over 0.8 s and then fades back.
        ControlBlackScreen.Instance.SettingFade(0, 1, 0.8f);
        yield return new WaitForSeconds(0.8f);
        ControlBlackScreen.Instance.SettingFadeReverse(0, 1, 0.8f);

        GameObject.FindGameObjectWithTag("Flamy").SetActive(false);

        // The level is set by list index 0, while CheckFairy finds the fairy by ID 8001. Both are
        // set before CheckFairy so the spawn uses the new level and selection.
        Instance.fairyData[0].fairyLv = 1;
        Instance.selectID = 8001;
        CheckFairy();

        disableFairyStory = true;

        yield return new WaitForSeconds(0.5f);

        ControlGUI.Instance.ManageController(true);
        ControlMessageBox.Instance.disableShowControl = false;
    }

}
