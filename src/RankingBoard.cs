/*
 * Keeps a leaderboard of named scores for the player and computer-controlled rivals in five
 * leagues, sorts the player's league into a scrolling list of row widgets, and animates the
 * player's row up or down when their score changes. Start finds the Player-tagged object's
 * CharacterBehavior and PlayerAvatar, adds the player to their league's list, and then Refresh
 * sorts that list in descending order into profileSort, copies it back and paints each row. The
 * summary and final openings fade the window in. After a delay, UpdateScore compares the player's
 * new score with the stored order, counts how many slots the row must move, and runs SwapRankingUP
 * or SwapRankingDown, which swap row widgets pair by pair before a final Refresh. The player's
 * entry is found by matching charBehavior.playerName, and the player's score comes from
 * DataMaterial.Instance.material[1].ItemAmount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankingBoard : MonoBehaviour
{
    /// <summary>
    /// One leaderboard entry. It is serializable so the league lists can be seeded in the
    /// Inspector. For rivals, the name is also used as the portrait sprite name by
    /// UpdateProfileRank.
    /// </summary>
    [System.Serializable]
    public class StudentProfile{
        public string name;
        public int score;
    }

    /// <summary>
    /// Assigned in Awake, so when several boards exist the last one to wake is the one other
    /// scripts reach.
    /// </summary>
    public static RankingBoard Instance;
    /// <summary>
    /// windowTween shows and hides the whole window. nextButton is reset to hidden on every opening
    /// and played forward only after any rank animation has finished.
    /// </summary>
    public TweenAlpha windowTween;
    public TweenAlpha nextButton;
    public GameObject backButton;

    /// <summary>
    /// Zero-based slot of the player's row, used both in the league list and in profile. It is set
    /// by AddPlayerToRank and Refresh, stepped by the swap coroutines, and read by SummaryRank.
    /// </summary>
    public int currentRank;
    /// <summary>
    /// Net number of slots the player's row must move, where positive means up. UpdatePlayerScore
    /// counts it and the swap coroutines use it up one step at a time.
    /// </summary>
    public int newRanking;

    /// <summary>
    /// Row widgets indexed by screen slot. The swap coroutines reorder this list so that index i
    /// keeps pointing at the row shown at position i, which UpdateProfileRank and FocusPlayer both
    /// rely on.
    /// </summary>
    [Header("List")][Space(10f)]
    public List<MProfileRank> profile;
    /// <summary>
    /// One list per league. Once the player has been added, each list must hold at least
    /// profileSort.Count entries, because Refresh reads them by index up to that count.
    /// </summary>
    public List<StudentProfile> rank5;
    public List<StudentProfile> rank4;
    public List<StudentProfile> rank3;
    public List<StudentProfile> rank2;
    public List<StudentProfile> rank1;
    /// <summary>
    /// Scratch buffer that every Refresh overwrites. Its count sets how many entries are sorted,
    /// painted and kept.
    /// </summary>
    public List<StudentProfile> profileSort;

    public UIPanel scrollPanel;

    [Space(10f)][Header("Effect")]
    public GameObject rankUpEffectOBJ;
    public GameObject pointUpEffectOBJ;
    public GameObject pointDownEffectOBJ;

    /// <summary>
    /// Temporaries used while two row widgets in profile trade places.
    /// </summary>
    private MProfileRank saveProfile;
    private MProfileRank saveProfile2;

    private CharacterBehavior charBehavior;
    private PlayerAvatar pAvatar;

    /// <summary>
    /// Set true by the summary and final openings and false by CloseWindowSummary.
    /// </summary>
    public bool isOpenRank;
    /// <summary>
    /// When true, UpdateNpcPoint leaves out the UpdatePointRoven step for the Rank1 league.
    /// </summary>
    public bool disableRovenUpdate;
    /// <summary>
    /// Makes OpenWindow and CloseWindow toggle the game controller only once per open and close
    /// pair, so repeated opens do not disable it twice.
    /// </summary>
    bool manualOpen;

    // Use this for initialization
    void Awake(){
        // Set in Awake so that other scripts can reach Instance from their own Start.
        Instance = this;
    }

    void Start(){

        // Both lookups need an object tagged Player. The two delayed calls rely on this order:
        // AddPlayerToRank runs at 0.5 s so the player's entry exists before the first sort in
        // Refresh at 0.6 s.
        charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
        pAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
        Invoke("AddPlayerToRank", 0.5f);
        Invoke("Refresh", 0.6f);
    }

    public void OpenWindow(){
        if (!manualOpen)
        {
            ControlGUI.Instance.ManageController(false);
            manualOpen = true;
        }

        SoundManagerA.Instance.PlayingSound("Touch");
        backButton.SetActive(true);
        // The rankBoard flag is cleared while the board is open by hand and set again in
        // CloseWindow.
        ControlMessageBox.Instance.rankBoard = false;
        windowTween.PlayForward();
        // Hides the next button from the start; it is played forward only once the score update
        // finishes.
        nextButton.ResetToBeginning();
        Refresh();
    }

    public void OpenWindowSummary(){
        backButton.SetActive(false);
        // The fade coroutine makes the list follow this object's sprite alpha, so the rows fade in
        // with the window.
        StartCoroutine(FadeRankingPanel());
        windowTween.PlayForward();
        nextButton.ResetToBeginning();
        Refresh();
        isOpenRank = true;
        // The 1.5 s delay lets the window finish opening before the score comparison and any swap
        // animation begin.
        Invoke("UpdateScore", 1.5f);
    }

    public void OpenWindowFinal(){
        // Sets the player's score to one above the top entry of the Rank1 list, which is index 0
        // after the last Refresh. For example, a top score of 240 becomes 241, so every entry
        // above the player scores less and UpdateScore later moves the player to slot 0. rank1
        // must not be empty here.
        DataMaterial.Instance.material[1].ItemAmount = rank1[0].score + 1;
        backButton.SetActive(false);
        StartCoroutine(FadeRankingPanel());
        windowTween.PlayForward();
        nextButton.ResetToBeginning();
        Refresh();
        isOpenRank = true;
        Invoke("UpdateScore", 1.5f);
    }

    public void CloseWindowSummary(){
        isOpenRank = false;
        // Unlike CloseWindow, this leaves the controller, the message box flag and the sounds
        // untouched.
        windowTween.PlayReverse();
    }

    public void UpdateScore(){
        // Passes the player's current score and league, so UpdatePlayerScore compares the new
        // value against the score stored at the last Refresh.
        UpdatePlayerScore(DataMaterial.Instance.material[1].ItemAmount, pAvatar.playerRank);
    }

    public void CloseWindow(){
        if (manualOpen)
        {
            ControlGUI.Instance.ManageController(true);
            manualOpen = false;
        }

        SoundManagerA.Instance.PlayingSound("Cancel");
        ControlMessageBox.Instance.rankBoard = true;
        windowTween.PlayReverse();
    }

    /// <summary>
    /// Adds the player only when their league list holds exactly nine entries. The player goes in
    /// at index 9 with their current score and becomes the last slot. Any other count, for example
    /// when the player is already present, leaves the list unchanged.
    /// </summary>
    public void AddPlayerToRank(){
        if(pAvatar.playerRank == PlayerRank.Rank5){
            if(rank5.Count == 9){
                rank5.Add(new StudentProfile());
                rank5[9].name = charBehavior.playerName;
                rank5[9].score = DataMaterial.Instance.material[1].ItemAmount;
                currentRank = 9;
            }
        }else if(pAvatar.playerRank == PlayerRank.Rank4){
            // Runs before the player's entry is appended, so the score boost reaches only the
            // rivals already in the list.
            CompareScorePlayer();
            if(rank4.Count == 9){
                rank4.Add(new StudentProfile());
                rank4[9].name = charBehavior.playerName;
                rank4[9].score = DataMaterial.Instance.material[1].ItemAmount;
                currentRank = 9;
            }
        }else if(pAvatar.playerRank == PlayerRank.Rank3){
            CompareScorePlayer();
            if(rank3.Count == 9){
                rank3.Add(new StudentProfile());
                rank3[9].name = charBehavior.playerName;
                rank3[9].score = DataMaterial.Instance.material[1].ItemAmount;
                currentRank = 9;
            }
        }else if(pAvatar.playerRank == PlayerRank.Rank2){
            CompareScorePlayer();
            if(rank2.Count == 9){
                rank2.Add(new StudentProfile());
                rank2[9].name = charBehavior.playerName;
                rank2[9].score = DataMaterial.Instance.material[1].ItemAmount;
                currentRank = 9;
            }
        }else if(pAvatar.playerRank == PlayerRank.Rank1){
            CompareScorePlayer();
            if(rank1.Count == 9){
                rank1.Add(new StudentProfile());
                rank1[9].name = charBehavior.playerName;
                rank1[9].score = DataMaterial.Instance.material[1].ItemAmount;
                currentRank = 9;
            }
        }
    }

    /// <summary>
    /// VariableStatic.upRankingPart works as a static step counter from 0 to 4. Each league from
    /// Rank4 to Rank1 gets its one-time boost only when the counter has reached that league's step,
    /// and then the counter moves on, so a league is never boosted twice.
    /// </summary>
    public void CompareScorePlayer(){
        if(VariableStatic.upRankingPart == 0){
            if(pAvatar.playerRank == PlayerRank.Rank4){
                for (int i = 0; i < rank4.Count; i++)
                {
                    // Each rival's score rises by the player's current score. For example, with
                    // the player at 150, a rival at 30 becomes 180.
                    rank4[i].score += DataMaterial.Instance.material[1].ItemAmount;
                }
                VariableStatic.upRankingPart = 1;
            }
        }
         else if (VariableStatic.upRankingPart == 1){
            if (pAvatar.playerRank == PlayerRank.Rank3)
            {
                for (int i = 0; i < rank3.Count; i++)
                {
                    rank3[i].score += DataMaterial.Instance.material[1].ItemAmount;
                }
                VariableStatic.upRankingPart = 2;
            }
        }
        else if (VariableStatic.upRankingPart == 2){
            if (pAvatar.playerRank == PlayerRank.Rank2)
            {
                for (int i = 0; i < rank2.Count; i++)
                {
                    rank2[i].score += DataMaterial.Instance.material[1].ItemAmount;
                }
                VariableStatic.upRankingPart = 3;
            }
        }
        else if (VariableStatic.upRankingPart == 3){
            if (pAvatar.playerRank == PlayerRank.Rank1)
            {
                for (int i = 0; i < rank1.Count; i++)
                {
                    rank1[i].score += DataMaterial.Instance.material[1].ItemAmount;
                }
                VariableStatic.upRankingPart = 4;
            }
        }
    }

    /// <summary>
    /// Fills profileSort slot by slot with the highest remaining score, then writes the sorted
    /// result back into the league list. Example with scores B9, A5 and C7: slot 0 keeps the strict
    /// maximum, B9. Slot 1 accepts scores of at most 9 whose name differs from slot 0 and is not
    /// already used, so A5 and then C7 pass, and C7 stays because it is higher. Slot 2 ends up with
    /// A5.
    /// </summary>
    void Refresh(){
        // Zeroing the slots first is needed because each candidate is compared with the slot's
        // current score. Without it, values left from the last call would block lower scores.
        ResetSort();
        int i = 0;
        if(pAvatar.playerRank == PlayerRank.Rank5){
            for (; i < profileSort.Count; i++)
            {
                for (int k = 0; k < profileSort.Count; k++)
                {
                    if(i > 0){
                        // A candidate qualifies if it is no higher than the slot above, at least
                        // as high as the current pick, and not already placed. Equal scores with
                        // different names can therefore sit next to each other, while a repeated
                        // name is skipped.
                        if (rank5[k].score <= profileSort[i-1].score && profileSort[i].score <= rank5[k].score && profileSort[i - 1].name != rank5[k].name && !CheckRepeatName(rank5[k].name, i)){
                            profileSort[i].score = rank5[k].score;
                            profileSort[i].name = rank5[k].name;
                        }
                    }else if(i == 0 && profileSort[i].score < rank5[k].score){
                        profileSort[i].score = rank5[k].score;
                        profileSort[i].name = rank5[k].name;
                    }

                    if(profileSort[i].name == charBehavior.playerName){
                        currentRank = i;
                    }
                    // Rank5 shows positions offset by 40, so slot 0 is displayed as 41.
                    UpdateProfileRank(profileSort[i].name, profileSort[i].score, i, 40);
                }
            }
            // The list is rebuilt from the sorted slots, so it ends up with exactly
            // profileSort.Count entries in descending order. Any entries beyond that count are
            // dropped.
            rank5.Clear();
            for (int x = 0; x < profileSort.Count; x++)
            {
                rank5.Add(new StudentProfile());
                rank5[x].name = profileSort[x].name;
                rank5[x].score = profileSort[x].score;
            }
        }else if(pAvatar.playerRank == PlayerRank.Rank4){
            // Same sort as the Rank5 branch. Here the player check and the row paint run once per
            // slot after the scan, with positions offset by 30.
            for (; i < profileSort.Count; i++)
            {
                for (int k = 0; k < profileSort.Count; k++)
                {
                    if (i > 0)
                    {
                        if (rank4[k].score <= profileSort[i - 1].score && profileSort[i].score <= rank4[k].score && profileSort[i - 1].name != rank4[k].name && !CheckRepeatName(rank4[k].name, i))
                        {
                            profileSort[i].score = rank4[k].score;
                            profileSort[i].name = rank4[k].name;
                        }
                    }else if(i == 0 && profileSort[i].score < rank4[k].score){
                        profileSort[i].score = rank4[k].score;
                        profileSort[i].name = rank4[k].name;
                    }
                }
                if (profileSort[i].name == charBehavior.playerName)
                {
                    currentRank = i;
                }
                UpdateProfileRank(profileSort[i].name, profileSort[i].score, i, 30);
            }
            rank4.Clear();
            for (int x = 0; x < profileSort.Count; x++)
            {
                rank4.Add(new StudentProfile());
                rank4[x].name = profileSort[x].name;
                rank4[x].score = profileSort[x].score;
            }
        }else if(pAvatar.playerRank == PlayerRank.Rank3){
            // Same sort, offset by 20.
            for (; i < profileSort.Count; i++)
            {
                for (int k = 0; k < profileSort.Count; k++)
                {
                    if (i > 0)
                    {
                        if (rank3[k].score <= profileSort[i - 1].score && profileSort[i].score <= rank3[k].score && profileSort[i - 1].name != rank3[k].name && !CheckRepeatName(rank3[k].name, i))
                        {
                            profileSort[i].score = rank3[k].score;
                            profileSort[i].name = rank3[k].name;
                        }
                    }
                    else if(i == 0 && profileSort[i].score < rank3[k].score){
                        profileSort[i].score = rank3[k].score;
                        profileSort[i].name = rank3[k].name;
                    }
                }
                if (profileSort[i].name == charBehavior.playerName)
                {
                    currentRank = i;
                }
                UpdateProfileRank(profileSort[i].name, profileSort[i].score, i, 20);
            }
            rank3.Clear();
            for (int x = 0; x < profileSort.Count; x++)
            {
                rank3.Add(new StudentProfile());
                rank3[x].name = profileSort[x].name;
                rank3[x].score = profileSort[x].score;
            }
        }else if(pAvatar.playerRank == PlayerRank.Rank2){
            // Same sort, offset by 10.
            for (; i < profileSort.Count; i++)
            {
                for (int k = 0; k < profileSort.Count; k++)
                {
                    if (i > 0)
                    {
                        if (rank2[k].score <= profileSort[i - 1].score && profileSort[i].score <= rank2[k].score && profileSort[i - 1].name != rank2[k].name && !CheckRepeatName(rank2[k].name, i))
                        {
                            profileSort[i].score = rank2[k].score;
                            profileSort[i].name = rank2[k].name;
                        }
                    }
                    else if(i == 0 && profileSort[i].score < rank2[k].score){
                        profileSort[i].score = rank2[k].score;
                        profileSort[i].name = rank2[k].name;
                    }
                }
                if (profileSort[i].name == charBehavior.playerName)
                {
                    currentRank = i;
                }
                UpdateProfileRank(profileSort[i].name, profileSort[i].score, i, 10);
            }
            rank2.Clear();
            for (int x = 0; x < profileSort.Count; x++)
            {
                rank2.Add(new StudentProfile());
                rank2[x].name = profileSort[x].name;
                rank2[x].score = profileSort[x].score;
            }
        }else if(pAvatar.playerRank == PlayerRank.Rank1){
            // Same sort with no offset: Rank1 slots are shown as 1 and upward.
            for (; i < profileSort.Count; i++)
            {
                for (int k = 0; k < profileSort.Count; k++)
                {
                    if (i > 0)
                    {
                        if (rank1[k].score <= profileSort[i - 1].score && profileSort[i].score <= rank1[k].score && profileSort[i - 1].name != rank1[k].name && !CheckRepeatName(rank1[k].name, i))
                        {
                            profileSort[i].score = rank1[k].score;
                            profileSort[i].name = rank1[k].name;
                        }
                    }
                    else if(i == 0 && profileSort[i].score < rank1[k].score){
                        profileSort[i].score = rank1[k].score;
                        profileSort[i].name = rank1[k].name;
                    }
                }
                if (profileSort[i].name == charBehavior.playerName)
                {
                    currentRank = i;
                }
                UpdateProfileRank(profileSort[i].name, profileSort[i].score, i, 0);
            }
            rank1.Clear();
            for (int x = 0; x < profileSort.Count; x++)
            {
                rank1.Add(new StudentProfile());
                rank1[x].name = profileSort[x].name;
                rank1[x].score = profileSort[x].score;
            }
        }
        // Scrolls to the slot found for the player. If the player's name was not found,
        // currentRank keeps its earlier value.
        FocusPlayer(currentRank);
    }

    void ResetSort(){
        for (int i = 0; i < profileSort.Count; i++)
        {
            profileSort[i].score = 0;
            profileSort[i].name = string.Empty;
        }
    }

    /// <summary>
    /// Checks slots from _cycle down to 0, including the slot now being filled. For example, _cycle
    /// 2 checks slots 2, 1 and 0.
    /// </summary>
    bool CheckRepeatName(string _name, int _cycle){
        for (; _cycle >= 0; _cycle--)
        {
            if(_name == profileSort[_cycle].name){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts how far the player's row moves. Each other entry above the player that the new score
    /// beats adds one, and each entry below that beats the new score subtracts one, while ties move
    /// nothing. Example: the player is at slot 5 with a new score of 50, and slots 3 and 4 hold 45
    /// and 48, so newRanking becomes 2.
    /// </summary>
    void UpdatePlayerScore(int _score, PlayerRank _curRank){
        newRanking = 0;
        if (_curRank == PlayerRank.Rank5)
        {
            for (int i = 0; i < rank5.Count; i++)
            {
                if (_score > rank5[i].score)
                {
                    if(rank5[i].name != charBehavior.playerName && currentRank > i){
                        newRanking++;
                    }
                }
                else if (_score < rank5[i].score)
                {
                    if (rank5[i].name != charBehavior.playerName && currentRank < i)
                    {
                        newRanking--;
                    }
                }
            }
            // The player's stored entry still holds the old score, so this comparison picks the up
            // or down effect and sound. If the score is unchanged, neither plays.
            if(_score > rank5[currentRank].score){
                Instantiate(pointUpEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointUP");
            }else if(_score < rank5[currentRank].score){                
                Instantiate(pointDownEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointDown");
            }
            // Stores the new score before the swap animation, so the Refresh at the end of the
            // coroutine sorts on it.
            rank5[currentRank].score = DataMaterial.Instance.material[1].ItemAmount;
            profile[currentRank].scoreText.text = "[D7CEC1FF]" + DataMaterial.Instance.material[1].ItemAmount + "[-]";

            // Only one outcome runs. With no movement, the next button appears right away;
            // otherwise the coroutine shows it at its end.
            if (newRanking > 0)
            {
                StartCoroutine(SwapRankingUP());
            }
            else if (newRanking < 0)
            {
                StartCoroutine(SwapRankingDown());
            }else if(newRanking == 0){
                nextButton.PlayForward();
            }
        }
        else if(_curRank == PlayerRank.Rank4){
            // Same steps as the Rank5 branch, applied to the Rank4 list.
            for (int i = 0; i < rank4.Count; i++)
            {
                if (_score > rank4[i].score)
                {
                    if (rank4[i].name != charBehavior.playerName && currentRank > i)
                    {
                        newRanking++;
                    }
                }
                else if (_score < rank4[i].score)
                {
                    if (rank4[i].name != charBehavior.playerName && currentRank < i)
                    {
                        newRanking--;
                    }
                }
            }
            if (_score > rank4[currentRank].score)
            {
                Instantiate(pointUpEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointUP");
            }
            else if (_score < rank4[currentRank].score)
            {
                Instantiate(pointDownEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointDown");
            }
            rank4[currentRank].score = DataMaterial.Instance.material[1].ItemAmount;
            profile[currentRank].scoreText.text = "[D7CEC1FF]" + DataMaterial.Instance.material[1].ItemAmount + "[-]";

            if (newRanking > 0)
            {
                StartCoroutine(SwapRankingUP());
            }
            else if (newRanking < 0)
            {
                StartCoroutine(SwapRankingDown());
            }else if(newRanking == 0){
                nextButton.PlayForward();
            }
        }
        else if (_curRank == PlayerRank.Rank3)
        {
            // Same steps, applied to the Rank3 list.
            for (int i = 0; i < rank3.Count; i++)
            {
                if (_score > rank3[i].score)
                {
                    if (rank3[i].name != charBehavior.playerName && currentRank > i)
                    {
                        newRanking++;
                    }
                }
                else if (_score < rank3[i].score)
                {
                    if (rank3[i].name != charBehavior.playerName && currentRank < i)
                    {
                        newRanking--;
                    }
                }
            }
            if (_score > rank3[currentRank].score)
            {
                Instantiate(pointUpEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointUP");
            }
            else if (_score < rank3[currentRank].score)
            {
                Instantiate(pointDownEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointDown");
            }
            rank3[currentRank].score = DataMaterial.Instance.material[1].ItemAmount;
            profile[currentRank].scoreText.text = "[D7CEC1FF]" + DataMaterial.Instance.material[1].ItemAmount + "[-]";

            if (newRanking > 0)
            {
                StartCoroutine(SwapRankingUP());
            }
            else if (newRanking < 0)
            {
                StartCoroutine(SwapRankingDown());
            }else if(newRanking == 0){
                nextButton.PlayForward();
            }
        }
        else if (_curRank == PlayerRank.Rank2)
        {
            // Same steps, applied to the Rank2 list.
            for (int i = 0; i < rank2.Count; i++)
            {
                if (_score > rank2[i].score)
                {
                    if (rank2[i].name != charBehavior.playerName && currentRank > i)
                    {
                        newRanking++;
                    }
                }
                else if (_score < rank2[i].score)
                {
                    if (rank2[i].name != charBehavior.playerName && currentRank < i)
                    {
                        newRanking--;
                    }
                }
            }
            if (_score > rank2[currentRank].score)
            {
                Instantiate(pointUpEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointUP");
            }
            else if (_score < rank2[currentRank].score)
            {
                Instantiate(pointDownEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointDown");
            }
            rank2[currentRank].score = DataMaterial.Instance.material[1].ItemAmount;
            profile[currentRank].scoreText.text = "[D7CEC1FF]" + DataMaterial.Instance.material[1].ItemAmount + "[-]";

            if (newRanking > 0)
            {
                StartCoroutine(SwapRankingUP());
            }
            else if (newRanking < 0)
            {
                StartCoroutine(SwapRankingDown());
            }else if(newRanking == 0){
                nextButton.PlayForward();
            }
        }
        else if (_curRank == PlayerRank.Rank1)
        {
            // Same steps, applied to the Rank1 list.
            for (int i = 0; i < rank1.Count; i++)
            {
                if (_score > rank1[i].score)
                {
                    if (rank1[i].name != charBehavior.playerName && currentRank > i)
                    {
                        newRanking++;
                    }
                }
                else if (_score < rank1[i].score)
                {
                    if (rank1[i].name != charBehavior.playerName && currentRank < i)
                    {
                        newRanking--;
                    }
                }
            }
            if (_score > rank1[currentRank].score)
            {
                Instantiate(pointUpEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointUP");
            }
            else if (_score < rank1[currentRank].score)
            {
                Instantiate(pointDownEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().scoreText.transform.position, Quaternion.identity);
                SoundManagerA.Instance.PlayingSound("PointDown");
            }
            rank1[currentRank].score = DataMaterial.Instance.material[1].ItemAmount;
            profile[currentRank].scoreText.text = "[D7CEC1FF]" + DataMaterial.Instance.material[1].ItemAmount + "[-]";

            if (newRanking > 0)
            {
                StartCoroutine(SwapRankingUP());
            }
            else if (newRanking < 0)
            {
                StartCoroutine(SwapRankingDown());
            }else if(newRanking == 0){
                nextButton.PlayForward();
            }
        }
    }

    /// <summary>
    /// Moves the player's row up one slot per loop pass until newRanking reaches zero. The player's
    /// widget tweens up and trades places with the widget above it. Example: from slot 5 with
    /// newRanking 2, it ends at slot 3. Only the widgets move; the league data is re-sorted by the
    /// Refresh at the end.
    /// </summary>
    IEnumerator SwapRankingUP(){
        yield return new WaitForSeconds(1);
        while(newRanking > 0)
        {
            SoundManagerA.Instance.PlayingSound("CanSummon");
            profile[ currentRank ].GetComponent<SetTweenPos>().SetMoveUp();
            // Raises the player's row draw depth during the tween so it passes over the neighbour,
            // and lowers it again once the tween is done.
            profile[ currentRank ].GetComponent<MProfileRank>().IncreaseDepth();
            profile[ currentRank - 1 ].GetComponent<SetTweenPos>().SetMoveDown();

            yield return new WaitForSeconds(0.5f);

            profile[ currentRank ].GetComponent<SetTweenPos>().UpdateNewPos();
            profile[ currentRank ].GetComponent<MProfileRank>().DecreaseDepth();
            profile[ currentRank - 1 ].GetComponent<SetTweenPos>().UpdateNewPos();

            // Renames the two GameObjects to their new one-based positions: the player's row takes
            // currentRank, meaning zero-based slot currentRank - 1, and the neighbour takes
            // currentRank + 1.
            profile[ currentRank ].name = "Window Profile (" + (currentRank).ToString() + ")";
            profile[ currentRank - 1 ].name = "Window Profile (" + (currentRank + 1).ToString() + ")";

            // Swaps the two widgets in profile so the indices match the screen slots again before
            // currentRank is stepped.
            saveProfile = profile[ currentRank - 1 ];
            saveProfile2 = profile[ currentRank ];

            profile[ currentRank - 1 ] = saveProfile2;
            profile[ currentRank ] = saveProfile;

            currentRank--;
            newRanking--;
            FocusPlayer(currentRank);
            yield return new WaitForSeconds(0.5f);
        }
        SoundManagerA.Instance.PlayingSound("RankUP");
        Instantiate(rankUpEffectOBJ, profile[currentRank].GetComponent<MProfileRank>().rankText.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        // Re-sorts the data, repaints every row from the stored scores and sets currentRank again
        // from the sorted order.
        Refresh();
        nextButton.PlayForward();
    }

    /// <summary>
    /// Mirror of SwapRankingUP: it moves the player's row down one slot per pass, plays a sound on
    /// each step, has no effect at the end, and waits an extra 0.5 s before the final Refresh.
    /// </summary>
    IEnumerator SwapRankingDown()
    {
        yield return new WaitForSeconds(1);
        while(newRanking < 0)
        {
            SoundManagerA.Instance.PlayingSound("RankDown");
            profile[ currentRank ].GetComponent<SetTweenPos>().SetMoveDown();
            profile[ currentRank ].GetComponent<MProfileRank>().IncreaseDepth();
            profile[ currentRank + 1 ].GetComponent<SetTweenPos>().SetMoveUp();

            yield return new WaitForSeconds(0.5f);

            profile[ currentRank ].GetComponent<SetTweenPos>().UpdateNewPos();
            profile[ currentRank ].GetComponent<MProfileRank>().DecreaseDepth();
            profile[ currentRank + 1 ].GetComponent<SetTweenPos>().UpdateNewPos();

            // The player's row goes to zero-based slot currentRank + 1, so its one-based name uses
            // currentRank + 2.
            profile[ currentRank ].name = "Window Profile (" + (currentRank + 2).ToString() + ")";
            profile[ currentRank + 1 ].name = "Window Profile (" + (currentRank + 1).ToString() + ")";

            saveProfile = profile[ currentRank + 1 ];
            saveProfile2 = profile[ currentRank ];

            profile[ currentRank + 1 ] = saveProfile2;
            profile[ currentRank ] = saveProfile;

            currentRank++;
            newRanking++;
            FocusPlayer(currentRank);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        Refresh();
        nextButton.PlayForward();
    }

    /// <summary>
    /// Adds random points to every entry whose name differs from the player's. Unity's integer
    /// Random.Range excludes its upper bound, so the gains are 1 to 4 for Rank5, 5 to 7 for Rank4,
    /// 8 to 11 for Rank3, 13 to 20 for Rank2 and 15 to 22 for Rank1.
    /// </summary>
    public void UpdateNpcPoint(PlayerRank _rank){
        if(_rank == PlayerRank.Rank5){
            for (int i = 0; i < rank5.Count; i++)
            {
                if (rank5[i].name != charBehavior.playerName)
                {
                    rank5[i].score += Random.Range(1, 5);
                }
            }
        }else if(_rank == PlayerRank.Rank4){
            for (int i = 0; i < rank4.Count; i++)
            {
                if (rank4[i].name != charBehavior.playerName)
                {
                    rank4[i].score += Random.Range(5, 8);
                }
            }
        }else if(_rank == PlayerRank.Rank3){
            for (int i = 0; i < rank3.Count; i++)
            {
                if (rank3[i].name != charBehavior.playerName)
                {
                    rank3[i].score += Random.Range(8, 12);
                }
            }
        }else if(_rank == PlayerRank.Rank2){
            for (int i = 0; i < rank2.Count; i++)
            {
                if (rank2[i].name != charBehavior.playerName)
                {
                    rank2[i].score += Random.Range(13, 21);
                }
            }
        }else if(_rank == PlayerRank.Rank1){
            for (int i = 0; i < rank1.Count; i++)
            {
                if (rank1[i].name != charBehavior.playerName)
                {
                    rank1[i].score += Random.Range(15, 23);
                }
            }
            // In Rank1, the entry at index 0 is then pushed back ahead of everyone unless
            // disableRovenUpdate is set.
            if(!disableRovenUpdate){
                UpdatePointRoven();
            }
        }
    }

    /// <summary>
    /// Raises whichever entry sits at index 0 of rank1 above every other entry and above the
    /// player's score. Each time it is beaten, it becomes that score plus 1 to 9. Example: with
    /// index 0 at 100 and another entry at 104, it becomes 105 to 113. If the player has 120, it
    /// then becomes 121 to 129. Because each check uses the already raised value, later entries are
    /// compared against the new lead.
    /// </summary>
    void UpdatePointRoven(){
        for (int i = 0; i < rank1.Count; i++)
        {
            if(rank1[0].score < rank1[i].score){
                rank1[0].score = rank1[i].score + Random.Range(1, 10);
            }
        }
        // The check is strict, so if the player only ties index 0, nothing changes.
        if(rank1[0].score < DataMaterial.Instance.material[1].ItemAmount){
            rank1[0].score = DataMaterial.Instance.material[1].ItemAmount + Random.Range(1, 10); ;
        }
    }

    /// <summary>
    /// Paints one row. The player's row uses the avatar face sprite and a gold NGUI color tag for
    /// the position, while rivals use their name as the sprite and the plain tag. The displayed
    /// position is the slot plus one plus the league offset, so slot 2 in Rank4 shows 33.
    /// </summary>
    void UpdateProfileRank(string _name, int _score, int _rank, int _rankLeague){
        if(_name == charBehavior.playerName){
            profile[_rank].profilePic.spriteName = pAvatar.faceAvatar;
            profile[_rank].rankText.text = ("[E1BE6AFF]" + ((_rank + 1) + _rankLeague).ToString() + "[-]");
        }else{
            profile[_rank].profilePic.spriteName = _name;
            profile[_rank].rankText.text = ("[D7CEC1FF]" + ((_rank + 1) + _rankLeague).ToString() + "[-]");
        }
        profile[_rank].nameText.text = _name;
        profile[_rank].scoreText.text = "[D7CEC1FF]" + _score.ToString() + "[-]";
    }

    /// <summary>
    /// Moves the scroll panel and shifts its clip offset the opposite way. In every case the two y
    /// values add up to about -196, so the visible window stays still while the content scrolls.
    /// Slots 7 and above share the bottom-most view, and slots 2 and below share the top view.
    /// </summary>
    public void FocusPlayer(int _rank){
        if(_rank >= 7){
            scrollPanel.transform.localPosition = new Vector3(0, 370f, 0);
            scrollPanel.clipOffset = new Vector2(0, -567);
        }else if(_rank == 6){
            scrollPanel.transform.localPosition = new Vector3(0, 250f, 0);
            scrollPanel.clipOffset = new Vector2(0, -447);
        }else if(_rank == 5){
            scrollPanel.transform.localPosition = new Vector3(0, 135f, 0);
            scrollPanel.clipOffset = new Vector2(0, -331f);
        }else if(_rank == 4){
            scrollPanel.transform.localPosition = new Vector3(0, 21f, 0);
            scrollPanel.clipOffset = new Vector2(0, -217f);
        }else if(_rank == 3){
            scrollPanel.transform.localPosition = new Vector3(0, -95f, 0);
            scrollPanel.clipOffset = new Vector2(0, -101);
        }else if(_rank <= 2){
            scrollPanel.transform.localPosition = new Vector3(0, -207f, 0);
            scrollPanel.clipOffset = new Vector2(0, 11f);
        }
    }

    /// <summary>
    /// Each frame, copies this object's sprite alpha to the scroll panel so the list fades in with
    /// the window, and ends once the list is fully shown.
    /// </summary>
    IEnumerator FadeRankingPanel(){
        while(true){
            scrollPanel.alpha = GetComponent<UI2DSprite>().color.a;
            if(scrollPanel.alpha >= 1){
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// True when the player's overall position is at or better than _rank. For example, Rank3 with
    /// currentRank 4 gives 25, so a requirement of 30 passes and 20 fails.
    /// </summary>
    public bool CheckRequireRank(int _rank){
        if(SummaryRank() <= _rank){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns the slot into an overall position by adding the league offset, for example slot 0 in
    /// Rank2 becomes 11.
    /// </summary>
    public int SummaryRank(){
        int returnRank = currentRank + 1;
        if (pAvatar.playerRank == PlayerRank.Rank5)
        {
            return returnRank + 40;
        }
        else if (pAvatar.playerRank == PlayerRank.Rank4)
        {
            return returnRank + 30;
        }
        else if (pAvatar.playerRank == PlayerRank.Rank3)
        {
            return returnRank + 20;
        }
        else if (pAvatar.playerRank == PlayerRank.Rank2)
        {
            return returnRank + 10;
        }
        else if (pAvatar.playerRank == PlayerRank.Rank1)
        {
            return returnRank;
        }
        // Returned only when playerRank matches none of the five leagues.
        return 50;
    }
}
