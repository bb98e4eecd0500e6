/*
 * Persists one player's progress into numbered save slots through EncryptedPlayerPrefs and
 * restores it again. Every key is a fixed name with the slot number appended, and list entries
 * also put their list index before the slot, so Save and LoadData must build identical strings for
 * the same value. MiniSave writes a first profile together with the SetLoad marker that LoadData
 * checks before it reads anything. Save snapshots the Player-tagged object and the RankingBoard,
 * ForgeMenu, DataItem, DataMaterial, DataMagic, DataQuest, DataNPC and DataFairy objects, LoadData
 * pushes the stored values back into those same objects, and DeleteData removes a slot's keys.
 * MiniSave, Save and LoadData each assign EncryptedPlayerPrefs.keys before their first read or
 * write.
 */
using UnityEngine;

public class SaveData : MonoBehaviour {
    /// <summary>
    /// Static access point that other code can use to reach this component. It stays null until
    /// Awake has run, so any caller that runs before then sees null.
    /// </summary>
    public static SaveData Instance = null;

    /// <summary>
    /// Registers this component as the shared Instance. There is no check for an existing instance,
    /// so if several SaveData components wake up, the one whose Awake runs last becomes Instance.
    /// </summary>
    private void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Removes every per-slot key this class writes, so the next load falls back to the defaults
    /// given in LoadData. Every key uses the slot argument, so any slot can be cleared.
    /// </summary>
    public void DeleteData(int slot) {
        // Each key is the base name with the slot appended, so for slot 2 this removes
        // "IntroPass2" and leaves the same key of every other slot untouched.
        EncryptedPlayerPrefs.DeleteKey("IntroPass" + slot);
        EncryptedPlayerPrefs.DeleteKey("TutorialPart" + slot);
        EncryptedPlayerPrefs.DeleteKey("RankPart" + slot);
        EncryptedPlayerPrefs.DeleteKey("CheckRankPart" + slot);
        EncryptedPlayerPrefs.DeleteKey("UpRank" + slot);
        EncryptedPlayerPrefs.DeleteKey("ViolaPart1" + slot);
        EncryptedPlayerPrefs.DeleteKey("ViolaPart2" + slot);
        EncryptedPlayerPrefs.DeleteKey("GreyPart" + slot);
        EncryptedPlayerPrefs.DeleteKey("LeoPart" + slot);

        // Profile keys written by Save and MiniSave: the DataSave marker, name, level, experience,
        // status points and play time.
        EncryptedPlayerPrefs.DeleteKey("DataSave" + slot);
        EncryptedPlayerPrefs.DeleteKey("pName" + slot);
        EncryptedPlayerPrefs.DeleteKey("pLV" + slot);
        EncryptedPlayerPrefs.DeleteKey("pExp" + slot);
        EncryptedPlayerPrefs.DeleteKey("pPoint" + slot);
        EncryptedPlayerPrefs.DeleteKey("PlayTime" + slot);

        // Base stats kept under the "p" prefix. MiniSave writes their starting values and Save
        // writes the current ones.
        EncryptedPlayerPrefs.DeleteKey("pHP" + slot);
        EncryptedPlayerPrefs.DeleteKey("pMP" + slot);
        EncryptedPlayerPrefs.DeleteKey("pAT" + slot);
        EncryptedPlayerPrefs.DeleteKey("pDF" + slot);
        EncryptedPlayerPrefs.DeleteKey("pMG" + slot);

        // Equipment stat bonuses kept under the "e" prefix, matching the equipStat fields that
        // Save writes and LoadData reads.
        EncryptedPlayerPrefs.DeleteKey("eHP" + slot);
        EncryptedPlayerPrefs.DeleteKey("eMP" + slot);
        EncryptedPlayerPrefs.DeleteKey("eAT" + slot);
        EncryptedPlayerPrefs.DeleteKey("eDF" + slot);
        EncryptedPlayerPrefs.DeleteKey("eMG" + slot);

        // The seven elements share one naming pattern, and a suffix picks the field group: -EN for
        // enhancement, -CD for cooldown, -MP for the MP reduction and -CT for the cast reduction,
        // in the same order Save uses.
        EncryptedPlayerPrefs.DeleteKey("eFire-EN" + slot);
        EncryptedPlayerPrefs.DeleteKey("eWater-EN" + slot);
        EncryptedPlayerPrefs.DeleteKey("eWind-EN" + slot);
        EncryptedPlayerPrefs.DeleteKey("eEarth-EN" + slot);
        EncryptedPlayerPrefs.DeleteKey("ePower-EN" + slot);
        EncryptedPlayerPrefs.DeleteKey("eHoly-EN" + slot);
        EncryptedPlayerPrefs.DeleteKey("eDark-EN" + slot);

        EncryptedPlayerPrefs.DeleteKey("eFire-CD" + slot);
        EncryptedPlayerPrefs.DeleteKey("eWater-CD" + slot);
        EncryptedPlayerPrefs.DeleteKey("eWind-CD" + slot);
        EncryptedPlayerPrefs.DeleteKey("eEarth-CD" + slot);
        EncryptedPlayerPrefs.DeleteKey("ePower-CD" + slot);
        EncryptedPlayerPrefs.DeleteKey("eHoly-CD" + slot);
        EncryptedPlayerPrefs.DeleteKey("eDark-CD" + slot);

        // The three status resistances are stored without the "e" prefix, so their names here must
        // match BurnRes, FreezeRes and StunRes exactly as Save writes them.
        EncryptedPlayerPrefs.DeleteKey("BurnRes" + slot);
        EncryptedPlayerPrefs.DeleteKey("FreezeRes" + slot);
        EncryptedPlayerPrefs.DeleteKey("StunRes" + slot);

        EncryptedPlayerPrefs.DeleteKey("eFire-MP" + slot);
        EncryptedPlayerPrefs.DeleteKey("eWater-MP" + slot);
        EncryptedPlayerPrefs.DeleteKey("eWind-MP" + slot);
        EncryptedPlayerPrefs.DeleteKey("eEarth-MP" + slot);
        EncryptedPlayerPrefs.DeleteKey("ePower-MP" + slot);
        EncryptedPlayerPrefs.DeleteKey("eHoly-MP" + slot);
        EncryptedPlayerPrefs.DeleteKey("eDark-MP" + slot);

        EncryptedPlayerPrefs.DeleteKey("eFire-CT" + slot);
        EncryptedPlayerPrefs.DeleteKey("eWater-CT" + slot);
        EncryptedPlayerPrefs.DeleteKey("eWind-CT" + slot);
        EncryptedPlayerPrefs.DeleteKey("eEarth-CT" + slot);
        EncryptedPlayerPrefs.DeleteKey("ePower-CT" + slot);
        EncryptedPlayerPrefs.DeleteKey("eHoly-CT" + slot);
        EncryptedPlayerPrefs.DeleteKey("eDark-CT" + slot);

        // Appearance and rank keys. "Gendar" keeps its spelling because Save, MiniSave and
        // LoadData all use that exact string.
        EncryptedPlayerPrefs.DeleteKey("Gendar" + slot);
        EncryptedPlayerPrefs.DeleteKey("Hair" + slot);
        EncryptedPlayerPrefs.DeleteKey("Rank" + slot);
        EncryptedPlayerPrefs.DeleteKey("Rank5Save" + slot);
        EncryptedPlayerPrefs.DeleteKey("CurRank" + slot);

        // Ranking entries are keyed as prefix + index + slot. For index 4 in slot 1 this builds
        // "Rank5N41" and "Rank5S41". Every rank tier clears indices 0 through 8, nine names and
        // nine scores per tier.
        for (int i = 0; i < 9; i++) {
            EncryptedPlayerPrefs.DeleteKey("Rank5N" + i + slot);
            EncryptedPlayerPrefs.DeleteKey("Rank5S" + i + slot);
        }
        for (int i = 0; i < 9; i++) {
            EncryptedPlayerPrefs.DeleteKey("Rank4N" + i + slot);
            EncryptedPlayerPrefs.DeleteKey("Rank4S" + i + slot);
        }
        for (int i = 0; i < 9; i++) {
            EncryptedPlayerPrefs.DeleteKey("Rank3N" + i + slot);
            EncryptedPlayerPrefs.DeleteKey("Rank3S" + i + slot);
        }
        for (int i = 0; i < 9; i++) {
            EncryptedPlayerPrefs.DeleteKey("Rank2N" + i + slot);
            EncryptedPlayerPrefs.DeleteKey("Rank2S" + i + slot);
        }
        for (int i = 0; i < 9; i++) {
            EncryptedPlayerPrefs.DeleteKey("Rank1N" + i + slot);
            EncryptedPlayerPrefs.DeleteKey("Rank1S" + i + slot);
        }
        // The one shared count of saved ranking entries. Save writes it for whichever tier the
        // player is in when saving.
        EncryptedPlayerPrefs.DeleteKey("AmoutP" + slot);

        // Forge state: the weapon and armor enhancement levels, followed by three option values
        // for each of the two items.
        EncryptedPlayerPrefs.DeleteKey("enhanceW" + slot);
        EncryptedPlayerPrefs.DeleteKey("enhanceA" + slot);

        EncryptedPlayerPrefs.DeleteKey("enhanceOptionW1" + slot);
        EncryptedPlayerPrefs.DeleteKey("enhanceOptionW2" + slot);
        EncryptedPlayerPrefs.DeleteKey("enhanceOptionW3" + slot);

        EncryptedPlayerPrefs.DeleteKey("enhanceOptionA1" + slot);
        EncryptedPlayerPrefs.DeleteKey("enhanceOptionA2" + slot);
        EncryptedPlayerPrefs.DeleteKey("enhanceOptionA3" + slot);

        // The three item slots, which Save stores as strings from DataItem.slotCode.
        EncryptedPlayerPrefs.DeleteKey("ItemSlot1" + slot);
        EncryptedPlayerPrefs.DeleteKey("ItemSlot2" + slot);
        EncryptedPlayerPrefs.DeleteKey("ItemSlot3" + slot);

        // Material amounts are keyed by list position. This clears positions 0 through 31 for the
        // slot.
        for (int i = 0; i < 32; i++) {
            EncryptedPlayerPrefs.DeleteKey("Material" + i + slot);
        }

        // Learned flags for passive magic (positions 0–34) and active magic (positions 0–62),
        // keyed the same way Save writes them from the DataMagic lists.
        for (int i = 0; i < 35; i++) {
            EncryptedPlayerPrefs.DeleteKey("passiveLearn" + i + slot);
        }
        for (int i = 0; i < 63; i++) {
            EncryptedPlayerPrefs.DeleteKey("activeLearn" + i + slot);
        }

        // Quest star counts, one key per quest position, 0 through 49.
        for (int i = 0; i < 50; i++) {
            EncryptedPlayerPrefs.DeleteKey("starGet" + i + slot);
        }

        // Friendship values, one per NPC position, 0 through 6. Save writes these only when the
        // player is not at Rank5.
        for (int i = 0; i < 7; i++) {
            EncryptedPlayerPrefs.DeleteKey("FS" + i + slot);
        }

        // The selected NPC's ID, index, attack, cooldown and three magic slots.
        EncryptedPlayerPrefs.DeleteKey("selectNPCID" + slot);
        EncryptedPlayerPrefs.DeleteKey("selectNPCIndex" + slot);
        EncryptedPlayerPrefs.DeleteKey("selectNPCAT" + slot);
        EncryptedPlayerPrefs.DeleteKey("selectNPCCD" + slot);
        EncryptedPlayerPrefs.DeleteKey("selectNPCS1" + slot);
        EncryptedPlayerPrefs.DeleteKey("selectNPCS2" + slot);
        EncryptedPlayerPrefs.DeleteKey("selectNPCS3" + slot);

        // The magic IDs equipped in the three passive slots and four active slots. A stored 0
        // means the slot is empty.
        EncryptedPlayerPrefs.DeleteKey("SlotPassive1" + slot);
        EncryptedPlayerPrefs.DeleteKey("SlotPassive2" + slot);
        EncryptedPlayerPrefs.DeleteKey("SlotPassive3" + slot);

        EncryptedPlayerPrefs.DeleteKey("SlotActive1" + slot);
        EncryptedPlayerPrefs.DeleteKey("SlotActive2" + slot);
        EncryptedPlayerPrefs.DeleteKey("SlotActive3" + slot);
        EncryptedPlayerPrefs.DeleteKey("SlotActive4" + slot);
        // The chosen fairy, followed by the levels of fairy positions 0 through 6 and the story
        // flag.
        EncryptedPlayerPrefs.DeleteKey("SelectFairyID" + slot);
        for (int i = 0; i < 7; i++) {
           EncryptedPlayerPrefs.DeleteKey("FairyLV" + i + slot);
        }
        EncryptedPlayerPrefs.DeleteKey("FairyStory" + slot);
    }

