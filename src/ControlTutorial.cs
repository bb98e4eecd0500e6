/*
 * Scripts the opening tutorial as coroutines built around the guide npcBlack and the shared
 * ControlMessageBox. Start freezes the player, hides the buttons and runs Tutorial01.
 * DetectTutorial starts Tutorial02 and Tutorial03 from trigger zones, and DetectEnemyTutorial
 * calls StartTutor04 and StartTutor05. Each dialog step locks movement, shows one NpcMessage and
 * opens the message box tagged with a specialCode. Control comes back through EnableControl, which
 * SetMonster01, SetMonster02 and FadeNpcBlack call.
 */
using UnityEngine;
using System.Collections;

public class ControlTutorial : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, not Awake, so a script that reads it from its own Awake may find it
	/// unset.
	/// </summary>
	public static ControlTutorial Instance;

	public Transform markCam01;
	public Transform markCam02;
	public Transform blackPos01;
	public Transform blackPos02;
	public GameObject npcBlack;
	public NpcMessage log01;
	public NpcMessage log02;
	public NpcMessage log03;
	public NpcMessage log04;
	public NpcMessage log05;
	public NpcMessage log06;
	public GameObject jellyEmerge;
	public GameObject jelly01;
	public GameObject jelly02;
	public int tutorialGuide;
	/// <summary>
	/// Remaining 2D distance to the current PanCamera target.
	/// </summary>
	public float disCam;

	private CharacterBehavior _charBehavior;


	void Start ()
	{
		Instance = this;
		// Requires an object tagged Player that carries a CharacterBehavior; if none is tagged,
		// the lookup returns null and this line throws.
		_charBehavior = GameObject.FindGameObjectWithTag ("Player").GetComponent<CharacterBehavior> ();

		GameManager.Instance.CanMove = false;
		ButtonController.Instance.gameObject.SetActive (false);
		StartCoroutine (Tutorial01());
	}

	IEnumerator Tutorial01()
	{
		// The timeline is 2.5 s, then the quest text, then 1.5 s, then the blink; the 0.2 s wait
		// lets the blink play before the guide appears.
		yield return new WaitForSeconds (2.5f);
		DescriptionText.Instance.SetQuestText ("Tutorial");
		yield return new WaitForSeconds (1.5f);

		EffectManager.Instance.PlayingEffect ("BlinkDark", npcBlack.transform.position);
		SoundManagerA.Instance.PlayingSound ("Blink");
		yield return new WaitForSeconds (0.2f);	
		npcBlack.SetActive (true);
		log01.SetMessage ();

		yield return new WaitForSeconds (1.2f);
		// Each dialog step uses this order in one frame with no yield between: StartMessage, then
		// the specialCode naming the step, then clearMessage.
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "Tutor01";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator Tutorial02()
	{
		// Moves the guide to blackPos01 first, so the blink below plays where it reappears.
		npcBlack.transform.position = blackPos01.transform.position;
		GameManager.Instance.CanMove = false;
		// Zeroing both the move input and the controller's horizontal force stops the character
		// where the trigger fired, rather than letting it keep moving while locked.
		_charBehavior.SetHorizontalMove (0);
		_charBehavior._controller.SetHorizontalForce (0);
		ButtonController.Instance.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.5f);

		EffectManager.Instance.PlayingEffect ("BlinkDark", npcBlack.transform.position);
		SoundManagerA.Instance.PlayingSound ("Blink");
		yield return new WaitForSeconds (0.2f);	
		npcBlack.SetActive (true);
		log02.SetMessage ();

		yield return new WaitForSeconds (1.2f);
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "Tutor02";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator Tutorial03()
	{
		npcBlack.transform.position = blackPos02.transform.position;
		GameManager.Instance.CanMove = false;
		_charBehavior.SetHorizontalMove (0);
		_charBehavior._controller.SetHorizontalForce (0);
		ButtonController.Instance.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.5f);

		EffectManager.Instance.PlayingEffect ("BlinkDark", npcBlack.transform.position);
		SoundManagerA.Instance.PlayingSound ("Blink");
		yield return new WaitForSeconds (0.2f);	
		npcBlack.SetActive (true);
		log03.SetMessage ();

		yield return new WaitForSeconds (1.2f);
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "Tutor03";
		ControlMessageBox.Instance.clearMessage = true;
	}

	/// <summary>
	/// Runs the coroutine on this object, so it keeps going even if the calling enemy's object is
	/// disabled.
	/// </summary>
	public void StartTutor04()
	{
		StartCoroutine (Tutorial04 ());
	}

	public IEnumerator Tutorial04()
	{
		// The guide is neither moved nor blinked in here; only log04 is shown.
		yield return new WaitForSeconds (0.5f);

		GameManager.Instance.CanMove = false;
		_charBehavior.SetHorizontalMove (0);
		_charBehavior._controller.SetHorizontalForce (0);
		ButtonController.Instance.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.2f);	
		log04.SetMessage ();

		yield return new WaitForSeconds (1.2f);
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "Tutor04";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public void StartTutor05()
	{
		StartCoroutine (Tutorial05());
	}

	public IEnumerator Tutorial05()
	{
		yield return new WaitForSeconds (0.5f);

		GameManager.Instance.CanMove = false;
		_charBehavior.SetHorizontalMove (0);
		_charBehavior._controller.SetHorizontalForce (0);
		ButtonController.Instance.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.2f);	
		log06.SetMessage ();

		yield return new WaitForSeconds (1.2f);
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "EndTutor";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator LearnFireball()
	{
		EffectManager.Instance.PlayingEffect ("CastFire", _charBehavior.transform.position);
		// Marks the first activeMagic entry as learned and binds it to Slot1; the array must hold
		// at least one entry.
		DataMagic.Instance.activeMagic [0].isLearn = true;
		DataMagic.Instance.activeMagic [0].selectMagic = DataMagic.SelectMagic.Slot1;
		log05.SetMessage ();

		yield return new WaitForSeconds (1.2f);
		ControlMessageBox.Instance.StartMessage ();
		ControlMessageBox.Instance.specialCode = "Tutor05";
		ControlMessageBox.Instance.clearMessage = true;
	}

	public IEnumerator SetMonster01()
	{
		npcBlack.transform.localScale = new Vector3 (1, 1, 1);
		// The emerge effect spawns at the jelly's spot 0.2 s before the jelly itself is activated.
		Instantiate (jellyEmerge, jelly01.transform.position, Quaternion.identity);

		yield return new WaitForSeconds (0.2f);
		jelly01.SetActive (true);

		// BattleMode is set before EnableControl, which reactivates the buttons and calls
		// SetButtonMode again with this mode.
		ButtonController.Instance.controlMode = ButtonController.ControllerMode.BattleMode;
		ButtonController.Instance.SetButtonMode ();

		EnableControl ();
	}

	public IEnumerator SetMonster02()
	{
		Instantiate (jellyEmerge, jelly02.transform.position, Quaternion.identity);

		yield return new WaitForSeconds (0.2f);
		jelly02.SetActive (true);

		ButtonController.Instance.controlMode = ButtonController.ControllerMode.BattleMode;
		ButtonController.Instance.SetButtonMode ();

		EnableControl ();
	}

	public IEnumerator PanCamera()
	{
		ButtonController.Instance.controlMode = ButtonController.ControllerMode.BattleMode;
		GameManager.Instance.CanMove = false;
		ButtonController.Instance.gameObject.SetActive (false);

		disCam = Vector2.Distance (Camera.main.transform.position, markCam02.transform.position);
		// Disabled so it does not pull the camera back while the pan moves it.
		Camera.main.GetComponent<CameraController> ().enabled = false;
		// Pans at 8 units per second until within 0.5 units, so from 4 units away this takes about
		// 0.44 s. The distance is taken before each move, so the loop makes one extra move past
		// the threshold. Vector2.Distance ignores z, but MoveTowards still moves z toward the
		// marker.
		while (disCam > 0.5f) 
		{
			disCam = Vector2.Distance (Camera.main.transform.position, markCam02.transform.position);
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, markCam02.transform.position, 8 * Time.deltaTime);
			yield return  null;
		}

		// Snaps exactly onto markCam02, z included, since the loop can stop up to 0.5 units short.
		Camera.main.transform.position = markCam02.transform.position;
		yield return new WaitForSeconds (0.7f);

		disCam = Vector2.Distance (Camera.main.transform.position, markCam01.transform.position);
		// There is no snap after this pan; the re-enabled CameraController takes over from
		// wherever the loop stopped.
		while (disCam > 0.5f) 
		{
			disCam = Vector2.Distance (Camera.main.transform.position, markCam01.transform.position);
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, markCam01.transform.position, 8 * Time.deltaTime);
			yield return  null;
		}

		yield return new WaitForSeconds (0.3f);
		Camera.main.GetComponent<CameraController> ().enabled = true;

		yield return new WaitForSeconds (1);
		// FadeNpcBlack hides the guide and calls EnableControl, which ends this lockout.
		StartCoroutine (FadeNpcBlack());
	}

	public void EnableControl()
	{
		GameManager.Instance.CanMove = true;
		ButtonController.Instance.gameObject.SetActive (true);
		ButtonController.Instance.SetButtonMode ();
	}

	public IEnumerator FadeNpcBlack()
	{
		EffectManager.Instance.PlayingEffect ("BlinkDark", npcBlack.transform.position);
		SoundManagerA.Instance.PlayingSound ("Blink");
		yield return new WaitForSeconds (0.2f);	
		npcBlack.SetActive (false);
		EnableControl ();
	}
}
