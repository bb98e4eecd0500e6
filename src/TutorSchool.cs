/*
 * Runs the school tutorial in two parts chosen by VariableStatic.tutorialPart. Values 1 and 2
 * start their opening dialog; any other value hides the guide blackTutor and shows blackQuest
 * instead. Each step is a coroutine that locks movement and the on-screen controller, then pans
 * the camera, warps the player and guide, grants potions, or opens the magic shop or menu. It then
 * shows one NpcMessage and opens ControlMessageBox, usually tagged with a SchoolT specialCode. The
 * steps are public so other code can start them in turn. The pans share disCam and oldPos, and the
 * warps back share defaultBlackPos. FadeBlack finishes by clearing tutorialPart and storing the
 * CanSkipTutor flag that Start reads.
 */
using UnityEngine;
using System.Collections;

public class TutorSchool : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, before any Start runs, so other scripts' Start methods can use it.
	/// </summary>
	public static TutorSchool Instance;

	public GameObject blackTutor;
	public GameObject blackQuest;
	public NpcMessage log01;
	public NpcMessage log02;
	public NpcMessage log03;
	public NpcMessage log04;
	public NpcMessage log05;
	public NpcMessage log06;
	public NpcMessage log07;
	public NpcMessage log08;
	public NpcMessage log09;
	public NpcMessage log10;
	public NpcMessage log11;
	public NpcMessage log12;
	public NpcMessage log13;
	public NpcMessage log14;

	//	Scene Ranking Board.
	public GameObject rankingMark;
	/// <summary>
	/// A scene Transform that is moved to record the camera's position before a pan; each pan
	/// overwrites it.
	/// </summary>
	public Transform oldPos;
	public Transform rankBoardPos;
	/// <summary>
	/// Distance left to the current pan target; it is shared by all three pans, so two pans running
	/// together would overwrite each other's value.
	/// </summary>
	private float disCam;

	//	To Shop.
	public GameObject shopMark;
	public Transform shopPos;
	public Warp warpShop;
	public Transform posP;
	public Transform posB;

	//	Magic Shop.
	public GameObject magicMark;
	public Warp schoolWarp;
	public Transform schoolPos;
	public Warp magicWarp;
	public Transform posMagicP;
	public Transform posMagicB;

	//	Domitory.
	public GameObject domitoryMark;
	public Transform domitoryPos;


	private CharacterBehavior _charBehavior;
	private Vector3 defaultBlackPos;
	/// <summary>
	/// True only when the stored CanSkipTutor value is exactly 1.
	/// </summary>
	public bool canSkip;


	void Awake()
	{
		Instance = this;
	}
		
	void Start ()
	{
		_charBehavior = GameObject.FindGameObjectWithTag ("Player").GetComponent<CharacterBehavior> ();
		// The key list is assigned here before GetInt, and again in FadeBlack before SetInt.
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys [0] = "PREFS_KEY_1";
		EncryptedPlayerPrefs.keys [1] = "PREFS_KEY_2";
		EncryptedPlayerPrefs.keys [2] = "PREFS_KEY_3";
		EncryptedPlayerPrefs.keys [3] = "PREFS_KEY_4";
		EncryptedPlayerPrefs.keys [4] = "PREFS_KEY_5";

		if (EncryptedPlayerPrefs.GetInt ("CanSkipTutor", 0) == 1) 
		{
			canSkip = true;
		} 
		else 
		{
			canSkip = false;
		}

		// Skipping is offered only for part 1; a saved part 2 goes straight to CheckTutorial.
		if (canSkip && VariableStatic.tutorialPart == 1) 
		{
			// Invoke calls the method by name after 0.5 s, so renaming SkipTutor or CheckTutorial
			// breaks this without a compile error.
			Invoke ("SkipTutor", 0.5f);
		} 
		else 
		{
			Invoke ("CheckTutorial", 0.5f);
		}
	}

	public void SkipTutor()
	{
		// Freezes the player and the controller while the SkipTutorial window is open.
		GameManager.Instance.CanMove = false;
		ControlGUI.Instance.ManageController (false);
		SkipTutorial.Instance.OpenWindow ();
	}

	public void StartTutorial()
	{
		// Repeats Start's delayed CheckTutorial for callers that start the tutorial later.
		Invoke ("CheckTutorial", 0.5f);
	}

	public void CheckTutorial()
	{
		if (VariableStatic.tutorialPart == 1) 
		{
			StartCoroutine (TutorialPart01 ());
			// defaultBlackPos is the guide's school spot, which the warp-back steps of both parts
			// use.
			defaultBlackPos = blackTutor.transform.position;
			blackQuest.SetActive (false);
		} 
		else if (VariableStatic.tutorialPart == 2) 
		{
			StartCoroutine (TutorialPart02 ());
			defaultBlackPos = blackTutor.transform.position;
			blackQuest.SetActive (false);
		}
		else
		{
			// Outside parts 1 and 2, the tutorial guide is hidden and the quest guide is shown.
			blackTutor.SetActive (false);
			blackQuest.SetActive (true);
		}
	}

	IEnumerator TutorialPart01()
	{
		GameManager.Instance.CanMove = false;
		ControlGUI.Instance.ManageController (false);

		blackTutor.SetActive (true);
		log01.SetMessage ();

		yield return new WaitForSeconds (2);
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT01";
		ControlMessageBox.Instance.clearMessage = true;
	}

	IEnumerator TutorialPart02()
	{
		GameManager.Instance.CanMove = false;
		ControlGUI.Instance.ManageController (false);

		blackTutor.SetActive (true);
		log02.SetMessage ();

		yield return new WaitForSeconds (2);
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT02";
		ControlMessageBox.Instance.clearMessage = true;
	}
		
	/// <summary>
	/// Pans at 4 units per second to the ranking board, stopping within 0.2 units and snapping onto
	/// it. It holds for 1 s, then pans back toward oldPos without a final snap. From 6 units away,
	/// the first leg takes about 1.45 s.
	/// </summary>
	public IEnumerator PanCameraToRankBoard()
	{
		rankingMark.SetActive (true);

		oldPos.position = Camera.main.transform.position;
		disCam = Vector2.Distance (Camera.main.transform.position, rankBoardPos.transform.position);
		// CameraController stays off for the whole round trip and comes back on only after the
		// return leg.
		Camera.main.GetComponent<CameraController> ().enabled = false;
		while (disCam > 0.2f) 
		{
			disCam = Vector2.Distance (Camera.main.transform.position, rankBoardPos.transform.position);
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, rankBoardPos.transform.position, 4 * Time.deltaTime);
			yield return  null;
		}

		Camera.main.transform.position = rankBoardPos.transform.position;
		SoundManagerA.Instance.PlayingSound ("Ping");

		yield return new WaitForSeconds (1);
		rankingMark.SetActive (false);

		disCam = Vector2.Distance (Camera.main.transform.position, oldPos.transform.position);
		while (disCam > 0.2f) 
		{
			disCam = Vector2.Distance (Camera.main.transform.position, oldPos.transform.position);
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, oldPos.transform.position, 4 * Time.deltaTime);
			yield return  null;
		}

		yield return new WaitForSeconds (0.3f);
		Camera.main.GetComponent<CameraController> ().enabled = true;

		yield return new WaitForSeconds (1);
		log03.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT03";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator PanCameraToShop()
	{
		shopMark.SetActive (true);

		oldPos.position = Camera.main.transform.position;
		disCam = Vector2.Distance (Camera.main.transform.position, shopPos.transform.position);
		// This pan does not return and leaves CameraController disabled; WarpToShop re-enables it
		// after the warp.
		Camera.main.GetComponent<CameraController> ().enabled = false;
		while (disCam > 0.2f) 
		{
			disCam = Vector2.Distance (Camera.main.transform.position, shopPos.transform.position);
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, shopPos.transform.position, 4 * Time.deltaTime);
			yield return  null;
		}

		SoundManagerA.Instance.PlayingSound ("Ping");
		Camera.main.transform.position = shopPos.transform.position;

		yield return new WaitForSeconds (1);
		log04.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT04";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator WarpToShop()
	{
		yield return new WaitForSeconds (1);

		shopMark.SetActive (false);

		// Calls SetWarp on the shop Warp, then the message box's Warp, then waits 0.1 s before
		// moving anyone.
		warpShop.SetWarp ();
		ControlMessageBox.Instance.Warp ();
		yield return new WaitForSeconds (0.1f);	

		// Control is locked again after the warp pause, and then the player and guide are placed
		// at the shop markers.
		GameManager.Instance.CanMove = false;
		ControlGUI.Instance.ManageController (false);
		Camera.main.GetComponent<CameraController> ().enabled = true;
		_charBehavior.transform.position = posP.transform.position;
		blackTutor.transform.position = posB.transform.position;
		// A scale x of 1 faces the guide one way; the school warps use -1 to mirror it.
		blackTutor.transform.localScale = new Vector3 (1, 1, 1);

		yield return new WaitForSeconds (3);
		log05.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT05";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator AddPotion()
	{
		yield return new WaitForSeconds (0.1f);	

		SoundManagerA.Instance.PlayingSound ("UsableGet");
		// Overwrites the first two item slots, whatever they held, and only then calls
		// CheckSlotItem.
		DataItem.Instance.slotCode [0] = "SM HP Potion";
		DataItem.Instance.slotCode [1] = "SM MP Potion";
		DataItem.Instance.CheckSlotItem ();

		yield return new WaitForSeconds (1);
		log06.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT06";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator WarpToSchool()
	{
		yield return new WaitForSeconds (1);

		schoolWarp.SetWarp ();
		ControlMessageBox.Instance.Warp ();
		yield return new WaitForSeconds (0.1f);	

		GameManager.Instance.CanMove = false;
		ControlGUI.Instance.ManageController (false);
		// The magic marker shows after the return to school and is hidden when WarpToMagic starts.
		magicMark.SetActive (true);

		_charBehavior.transform.position = schoolPos.transform.position;
		// defaultBlackPos was recorded in CheckTutorial; the guide returns there facing mirrored.
		blackTutor.transform.position = defaultBlackPos;
		blackTutor.transform.localScale = new Vector3 (-1, 1, 1);

		yield return new WaitForSeconds (2);
		SoundManagerA.Instance.PlayingSound ("Ping");
		log07.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT07";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator WarpToMagic()
	{
		yield return new WaitForSeconds (1);

		GameManager.Instance.CanMove = false;
		ControlGUI.Instance.ManageController (false);

		magicMark.SetActive (false);

		magicWarp.SetWarp ();
		ControlMessageBox.Instance.Warp ();
		yield return new WaitForSeconds (0.1f);	

		_charBehavior.transform.position = posMagicP.transform.position;
		blackTutor.transform.position = posMagicB.transform.position;
		blackTutor.transform.localScale = new Vector3 (1, 1, 1);

		yield return new WaitForSeconds (3);
		log08.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT08";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator LearnEarthMagic()
	{
		GameManager.Instance.CanMove = false;
		ControlGUI.Instance.ManageController (false);
		yield return new WaitForSeconds (1);

		MagicShop.Instance.OpenMagicShop ();
		// The back button is hidden and presses are blocked while the shop switches to page 3
		// after 0.1 s.
		MagicShop.Instance.backButton.SetActive (false);
		MagicShop.Instance.disablePress = true;
		yield return new WaitForSeconds (0.1f);	
		MagicShop.Instance._mPage.SetPage3 ();

		yield return new WaitForSeconds (2);
		log09.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		// This step sets no specialCode.
		ControlMessageBox.Instance.clearMessage = true;

		// From here tutorialPart is 2, a static, so a later CheckTutorial in the same session
		// starts TutorialPart02 instead of part 1.
		VariableStatic.tutorialPart = 2;
		// Presses are allowed again only after the message, with the arrow guiding the player.
		MagicShop.Instance.disablePress = false;
		MagicShop.Instance.arrowGuide.SetActive (true);
	}

	public void StartCloseMagicShop()
	{
		// Runs the coroutine on this object, so it survives if the caller's object is disabled.
		StartCoroutine (CloseMagicShop ());
	}

	public IEnumerator CloseMagicShop()
	{
		MagicShop.Instance.arrowGuide.SetActive (false);
		// Presses are blocked again for the 0.5 s before ForceClose.
		MagicShop.Instance.disablePress = true;
		yield return new WaitForSeconds (0.5f);	

		MagicShop.Instance.ForceClose ();
		log10.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.clearMessage = true;
		ControlMessageBox.Instance.specialCode = "SchoolT10";
	}

	public IEnumerator OpenMenu()
	{
		Menu.Instance.OpenMenu ();
		// The back button stays hidden until CloseMenu restores it; no specialCode is set here.
		Menu.Instance.backButton.SetActive (false);

		yield return new WaitForSeconds (1);
		log11.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.clearMessage = true;
		Menu.Instance.arrowGuide.SetActive (true);
	}

	public void StartCloseMenu()
	{
		StartCoroutine (CloseMenu ());
	}

	public IEnumerator CloseMenu()
	{
		Menu.Instance.arrowGuide.SetActive (false);

		yield return new WaitForSeconds (0.5f);	
		Menu.Instance.ForceCloseMenu ();
		Menu.Instance.backButton.SetActive (true);

		// Here the message is set before the 1 s wait, unlike most steps, which set it after.
		log12.SetMessage ();
		yield return new WaitForSeconds (1);
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT11";
		ControlMessageBox.Instance.clearMessage = true;
	}

	/// <summary>
	/// Same as WarpToSchool, but without the magic marker and with log13.
	/// </summary>
	public IEnumerator WarpToSchool02()
	{
		yield return new WaitForSeconds (1);
		schoolWarp.SetWarp ();
		ControlMessageBox.Instance.Warp ();
		yield return new WaitForSeconds (0.1f);	

		GameManager.Instance.CanMove = false;
		ControlGUI.Instance.ManageController (false);
		_charBehavior.transform.position = schoolPos.transform.position;
		blackTutor.transform.position = defaultBlackPos;
		blackTutor.transform.localScale = new Vector3 (-1, 1, 1);

		yield return new WaitForSeconds (2);
		log13.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT12";
		ControlMessageBox.Instance.clearMessage = true;
	}

	/// <summary>
	/// Same round trip as PanCameraToRankBoard, aimed at domitoryPos.
	/// </summary>
	public IEnumerator PanCameraToDormitory()
	{
		domitoryMark.SetActive (true);

		oldPos.position = Camera.main.transform.position;
		disCam = Vector2.Distance (Camera.main.transform.position, domitoryPos.transform.position);
		Camera.main.GetComponent<CameraController> ().enabled = false;
		while (disCam > 0.2f) 
		{
			disCam = Vector2.Distance (Camera.main.transform.position, domitoryPos.transform.position);
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, domitoryPos.transform.position, 4 * Time.deltaTime);
			yield return  null;
		}

		Camera.main.transform.position = domitoryPos.transform.position;
		SoundManagerA.Instance.PlayingSound ("Ping");

		yield return new WaitForSeconds (1);
		domitoryMark.SetActive (false);

		disCam = Vector2.Distance (Camera.main.transform.position, oldPos.transform.position);
		while (disCam > 0.2f) 
		{
			disCam = Vector2.Distance (Camera.main.transform.position, oldPos.transform.position);
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, oldPos.transform.position, 4 * Time.deltaTime);
			yield return  null;
		}

		yield return new WaitForSeconds (0.3f);
		Camera.main.GetComponent<CameraController> ().enabled = true;

		yield return new WaitForSeconds (1);
		log14.SetMessage ();
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "SchoolT13";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator FadeBlack()
	{
		EffectManager.Instance.PlayingEffect ("BlinkDark", blackTutor.transform.position);
		SoundManagerA.Instance.PlayingSound ("Blink");
		yield return new WaitForSeconds (0.2f);	
		blackTutor.SetActive (false);
		blackQuest.SetActive (true);
		// Part 0 sends any later CheckTutorial to its else branch, which shows blackQuest.
		VariableStatic.tutorialPart = 0;
		GameManager.Instance.CanMove = true;
		ControlGUI.Instance.ManageController (true);

		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys [0] = "PREFS_KEY_1";
		EncryptedPlayerPrefs.keys [1] = "PREFS_KEY_2";
		EncryptedPlayerPrefs.keys [2] = "PREFS_KEY_3";
		EncryptedPlayerPrefs.keys [3] = "PREFS_KEY_4";
		EncryptedPlayerPrefs.keys [4] = "PREFS_KEY_5";
		// Stores the flag that makes Start offer SkipTutor the next time part 1 begins.
		EncryptedPlayerPrefs.SetInt ("CanSkipTutor", 1);
	}
}