    /// <summary>
    /// Writes a new slot's first profile for VariableStatic.currentSlot, which is used instead of a
    /// slot parameter, so that slot must already be chosen. It stores the name, appearance and base
    /// stats passed in, sets the SetLoad marker, and leaves every other key as it is.
    /// </summary>
    public void MiniSave(string _name, int _gendar, int _hair, int _hp, int _mp, int _at, int _df, int _mg) {
        // The key array is rebuilt on every call, so the encrypted writes below run with these
        // five entries no matter what was assigned before.
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";

        // IntroPass starts at 0 here. Save overwrites it with 1 on its next run.
        EncryptedPlayerPrefs.SetInt("IntroPass" + VariableStatic.currentSlot, 0);

        // TutorialPart starts at 1. Save later replaces it with the live
        // VariableStatic.tutorialPart.
        EncryptedPlayerPrefs.SetInt("TutorialPart" + VariableStatic.currentSlot, 1);
        // SetLoad is the gate LoadData checks first. Of the methods shown, only this one writes
        // it, so a slot loads only after MiniSave has run for it.
        EncryptedPlayerPrefs.SetInt("SetLoad" + VariableStatic.currentSlot, 1);
        EncryptedPlayerPrefs.SetInt("DataSave" + VariableStatic.currentSlot, 1);

        EncryptedPlayerPrefs.SetString("pName" + VariableStatic.currentSlot, _name);
        // The gender code is passed through unchanged. LoadData reads 0 as Male and any other
        // value as Female, so callers should use the same encoding that Save uses (0 for Male, 1
        // otherwise).
        EncryptedPlayerPrefs.SetInt("Gendar" + VariableStatic.currentSlot, _gendar);
        EncryptedPlayerPrefs.SetInt("Hair" + VariableStatic.currentSlot, _hair);

        // These base stats become the pHP through pMG values that LoadData copies into
        // playerStat.mainStat.
        EncryptedPlayerPrefs.SetInt("pHP" + VariableStatic.currentSlot, _hp);
        EncryptedPlayerPrefs.SetInt("pMP" + VariableStatic.currentSlot, _mp);
        EncryptedPlayerPrefs.SetInt("pAT" + VariableStatic.currentSlot, _at);
        EncryptedPlayerPrefs.SetInt("pDF" + VariableStatic.currentSlot, _df);
        EncryptedPlayerPrefs.SetInt("pMG" + VariableStatic.currentSlot, _mg);
    }

