/*
 * Activates partner NPC objects according to the player's rank and sets whether DataFairy drops
 * dust. Rank4 enables the fewest, Rank3 more, and Rank2 and Rank1 the most. Nothing here
 * deactivates an object, so NPCs that are already active stay active whatever rank is passed.
 */
using UnityEngine;

public class ManagePartnerNPC : MonoBehaviour {

    public static ManagePartnerNPC Instance;
    public GameObject luke;
    public GameObject ireen;
    public GameObject mira;
    public GameObject edward;
    public GameObject helen;
    public GameObject kite;
    public GameObject leo;
    public GameObject gacha;

	void Awake () {
        Instance = this;
	}

    public void SetNPC(PlayerRank _rank) {

        // Rank4 is the only listed rank that turns dust drops off. A rank not listed here changes
        // neither the NPCs nor the flag.
        if (_rank == PlayerRank.Rank4) {
            luke.SetActive(true);
            ireen.SetActive(true);
            DataFairy.Instance.enableDropDust = false;
        } else if (_rank == PlayerRank.Rank3) {

            luke.SetActive(true);
            ireen.SetActive(true);
            mira.SetActive(true);
            edward.SetActive(true);
            gacha.SetActive(true);
            DataFairy.Instance.enableDropDust = true;

        } else if (_rank == PlayerRank.Rank2) {

            luke.SetActive(true);
            ireen.SetActive(true);
            mira.SetActive(true);
            edward.SetActive(true);
            kite.SetActive(true);
            helen.SetActive(true);
            gacha.SetActive(true);
            DataFairy.Instance.enableDropDust = true;

        } else if (_rank == PlayerRank.Rank1) {

            luke.SetActive(true);
            ireen.SetActive(true);
            mira.SetActive(true);
            edward.SetActive(true);
            kite.SetActive(true);
            helen.SetActive(true);
            gacha.SetActive(true);
            DataFairy.Instance.enableDropDust = true;

           

            // leo appears only at Rank1, and only when RankingBoard's summary rank is 2, the
            // leoPart flag is set and quest entry 48 has at least one star.
            if (RankingBoard.Instance.SummaryRank() == 2 && (VariableStatic.leoPart == true && DataQuest.Instance.dataQuest[48].starGet > 0)) {
                leo.SetActive(true);
            }        

        }

    }
}
