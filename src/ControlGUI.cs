/*
 * Shows or hides the gameplay controls as one unit. Hiding also blocks pausing and movement and
 * zeroes the player's input. Showing restores these and reveals only the item icons whose slot
 * code is set. The instance persists across scene loads, and Start looks up the player once by
 * tag.
 */
using UnityEngine;

public class ControlGUI : MonoBehaviour
{

	public static ControlGUI Instance;

    public GameObject controller;
    public GameObject itemIcon01;
    public GameObject itemIcon02;
    public GameObject itemIcon03;
    public GameObject pauseButton;
    
    private CharacterBehavior charBehavior;
    
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);

    }

    void Start()
    {
        charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
    }

    public void ManageController(bool show) {
        if (show)
        {
            controller.SetActive(true);
            pauseButton.SetActive(true);
            PauseMenu.Instance.disablePause = false;
            GameManager.Instance.CanMove = true;

            // An empty slot code leaves that icon hidden. Slots map to indices 0 to 2.
            if (DataItem.Instance.slotCode[0] != string.Empty)
                itemIcon01.SetActive(true);
			if (DataItem.Instance.slotCode[1] != string.Empty)
                itemIcon02.SetActive(true);
			if (DataItem.Instance.slotCode[2] != string.Empty)
                itemIcon03.SetActive(true);

            GUISummonNPC.Instance.DisableSummonIcon(true);
        }
        else
        {
            controller.SetActive(false);
            pauseButton.SetActive(false);
            PauseMenu.Instance.disablePause = true;
            GameManager.Instance.CanMove = false;
            // Zeroing both axes keeps the player from carrying on the last input while the
            // controls are hidden.
            charBehavior.SetHorizontalMove(0);
            charBehavior.SetVerticalMove(0);
            itemIcon01.SetActive(false);
            itemIcon02.SetActive(false);
            itemIcon03.SetActive(false);
            GUISummonNPC.Instance.DisableSummonIcon(false);
        }
    }

}