    /// <summary>
    /// Takes a full snapshot of the current game state into VariableStatic.currentSlot. It needs a
    /// Player-tagged object that carries both CharacterBehavior and PlayerAvatar, a "UI Root/Forge"
    /// object with ForgeMenu, and live RankingBoard, DataItem, DataMaterial, DataMagic, DataQuest,
    /// DataNPC and DataFairy instances. It does not write SetLoad.
    /// </summary>
    public void Save() {
        // The player object is looked up by tag on each save rather than cached, so whichever
        // object carries the "Player" tag at save time supplies the values.
        CharacterBehavior playerStat = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";

        // Marks the intro as passed whenever a full save happens, replacing the 0 that MiniSave
        // wrote.
        EncryptedPlayerPrefs.SetInt("IntroPass" + VariableStatic.currentSlot, 1);

        EncryptedPlayerPrefs.SetInt("TutorialPart" + VariableStatic.currentSlot, VariableStatic.tutorialPart);
        EncryptedPlayerPrefs.SetInt("RankPart" + VariableStatic.currentSlot, VariableStatic.upRankingPart);
        // CheckRankPart is written here, but LoadData does not read it back. It recomputes
        // checkRankPart from the stored rank instead.
        EncryptedPlayerPrefs.SetInt("CheckRankPart" + VariableStatic.currentSlot, VariableStatic.checkRankPart);

        // Each boolean story flag is stored as 1 or 0. LoadData treats only an exact 1 as true, so
        // any other stored value loads as false.
        if (VariableStatic.violaPart1) {
            EncryptedPlayerPrefs.SetInt("ViolaPart1" + VariableStatic.currentSlot, 1);
        } else {
            EncryptedPlayerPrefs.SetInt("ViolaPart1" + VariableStatic.currentSlot, 0);
        }
        if (VariableStatic.violaPart2) {
            EncryptedPlayerPrefs.SetInt("ViolaPart2" + VariableStatic.currentSlot, 1);
        } else {
            EncryptedPlayerPrefs.SetInt("ViolaPart2" + VariableStatic.currentSlot, 0);
        }
        if (VariableStatic.greyPart) {
            EncryptedPlayerPrefs.SetInt("GreyPart" + VariableStatic.currentSlot, 1);
        } else {
            EncryptedPlayerPrefs.SetInt("GreyPart" + VariableStatic.currentSlot, 0);
        }
        if (VariableStatic.upgradeRank) {
            EncryptedPlayerPrefs.SetInt("UpRank" + VariableStatic.currentSlot, 1);
        } else {
            EncryptedPlayerPrefs.SetInt("UpRank" + VariableStatic.currentSlot, 0);
        }
        if (VariableStatic.leoPart) {
            EncryptedPlayerPrefs.SetInt("LeoPart" + VariableStatic.currentSlot, 1);
        } else {
            EncryptedPlayerPrefs.SetInt("LeoPart" + VariableStatic.currentSlot, 0);
        }

        EncryptedPlayerPrefs.SetInt("DataSave" + VariableStatic.currentSlot, 1);

        EncryptedPlayerPrefs.SetString("pName" + VariableStatic.currentSlot, playerStat.playerName);
        // Level, total experience and play time are stored as floats, so LoadData must read them
        // with GetFloat under the same keys.
        EncryptedPlayerPrefs.SetFloat("pLV" + VariableStatic.currentSlot, playerStat.level);
        EncryptedPlayerPrefs.SetFloat("pExp" + VariableStatic.currentSlot, playerStat.totalExp);
        EncryptedPlayerPrefs.SetInt("pPoint" + VariableStatic.currentSlot, playerStat.statusPoint);
        EncryptedPlayerPrefs.SetFloat("PlayTime" + VariableStatic.currentSlot, playerStat.playTime);

        // mainStat holds the base stats and equipStat the equipment bonuses. They are stored under
        // separate "p" and "e" keys so that each group loads back into its own object.
        EncryptedPlayerPrefs.SetInt("pHP" + VariableStatic.currentSlot, playerStat.mainStat.hp);
        EncryptedPlayerPrefs.SetInt("pMP" + VariableStatic.currentSlot, playerStat.mainStat.mp);
        EncryptedPlayerPrefs.SetInt("pAT" + VariableStatic.currentSlot, playerStat.mainStat.at);
        EncryptedPlayerPrefs.SetInt("pDF" + VariableStatic.currentSlot, playerStat.mainStat.df);
        EncryptedPlayerPrefs.SetInt("pMG" + VariableStatic.currentSlot, playerStat.mainStat.mg);

        EncryptedPlayerPrefs.SetInt("eHP" + VariableStatic.currentSlot, playerStat.equipStat.hp);
        EncryptedPlayerPrefs.SetInt("eMP" + VariableStatic.currentSlot, playerStat.equipStat.mp);
        EncryptedPlayerPrefs.SetInt("eAT" + VariableStatic.currentSlot, playerStat.equipStat.at);
        EncryptedPlayerPrefs.SetInt("eDF" + VariableStatic.currentSlot, playerStat.equipStat.df);
        EncryptedPlayerPrefs.SetInt("eMG" + VariableStatic.currentSlot, playerStat.equipStat.mg);

        // All 28 elemental values come from equipStat.elementEnchance: seven elements across four
        // groups, with each group's suffix telling them apart.
        EncryptedPlayerPrefs.SetFloat("eFire-EN" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.fireEnchance);
        EncryptedPlayerPrefs.SetFloat("eWater-EN" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.waterEnchance);
        EncryptedPlayerPrefs.SetFloat("eWind-EN" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.windEnchance);
        EncryptedPlayerPrefs.SetFloat("eEarth-EN" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.earthEnchance);
        EncryptedPlayerPrefs.SetFloat("ePower-EN" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.powerEnchance);
        EncryptedPlayerPrefs.SetFloat("eHoly-EN" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.holyEnchance);
        EncryptedPlayerPrefs.SetFloat("eDark-EN" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.darkEnchance);

        EncryptedPlayerPrefs.SetFloat("eFire-CD" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.fireCooldown);
        EncryptedPlayerPrefs.SetFloat("eWater-CD" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.waterCooldown);
        EncryptedPlayerPrefs.SetFloat("eWind-CD" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.windCooldown);
        EncryptedPlayerPrefs.SetFloat("eEarth-CD" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.earthCooldown);
        EncryptedPlayerPrefs.SetFloat("ePower-CD" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.powerCooldown);
        EncryptedPlayerPrefs.SetFloat("eHoly-CD" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.holyCooldown);
        EncryptedPlayerPrefs.SetFloat("eDark-CD" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.darkCooldown);

        // The resistances come from the same elementEnchance object but are keyed without the "e"
        // prefix.
        EncryptedPlayerPrefs.SetFloat("BurnRes" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.burnResist);
        EncryptedPlayerPrefs.SetFloat("FreezeRes" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.freezeResist);
        EncryptedPlayerPrefs.SetFloat("StunRes" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.stunResist);

        EncryptedPlayerPrefs.SetFloat("eFire-MP" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.fireMpDec);
        EncryptedPlayerPrefs.SetFloat("eWater-MP" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.waterMpDec);
        EncryptedPlayerPrefs.SetFloat("eWind-MP" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.windMpDec);
        EncryptedPlayerPrefs.SetFloat("eEarth-MP" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.earthMpDec);
        EncryptedPlayerPrefs.SetFloat("ePower-MP" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.powerMpDec);
        EncryptedPlayerPrefs.SetFloat("eHoly-MP" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.holyMpDec);
        EncryptedPlayerPrefs.SetFloat("eDark-MP" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.darkMpDec);

        EncryptedPlayerPrefs.SetFloat("eFire-CT" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.fireCastDec);
        EncryptedPlayerPrefs.SetFloat("eWater-CT" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.waterCastDec);
        EncryptedPlayerPrefs.SetFloat("eWind-CT" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.windCastDec);
        EncryptedPlayerPrefs.SetFloat("eEarth-CT" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.earthCastDec);
        EncryptedPlayerPrefs.SetFloat("ePower-CT" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.powerCastDec);
        EncryptedPlayerPrefs.SetFloat("eHoly-CT" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.holyCastDec);
        EncryptedPlayerPrefs.SetFloat("eDark-CT" + VariableStatic.currentSlot, playerStat.equipStat.elementEnchance.darkCastDec);

        PlayerAvatar playerAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
        // Gender is reduced to 0 for Male and 1 for any other value, which is the encoding that
        // LoadData decodes.
        if (playerAvatar.gender == PlayerSex.Male) {
            EncryptedPlayerPrefs.SetInt("Gendar" + VariableStatic.currentSlot, 0);
        } else {
            EncryptedPlayerPrefs.SetInt("Gendar" + VariableStatic.currentSlot, 1);
        }
        EncryptedPlayerPrefs.SetInt("Hair" + VariableStatic.currentSlot, playerAvatar.hairNumber);
        // Rank enums map to their digit, so Rank3 is stored as 3. If playerRank holds none of the
        // five values, the Rank key keeps whatever it held before.
        if (playerAvatar.playerRank == PlayerRank.Rank5) {
            EncryptedPlayerPrefs.SetInt("Rank" + VariableStatic.currentSlot, 5);
        } else if (playerAvatar.playerRank == PlayerRank.Rank4) {
            EncryptedPlayerPrefs.SetInt("Rank" + VariableStatic.currentSlot, 4);
        } else if (playerAvatar.playerRank == PlayerRank.Rank3) {
            EncryptedPlayerPrefs.SetInt("Rank" + VariableStatic.currentSlot, 3);
        } else if (playerAvatar.playerRank == PlayerRank.Rank2) {
            EncryptedPlayerPrefs.SetInt("Rank" + VariableStatic.currentSlot, 2);
        } else if (playerAvatar.playerRank == PlayerRank.Rank1) {
            EncryptedPlayerPrefs.SetInt("Rank" + VariableStatic.currentSlot, 1);
        }

        // The current board position is saved for every rank. LoadData restores it with a default
        // of 9 when the key is missing.
        EncryptedPlayerPrefs.SetInt("CurRank" + VariableStatic.currentSlot, RankingBoard.Instance.currentRank);
        // Only the ranking list of the player's current tier is saved. Its RankNSave flag tells
        // LoadData that the list exists, and AmoutP records its length. For example, a Rank5 board
        // of 6 students writes Rank5N0 through Rank5N5, Rank5S0 through Rank5S5, and an AmoutP of
        // 6.
        if (playerAvatar.playerRank == PlayerRank.Rank5) {
            EncryptedPlayerPrefs.SetInt("Rank5Save" + VariableStatic.currentSlot, 1);
            for (int i = 0; i < RankingBoard.Instance.rank5.Count; i++) {
                EncryptedPlayerPrefs.SetString("Rank5N" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank5[i].name);
                EncryptedPlayerPrefs.SetInt("Rank5S" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank5[i].score);
            }
            EncryptedPlayerPrefs.SetInt("AmoutP" + VariableStatic.currentSlot, RankingBoard.Instance.rank5.Count);
        }

        if (playerAvatar.playerRank == PlayerRank.Rank4) {
            EncryptedPlayerPrefs.SetInt("Rank4Save" + VariableStatic.currentSlot, 1);
            for (int i = 0; i < RankingBoard.Instance.rank4.Count; i++) {
                EncryptedPlayerPrefs.SetString("Rank4N" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank4[i].name);
                EncryptedPlayerPrefs.SetInt("Rank4S" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank4[i].score);
            }
            EncryptedPlayerPrefs.SetInt("AmoutP" + VariableStatic.currentSlot, RankingBoard.Instance.rank4.Count);
        }

        if (playerAvatar.playerRank == PlayerRank.Rank3) {
            EncryptedPlayerPrefs.SetInt("Rank3Save" + VariableStatic.currentSlot, 1);
            for (int i = 0; i < RankingBoard.Instance.rank3.Count; i++) {
                EncryptedPlayerPrefs.SetString("Rank3N" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank3[i].name);
                EncryptedPlayerPrefs.SetInt("Rank3S" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank3[i].score);
            }
            EncryptedPlayerPrefs.SetInt("AmoutP" + VariableStatic.currentSlot, RankingBoard.Instance.rank3.Count);
        }

        if (playerAvatar.playerRank == PlayerRank.Rank2) {
            EncryptedPlayerPrefs.SetInt("Rank2Save" + VariableStatic.currentSlot, 1);
            for (int i = 0; i < RankingBoard.Instance.rank2.Count; i++) {
                EncryptedPlayerPrefs.SetString("Rank2N" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank2[i].name);
                EncryptedPlayerPrefs.SetInt("Rank2S" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank2[i].score);
            }
            EncryptedPlayerPrefs.SetInt("AmoutP" + VariableStatic.currentSlot, RankingBoard.Instance.rank2.Count);
        }

        if (playerAvatar.playerRank == PlayerRank.Rank1) {
            EncryptedPlayerPrefs.SetInt("Rank1Save" + VariableStatic.currentSlot, 1);
            for (int i = 0; i < RankingBoard.Instance.rank1.Count; i++) {
                EncryptedPlayerPrefs.SetString("Rank1N" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank1[i].name);
                EncryptedPlayerPrefs.SetInt("Rank1S" + i + VariableStatic.currentSlot, RankingBoard.Instance.rank1[i].score);
            }
            EncryptedPlayerPrefs.SetInt("AmoutP" + VariableStatic.currentSlot, RankingBoard.Instance.rank1.Count);
        }

        // The forge values are read from the ForgeMenu at the fixed hierarchy path "UI
        // Root/Forge", so that object has to exist in the scene when Save runs.
        ForgeMenu forgeData = GameObject.Find("UI Root/Forge").GetComponent<ForgeMenu>();
        EncryptedPlayerPrefs.SetInt("enhanceW" + VariableStatic.currentSlot, forgeData.currentWeaponEn);
        EncryptedPlayerPrefs.SetInt("enhanceA" + VariableStatic.currentSlot, forgeData.currentArmorEn);
        EncryptedPlayerPrefs.SetInt("enhanceOptionW1" + VariableStatic.currentSlot, forgeData.defOptionW1);
        EncryptedPlayerPrefs.SetInt("enhanceOptionW2" + VariableStatic.currentSlot, forgeData.defOptionW2);
        EncryptedPlayerPrefs.SetInt("enhanceOptionW3" + VariableStatic.currentSlot, forgeData.defOptionW3);
        EncryptedPlayerPrefs.SetInt("enhanceOptionA1" + VariableStatic.currentSlot, forgeData.defOptionA1);
        EncryptedPlayerPrefs.SetInt("enhanceOptionA2" + VariableStatic.currentSlot, forgeData.defOptionA2);
        EncryptedPlayerPrefs.SetInt("enhanceOptionA3" + VariableStatic.currentSlot, forgeData.defOptionA3);

        // Exactly three item slots are stored, so slotCode needs at least three entries.
        EncryptedPlayerPrefs.SetString("ItemSlot1" + VariableStatic.currentSlot, DataItem.Instance.slotCode[0]);
        EncryptedPlayerPrefs.SetString("ItemSlot2" + VariableStatic.currentSlot, DataItem.Instance.slotCode[1]);
        EncryptedPlayerPrefs.SetString("ItemSlot3" + VariableStatic.currentSlot, DataItem.Instance.slotCode[2]);

        // Material amounts are keyed by list position, so a stored value returns to the right
        // material only if DataMaterial keeps the same order between save and load.
        for (int i = 0; i < DataMaterial.Instance.material.Count; i++) {
            EncryptedPlayerPrefs.SetInt("Material" + i + VariableStatic.currentSlot, DataMaterial.Instance.material[i].ItemAmount);
        }

        // Learned flags are written as 1 or 0 for every passive and active magic entry, and
        // LoadData reads them back by the same position.
        for (int i = 0; i < DataMagic.Instance.passiveMagic.Count; i++) {
            if (DataMagic.Instance.passiveMagic[i].isLearn) {
                EncryptedPlayerPrefs.SetInt("passiveLearn" + i + VariableStatic.currentSlot, 1);
            } else {
                EncryptedPlayerPrefs.SetInt("passiveLearn" + i + VariableStatic.currentSlot, 0);
            }
        }
        for (int i = 0; i < DataMagic.Instance.activeMagic.Count; i++) {
            if (DataMagic.Instance.activeMagic[i].isLearn) {
                EncryptedPlayerPrefs.SetInt("activeLearn" + i + VariableStatic.currentSlot, 1);
            } else {
                EncryptedPlayerPrefs.SetInt("activeLearn" + i + VariableStatic.currentSlot, 0);
            }
        }

        // Quest stars are stored by position within DataQuest.dataQuest.
        for (int i = 0; i < DataQuest.Instance.dataQuest.Count; i++) {
            EncryptedPlayerPrefs.SetInt("starGet" + i + VariableStatic.currentSlot, DataQuest.Instance.dataQuest[i].starGet);
        }

        // NPC selection and friendship are saved only when the player is not at Rank5, and
        // LoadData applies the same condition, so those keys are written and read only below that
        // tier.
        if (playerAvatar.playerRank != PlayerRank.Rank5) {
            EncryptedPlayerPrefs.SetInt("selectNPCID" + VariableStatic.currentSlot, DataNPC.Instance.npcID);
            EncryptedPlayerPrefs.SetInt("selectNPCIndex" + VariableStatic.currentSlot, DataNPC.Instance.npcIndex);
            EncryptedPlayerPrefs.SetFloat("selectNPCAT" + VariableStatic.currentSlot, DataNPC.Instance.attack);
            EncryptedPlayerPrefs.SetFloat("selectNPCCD" + VariableStatic.currentSlot, DataNPC.Instance.cooldown);
            EncryptedPlayerPrefs.SetInt("selectNPCS1" + VariableStatic.currentSlot, DataNPC.Instance.magicSlot[0]);
            EncryptedPlayerPrefs.SetInt("selectNPCS2" + VariableStatic.currentSlot, DataNPC.Instance.magicSlot[1]);
            EncryptedPlayerPrefs.SetInt("selectNPCS3" + VariableStatic.currentSlot, DataNPC.Instance.magicSlot[2]);

            // The loop bound is the live npcData count, so the key indices follow the list
            // position and not any NPC ID.
            for (int i = 0; i < DataNPC.Instance.npcData.Count; i++) {
                EncryptedPlayerPrefs.SetFloat("FS" + i + VariableStatic.currentSlot, DataNPC.Instance.npcData[i].friendShip);
            }
        }

        // Either branch stores the result of FindSelectID, because the else branch writes the same
        // 0 the call returned. A 0 therefore marks an empty slot, which LoadData skips.
        // FindSelectID is called twice when the slot is filled.
        if (DataMagic.Instance.FindSelectID(1, "Passive") != 0) {
            EncryptedPlayerPrefs.SetInt("SlotPassive1" + VariableStatic.currentSlot, DataMagic.Instance.FindSelectID(1, "Passive"));
        } else {
            EncryptedPlayerPrefs.SetInt("SlotPassive1" + VariableStatic.currentSlot, 0);
        }
        if (DataMagic.Instance.FindSelectID(2, "Passive") != 0) {
            EncryptedPlayerPrefs.SetInt("SlotPassive2" + VariableStatic.currentSlot, DataMagic.Instance.FindSelectID(2, "Passive"));
        } else {
            EncryptedPlayerPrefs.SetInt("SlotPassive2" + VariableStatic.currentSlot, 0);
        }
        if (DataMagic.Instance.FindSelectID(3, "Passive") != 0) {
            EncryptedPlayerPrefs.SetInt("SlotPassive3" + VariableStatic.currentSlot, DataMagic.Instance.FindSelectID(3, "Passive"));
        } else {
            EncryptedPlayerPrefs.SetInt("SlotPassive3" + VariableStatic.currentSlot, 0);
        }

        // Active slots 1 to 3 follow the same pattern as the passive slots. Slot 4 is the one
        // LoadData restores as SlotSpecial.
        if (DataMagic.Instance.FindSelectID(1, "Active") != 0) {
            EncryptedPlayerPrefs.SetInt("SlotActive1" + VariableStatic.currentSlot, DataMagic.Instance.FindSelectID(1, "Active"));
        } else {
            EncryptedPlayerPrefs.SetInt("SlotActive1" + VariableStatic.currentSlot, 0);
        }
        if (DataMagic.Instance.FindSelectID(2, "Active") != 0) {
            EncryptedPlayerPrefs.SetInt("SlotActive2" + VariableStatic.currentSlot, DataMagic.Instance.FindSelectID(2, "Active"));
        } else {
            EncryptedPlayerPrefs.SetInt("SlotActive2" + VariableStatic.currentSlot, 0);
        }
        if (DataMagic.Instance.FindSelectID(3, "Active") != 0) {
            EncryptedPlayerPrefs.SetInt("SlotActive3" + VariableStatic.currentSlot, DataMagic.Instance.FindSelectID(3, "Active"));
        } else {
            EncryptedPlayerPrefs.SetInt("SlotActive3" + VariableStatic.currentSlot, 0);
        }
        if (DataMagic.Instance.FindSelectID(4, "Active") != 0) {
            EncryptedPlayerPrefs.SetInt("SlotActive4" + VariableStatic.currentSlot, DataMagic.Instance.FindSelectID(4, "Active"));
        } else {
            EncryptedPlayerPrefs.SetInt("SlotActive4" + VariableStatic.currentSlot, 0);
        }

        // The fairy selection, each fairy's level by list position, and the story flag (stored as
        // 1 or 0) complete the snapshot.
        EncryptedPlayerPrefs.SetInt("SelectFairyID" + VariableStatic.currentSlot, DataFairy.Instance.selectID);
        for (int i = 0; i < DataFairy.Instance.fairyData.Count; i++) {
            EncryptedPlayerPrefs.SetInt("FairyLV" + i + VariableStatic.currentSlot, DataFairy.Instance.fairyData[i].fairyLv);
        }
        if (DataFairy.Instance.disableFairyStory) {
            EncryptedPlayerPrefs.SetInt("FairyStory" + VariableStatic.currentSlot, 1);
        } else {
            EncryptedPlayerPrefs.SetInt("FairyStory" + VariableStatic.currentSlot, 0);
        }
    }
    /// <summary>
    /// Restores VariableStatic.currentSlot into the live game objects, falling back to each key's
    /// stated default when a value is missing. It does nothing unless SetLoad is nonzero for the
    /// slot. It needs the same scene objects as Save, plus the "UI Root/Stat/Frame/Face" object
    /// with UpdateFace.
    /// </summary>
    public void LoadData() {
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";

        // If SetLoad has never been written (it defaults to 0) the method returns before touching
        // any state, so all live values stay unchanged.
        if (EncryptedPlayerPrefs.GetInt("SetLoad" + VariableStatic.currentSlot, 0) == 0) {
            return;
        }

        EncryptedPlayerPrefs.GetInt("IntroPass" + VariableStatic.currentSlot, 1);
        // Tutorial and rank-part progress default to 0 when their keys are missing.
        VariableStatic.tutorialPart = EncryptedPlayerPrefs.GetInt("TutorialPart" + VariableStatic.currentSlot, 0);
        VariableStatic.upRankingPart = EncryptedPlayerPrefs.GetInt("RankPart" + VariableStatic.currentSlot, 0);
        // A flag becomes true only when the stored value is exactly 1, so both a missing key and a
        // 0 load as false.
        if (EncryptedPlayerPrefs.GetInt("ViolaPart1" + VariableStatic.currentSlot, 0) == 1) {
            VariableStatic.violaPart1 = true;
        } else {
            VariableStatic.violaPart1 = false;
        }
        if (EncryptedPlayerPrefs.GetInt("ViolaPart2" + VariableStatic.currentSlot, 0) == 1) {
            VariableStatic.violaPart2 = true;
        } else {
            VariableStatic.violaPart2 = false;
        }
        if (EncryptedPlayerPrefs.GetInt("GreyPart" + VariableStatic.currentSlot, 0) == 1) {
            VariableStatic.greyPart = true;
        } else {
            VariableStatic.greyPart = false;
        }
        if (EncryptedPlayerPrefs.GetInt("UpRank" + VariableStatic.currentSlot, 0) == 1) {
            VariableStatic.upgradeRank = true;
        } else {
            VariableStatic.upgradeRank = false;
        }
        if (EncryptedPlayerPrefs.GetInt("LeoPart" + VariableStatic.currentSlot, 0) == 1) {
            VariableStatic.leoPart = true;
        } else {
            VariableStatic.leoPart = false;
        }

        CharacterBehavior playerStat = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
        // The player name defaults to an empty string, the level to 1 and the other progress
        // values to 0.
        playerStat.playerName = EncryptedPlayerPrefs.GetString("pName" + VariableStatic.currentSlot, string.Empty);
        playerStat.level = EncryptedPlayerPrefs.GetFloat("pLV" + VariableStatic.currentSlot, 1);
        playerStat.totalExp = EncryptedPlayerPrefs.GetFloat("pExp" + VariableStatic.currentSlot, 0);
        playerStat.statusPoint = EncryptedPlayerPrefs.GetInt("pPoint" + VariableStatic.currentSlot, 0);
        playerStat.playTime = EncryptedPlayerPrefs.GetFloat("PlayTime" + VariableStatic.currentSlot, 0);

        // Base and equipment stats default to 0, so a slot made only by MiniSave loads its base
        // stats but zero equipment bonuses.
        playerStat.mainStat.hp = EncryptedPlayerPrefs.GetInt("pHP" + VariableStatic.currentSlot, 0);
        playerStat.mainStat.mp = EncryptedPlayerPrefs.GetInt("pMP" + VariableStatic.currentSlot, 0);
        playerStat.mainStat.at = EncryptedPlayerPrefs.GetInt("pAT" + VariableStatic.currentSlot, 0);
        playerStat.mainStat.df = EncryptedPlayerPrefs.GetInt("pDF" + VariableStatic.currentSlot, 0);
        playerStat.mainStat.mg = EncryptedPlayerPrefs.GetInt("pMG" + VariableStatic.currentSlot, 0);

        playerStat.equipStat.hp = EncryptedPlayerPrefs.GetInt("eHP" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.mp = EncryptedPlayerPrefs.GetInt("eMP" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.at = EncryptedPlayerPrefs.GetInt("eAT" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.df = EncryptedPlayerPrefs.GetInt("eDF" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.mg = EncryptedPlayerPrefs.GetInt("eMG" + VariableStatic.currentSlot, 0);

        // The elemental values are read back under the same suffixed keys Save wrote and land on
        // the matching elementEnchance fields, each defaulting to 0.
        playerStat.equipStat.elementEnchance.fireEnchance = EncryptedPlayerPrefs.GetFloat("eFire-EN" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.waterEnchance = EncryptedPlayerPrefs.GetFloat("eWater-EN" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.windEnchance = EncryptedPlayerPrefs.GetFloat("eWind-EN" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.earthEnchance = EncryptedPlayerPrefs.GetFloat("eEarth-EN" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.powerEnchance = EncryptedPlayerPrefs.GetFloat("ePower-EN" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.holyEnchance = EncryptedPlayerPrefs.GetFloat("eHoly-EN" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.darkEnchance = EncryptedPlayerPrefs.GetFloat("eDark-EN" + VariableStatic.currentSlot, 0);

        playerStat.equipStat.elementEnchance.fireCooldown = EncryptedPlayerPrefs.GetFloat("eFire-CD" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.waterCooldown = EncryptedPlayerPrefs.GetFloat("eWater-CD" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.windCooldown = EncryptedPlayerPrefs.GetFloat("eWind-CD" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.earthCooldown = EncryptedPlayerPrefs.GetFloat("eEarth-CD" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.powerCooldown = EncryptedPlayerPrefs.GetFloat("ePower-CD" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.holyCooldown = EncryptedPlayerPrefs.GetFloat("eHoly-CD" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.darkCooldown = EncryptedPlayerPrefs.GetFloat("eDark-CD" + VariableStatic.currentSlot, 0);

        playerStat.equipStat.elementEnchance.burnResist = EncryptedPlayerPrefs.GetFloat("BurnRes" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.freezeResist = EncryptedPlayerPrefs.GetFloat("FreezeRes" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.stunResist = EncryptedPlayerPrefs.GetFloat("StunRes" + VariableStatic.currentSlot, 0);

        playerStat.equipStat.elementEnchance.fireMpDec = EncryptedPlayerPrefs.GetFloat("eFire-MP" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.waterMpDec = EncryptedPlayerPrefs.GetFloat("eWater-MP" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.windMpDec = EncryptedPlayerPrefs.GetFloat("eWind-MP" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.earthMpDec = EncryptedPlayerPrefs.GetFloat("eEarth-MP" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.powerMpDec = EncryptedPlayerPrefs.GetFloat("ePower-MP" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.holyMpDec = EncryptedPlayerPrefs.GetFloat("eHoly-MP" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.darkMpDec = EncryptedPlayerPrefs.GetFloat("eDark-MP" + VariableStatic.currentSlot, 0);

        playerStat.equipStat.elementEnchance.fireCastDec = EncryptedPlayerPrefs.GetFloat("eFire-CT" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.waterCastDec = EncryptedPlayerPrefs.GetFloat("eWater-CT" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.windCastDec = EncryptedPlayerPrefs.GetFloat("eWind-CT" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.earthCastDec = EncryptedPlayerPrefs.GetFloat("eEarth-CT" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.powerCastDec = EncryptedPlayerPrefs.GetFloat("ePower-CT" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.holyCastDec = EncryptedPlayerPrefs.GetFloat("eHoly-CT" + VariableStatic.currentSlot, 0);
        playerStat.equipStat.elementEnchance.darkCastDec = EncryptedPlayerPrefs.GetFloat("eDark-CT" + VariableStatic.currentSlot, 0);

        PlayerAvatar playerAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
        // Only a stored 0 means Male, and a missing key also defaults to 0, so any other number
        // loads as Female.
        if (EncryptedPlayerPrefs.GetInt("Gendar" + VariableStatic.currentSlot, 0) == 0) {
            playerAvatar.gender = PlayerSex.Male;
        } else {
            playerAvatar.gender = PlayerSex.Female;
        }
        playerAvatar.hairNumber = EncryptedPlayerPrefs.GetInt("Hair" + VariableStatic.currentSlot, 0);
        // A missing Rank defaults to 5. checkRankPart is derived as 5 minus the rank, so Rank5
        // gives 0 and Rank1 gives 4. A stored value outside 1 to 5 matches no branch and leaves
        // both fields as they were. The key is read again for each comparison in the chain.
        if (EncryptedPlayerPrefs.GetInt("Rank" + VariableStatic.currentSlot, 5) == 5) {
            playerAvatar.playerRank = PlayerRank.Rank5;
            VariableStatic.checkRankPart = 0;
        } else if (EncryptedPlayerPrefs.GetInt("Rank" + VariableStatic.currentSlot, 5) == 4) {
            playerAvatar.playerRank = PlayerRank.Rank4;
            VariableStatic.checkRankPart = 1;
        } else if (EncryptedPlayerPrefs.GetInt("Rank" + VariableStatic.currentSlot, 5) == 3) {
            playerAvatar.playerRank = PlayerRank.Rank3;
            VariableStatic.checkRankPart = 2;
        } else if (EncryptedPlayerPrefs.GetInt("Rank" + VariableStatic.currentSlot, 5) == 2) {
            playerAvatar.playerRank = PlayerRank.Rank2;
            VariableStatic.checkRankPart = 3;
        } else if (EncryptedPlayerPrefs.GetInt("Rank" + VariableStatic.currentSlot, 5) == 1) {
            playerAvatar.playerRank = PlayerRank.Rank1;
            VariableStatic.checkRankPart = 4;
        }
        // SetupAvatar is called once gender, hair and rank are assigned, so the avatar is set up
        // from the loaded values.
        playerAvatar.SetupAvatar();

        // The face display is refreshed after the avatar has been set up, through the UpdateFace
        // component at this fixed UI path.
        GameObject.Find("UI Root/Stat/Frame/Face").GetComponent<UpdateFace>().FaceUpdate();

        // A tier's list is rebuilt only when the player is in that tier and its RankNSave flag is
        // 1. Otherwise the board keeps its current entries.
        if (playerAvatar.playerRank == PlayerRank.Rank5 && EncryptedPlayerPrefs.GetInt("Rank5Save" + VariableStatic.currentSlot, 0) == 1) {
            // The one AmoutP count serves whichever tier was saved last, and it defaults to 9 when
            // missing.
            int totalPerson = EncryptedPlayerPrefs.GetInt("AmoutP" + VariableStatic.currentSlot, 9);
            // The list is cleared and refilled with new StudentProfile objects, so its length
            // afterwards equals totalPerson. For example, AmoutP = 6 yields six entries loaded
            // from Rank5N0 through Rank5N5 and their scores.
            RankingBoard.Instance.rank5.Clear();
            for (int i = 0; i < totalPerson; i++) {
                RankingBoard.Instance.rank5.Add(new RankingBoard.StudentProfile());
                RankingBoard.Instance.rank5[i].name = EncryptedPlayerPrefs.GetString("Rank5N" + i + VariableStatic.currentSlot, string.Empty);
                RankingBoard.Instance.rank5[i].score = EncryptedPlayerPrefs.GetInt("Rank5S" + i + VariableStatic.currentSlot, 0);
            }
        }
        if (playerAvatar.playerRank == PlayerRank.Rank4 && EncryptedPlayerPrefs.GetInt("Rank4Save" + VariableStatic.currentSlot, 0) == 1) {
            int totalPerson = EncryptedPlayerPrefs.GetInt("AmoutP" + VariableStatic.currentSlot, 9);
            RankingBoard.Instance.rank4.Clear();
            for (int i = 0; i < totalPerson; i++) {
                RankingBoard.Instance.rank4.Add(new RankingBoard.StudentProfile());
                RankingBoard.Instance.rank4[i].name = EncryptedPlayerPrefs.GetString("Rank4N" + i + VariableStatic.currentSlot, string.Empty);
                RankingBoard.Instance.rank4[i].score = EncryptedPlayerPrefs.GetInt("Rank4S" + i + VariableStatic.currentSlot, 0);
            }
        }
        if (playerAvatar.playerRank == PlayerRank.Rank3 && EncryptedPlayerPrefs.GetInt("Rank3Save" + VariableStatic.currentSlot, 0) == 1) {
            int totalPerson = EncryptedPlayerPrefs.GetInt("AmoutP" + VariableStatic.currentSlot, 9);
            RankingBoard.Instance.rank3.Clear();
            for (int i = 0; i < totalPerson; i++) {
                RankingBoard.Instance.rank3.Add(new RankingBoard.StudentProfile());
                RankingBoard.Instance.rank3[i].name = EncryptedPlayerPrefs.GetString("Rank3N" + i + VariableStatic.currentSlot, string.Empty);
                RankingBoard.Instance.rank3[i].score = EncryptedPlayerPrefs.GetInt("Rank3S" + i + VariableStatic.currentSlot, 0);
            }
        }
        if (playerAvatar.playerRank == PlayerRank.Rank2 && EncryptedPlayerPrefs.GetInt("Rank2Save" + VariableStatic.currentSlot, 0) == 1) {
            int totalPerson = EncryptedPlayerPrefs.GetInt("AmoutP" + VariableStatic.currentSlot, 9);
            RankingBoard.Instance.rank2.Clear();
            for (int i = 0; i < totalPerson; i++) {
                RankingBoard.Instance.rank2.Add(new RankingBoard.StudentProfile());
                RankingBoard.Instance.rank2[i].name = EncryptedPlayerPrefs.GetString("Rank2N" + i + VariableStatic.currentSlot, string.Empty);
                RankingBoard.Instance.rank2[i].score = EncryptedPlayerPrefs.GetInt("Rank2S" + i + VariableStatic.currentSlot, 0);
            }
        }
        if (playerAvatar.playerRank == PlayerRank.Rank1 && EncryptedPlayerPrefs.GetInt("Rank1Save" + VariableStatic.currentSlot, 0) == 1) {
            int totalPerson = EncryptedPlayerPrefs.GetInt("AmoutP" + VariableStatic.currentSlot, 9);
            RankingBoard.Instance.rank1.Clear();
            for (int i = 0; i < totalPerson; i++) {
                RankingBoard.Instance.rank1.Add(new RankingBoard.StudentProfile());
                RankingBoard.Instance.rank1[i].name = EncryptedPlayerPrefs.GetString("Rank1N" + i + VariableStatic.currentSlot, string.Empty);
                RankingBoard.Instance.rank1[i].score = EncryptedPlayerPrefs.GetInt("Rank1S" + i + VariableStatic.currentSlot, 0);
            }
        }

        // Forge state goes back into the ForgeMenu at the same path Save used.
        ForgeMenu forgeData = GameObject.Find("UI Root/Forge").GetComponent<ForgeMenu>();
        forgeData.currentWeaponEn = EncryptedPlayerPrefs.GetInt("enhanceW" + VariableStatic.currentSlot, 0);
        forgeData.currentArmorEn = EncryptedPlayerPrefs.GetInt("enhanceA" + VariableStatic.currentSlot, 0);
        forgeData.defOptionW1 = EncryptedPlayerPrefs.GetInt("enhanceOptionW1" + VariableStatic.currentSlot, 0);
        // The option defaults differ by position (0, 1 and 2 for options 1 to 3 of both weapon and
        // armor), so a slot without forge keys loads these three distinct values.
        forgeData.defOptionW2 = EncryptedPlayerPrefs.GetInt("enhanceOptionW2" + VariableStatic.currentSlot, 1);
        forgeData.defOptionW3 = EncryptedPlayerPrefs.GetInt("enhanceOptionW3" + VariableStatic.currentSlot, 2);
        forgeData.defOptionA1 = EncryptedPlayerPrefs.GetInt("enhanceOptionA1" + VariableStatic.currentSlot, 0);
        forgeData.defOptionA2 = EncryptedPlayerPrefs.GetInt("enhanceOptionA2" + VariableStatic.currentSlot, 1);
        forgeData.defOptionA3 = EncryptedPlayerPrefs.GetInt("enhanceOptionA3" + VariableStatic.currentSlot, 2);

        // Missing item slots load as empty strings.
        DataItem.Instance.slotCode[0] = EncryptedPlayerPrefs.GetString("ItemSlot1" + VariableStatic.currentSlot, string.Empty);
        DataItem.Instance.slotCode[1] = EncryptedPlayerPrefs.GetString("ItemSlot2" + VariableStatic.currentSlot, string.Empty);
        DataItem.Instance.slotCode[2] = EncryptedPlayerPrefs.GetString("ItemSlot3" + VariableStatic.currentSlot, string.Empty);

        // Materials, learned magic and quest stars are read for each entry of the current lists,
        // with a default of 0 or not learned. Entries beyond what was saved load as these
        // defaults.
        for (int i = 0; i < DataMaterial.Instance.material.Count; i++) {
            DataMaterial.Instance.material[i].ItemAmount = EncryptedPlayerPrefs.GetInt("Material" + i + VariableStatic.currentSlot, 0);
        }

        for (int i = 0; i < DataMagic.Instance.passiveMagic.Count; i++) {
            if (EncryptedPlayerPrefs.GetInt("passiveLearn" + i + VariableStatic.currentSlot, 0) == 1) {
                DataMagic.Instance.passiveMagic[i].isLearn = true;
            } else {
                DataMagic.Instance.passiveMagic[i].isLearn = false;
            }
        }
        
        for (int i = 0; i < DataMagic.Instance.activeMagic.Count; i++) {
            if (EncryptedPlayerPrefs.GetInt("activeLearn" + i + VariableStatic.currentSlot, 0) == 1) {
                DataMagic.Instance.activeMagic[i].isLearn = true;
            } else {
                DataMagic.Instance.activeMagic[i].isLearn = false;
            }
        }

        for (int i = 0; i < DataQuest.Instance.dataQuest.Count; i++) {
            DataQuest.Instance.dataQuest[i].starGet = EncryptedPlayerPrefs.GetInt("starGet" + i + VariableStatic.currentSlot, 0);
        }

        // Falls back to 9 when no board position was saved.
        RankingBoard.Instance.currentRank = EncryptedPlayerPrefs.GetInt("CurRank" + VariableStatic.currentSlot, 9);

        // Mirrors the condition in Save: NPC state is loaded only below Rank5, so a Rank5 load
        // leaves DataNPC untouched.
        if (playerAvatar.playerRank != PlayerRank.Rank5) {
            DataNPC.Instance.npcID = EncryptedPlayerPrefs.GetInt("selectNPCID" + VariableStatic.currentSlot, 0);
            DataNPC.Instance.npcIndex = EncryptedPlayerPrefs.GetInt("selectNPCIndex" + VariableStatic.currentSlot, 0);
            DataNPC.Instance.attack = EncryptedPlayerPrefs.GetFloat("selectNPCAT" + VariableStatic.currentSlot, 0);
            DataNPC.Instance.cooldown = EncryptedPlayerPrefs.GetFloat("selectNPCCD" + VariableStatic.currentSlot, 0);
            DataNPC.Instance.magicSlot[0] = EncryptedPlayerPrefs.GetInt("selectNPCS1" + VariableStatic.currentSlot, 0);
            DataNPC.Instance.magicSlot[1] = EncryptedPlayerPrefs.GetInt("selectNPCS2" + VariableStatic.currentSlot, 0);
            DataNPC.Instance.magicSlot[2] = EncryptedPlayerPrefs.GetInt("selectNPCS3" + VariableStatic.currentSlot, 0);

            for (int i = 0; i < DataNPC.Instance.npcData.Count; i++) {
                // A missing friendship value defaults to 1, while the other NPC fields default to
                // 0.
                DataNPC.Instance.npcData[i].friendShip = EncryptedPlayerPrefs.GetFloat("FS" + i + VariableStatic.currentSlot, 1);
            }
        }

        // A nonzero stored ID is turned into a list index by ConvertIDToIndex, and that entry's
        // selectMagic is set to the matching slot. Slots stored as 0 are skipped, and entries not
        // named by any stored ID keep their current selectMagic.
        if (EncryptedPlayerPrefs.GetInt("SlotPassive1" + VariableStatic.currentSlot, 0) != 0) {
            DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(EncryptedPlayerPrefs.GetInt("SlotPassive1" + VariableStatic.currentSlot, 0), "Passive")].selectMagic = DataMagic.SelectMagic.Slot1;
        }
        if (EncryptedPlayerPrefs.GetInt("SlotPassive2" + VariableStatic.currentSlot, 0) != 0) {
            DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(EncryptedPlayerPrefs.GetInt("SlotPassive2" + VariableStatic.currentSlot, 0), "Passive")].selectMagic = DataMagic.SelectMagic.Slot2;
        }
        if (EncryptedPlayerPrefs.GetInt("SlotPassive3" + VariableStatic.currentSlot, 0) != 0) {
            DataMagic.Instance.passiveMagic[DataMagic.Instance.ConvertIDToIndex(EncryptedPlayerPrefs.GetInt("SlotPassive3" + VariableStatic.currentSlot, 0), "Passive")].selectMagic = DataMagic.SelectMagic.Slot3;
        }
        if (EncryptedPlayerPrefs.GetInt("SlotActive1" + VariableStatic.currentSlot, 0) != 0) {
            DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(EncryptedPlayerPrefs.GetInt("SlotActive1" + VariableStatic.currentSlot, 0), "Active")].selectMagic = DataMagic.SelectMagic.Slot1;
        }
        if (EncryptedPlayerPrefs.GetInt("SlotActive2" + VariableStatic.currentSlot, 0) != 0) {
            DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(EncryptedPlayerPrefs.GetInt("SlotActive2" + VariableStatic.currentSlot, 0), "Active")].selectMagic = DataMagic.SelectMagic.Slot2;
        }
        if (EncryptedPlayerPrefs.GetInt("SlotActive3" + VariableStatic.currentSlot, 0) != 0) {
            DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(EncryptedPlayerPrefs.GetInt("SlotActive3" + VariableStatic.currentSlot, 0), "Active")].selectMagic = DataMagic.SelectMagic.Slot3;
        }
        // The fourth active slot is restored as SlotSpecial rather than a numbered slot.
        if (EncryptedPlayerPrefs.GetInt("SlotActive4" + VariableStatic.currentSlot, 0) != 0) {
            DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(EncryptedPlayerPrefs.GetInt("SlotActive4" + VariableStatic.currentSlot, 0), "Active")].selectMagic = DataMagic.SelectMagic.SlotSpecial;
        }

        // The fairy selection and levels default to 0, and each level is read by list position
        // within fairyData.
        DataFairy.Instance.selectID = EncryptedPlayerPrefs.GetInt("SelectFairyID" + VariableStatic.currentSlot, 0);
        for (int i = 0; i < DataFairy.Instance.fairyData.Count; i++) {
            DataFairy.Instance.fairyData[i].fairyLv = EncryptedPlayerPrefs.GetInt("FairyLV" + i + VariableStatic.currentSlot, 0);
        }
        // The story flag loads as true only for a stored 1, matching how Save writes it.
        if (EncryptedPlayerPrefs.GetInt("FairyStory" + VariableStatic.currentSlot, 0) == 1) {
            DataFairy.Instance.disableFairyStory = true;
        } else {
            DataFairy.Instance.disableFairyStory = false;
        }
    }
}
