/*
 * Reacts when a 3D collider tagged SoulBoard enters the trigger, using its object name to pick an
 * index from 0 to 6. The boards Fire, Water, Earth, Wind, Holy, Dark and Power map to those
 * indexes in that order. The index opens that page of mPageMagic and auto-selects a magic on the
 * matching MagicShop board, and any other name does nothing.
 */
using UnityEngine;

public class TriggerSoulBoard : MonoBehaviour {

    public string defaultBoard;

    public MPageMagic mPageMagic;

    /// <summary>
    /// This is the 3D trigger callback, so it reacts only to 3D colliders, not to Collider2D.
    /// </summary>
    void OnTriggerEnter(Collider col) {

        if (col.gameObject.tag == "SoulBoard") {

            if (col.gameObject.name == "FireBoard") {

                mPageMagic.SettingPage(0, false);
                MagicShop.Instance.magicBoard[0].AutoSelectMagic();

            } else if (col.gameObject.name == "WaterBoard") {

                mPageMagic.SettingPage(1, false);
                MagicShop.Instance.magicBoard[1].AutoSelectMagic();

            } else if (col.gameObject.name == "EarthBoard") {

                mPageMagic.SettingPage(2, false);
                MagicShop.Instance.magicBoard[2].AutoSelectMagic();

            } else if (col.gameObject.name == "WindBoard") {

                mPageMagic.SettingPage(3, false);
                MagicShop.Instance.magicBoard[3].AutoSelectMagic();

            } else if (col.gameObject.name == "HolyBoard") {

                mPageMagic.SettingPage(4, false);
                MagicShop.Instance.magicBoard[4].AutoSelectMagic();

            } else if (col.gameObject.name == "DarkBoard") {

                mPageMagic.SettingPage(5, false);
                MagicShop.Instance.magicBoard[5].AutoSelectMagic();

            } else if (col.gameObject.name == "PowerBoard") {

                mPageMagic.SettingPage(6, false);
                MagicShop.Instance.magicBoard[6].AutoSelectMagic();

            }



        }

    }
}
