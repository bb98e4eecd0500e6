/*
 * Drives the NPC dialogue box and the warps between areas and scenes. Conversations are queued in
 * messageSave. StartMessage shows the entry at indexPlay through the SetMessageBox coroutine,
 * which fills in tokens, text, portrait and up to three choice buttons. The choice handlers then
 * either advance to the next entry or close the box through EndButton, which afterwards runs any
 * one-shot specialCode hook. InteractOBJ picks a battle decision, gate, scene warp, in-scene warp,
 * conversation or menu from whichever fields were set beforehand; in-scene warps go Warp,
 * SetBound, RecheckController on timers, and scene warps go WarpScene then SetLoad, both ending in
 * ResetWarp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Most state lives in public fields that InteractOBJ, EndButton and the warp methods read as
/// one-shot settings, and that ResetWarp, EndButton or the choice handlers clear again.
/// </summary>
public class ControlMessageBox : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so whichever instance awakes last is the one reached through Instance.
	/// </summary>
	public static ControlMessageBox Instance;
	public TweenAlpha messageBox;
	public TweenAlpha blackScreen;
	public TweenAlpha loadingScreen;
	public GameObject maskScreen;
	public UILabel messageName;
	public UILabel messageText;
	public UI2DSprite bustShot;
	public List<UISprite> chooseButton;
	public List<SymbolDecision> symbolDecision;
	public UIGrid gridButton;
	/// <summary>
	/// Index into messageSave of the next entry to show. A value of 0 also means the box is closed:
	/// SetMessageBox plays the open tween only then, and EndButton sets it back to 0.
	/// </summary>
	public int indexPlay;
	/// <summary>
	/// Number of non-empty choices. SettingDecisionButton only adds to it, so it must be 0 before
	/// each call; the Next branches and EndButton reset it.
	/// </summary>
	int countDecision;
	/// <summary>
	/// Target of the Recheck special code and of RecheckMessage.
	/// </summary>
	[HideInInspector]
	public NpcMessage npcMessage;
	public string npcNameSave;
	/// <summary>
	/// One-shot hook name that EndButton consumes after the box has closed, then clears; names not
	/// in its switch do nothing.
	/// </summary>
	public string specialCode;
	public bool facingRight;
	/// <summary>
	/// When true, EndButton empties messageSave once and resets this flag.
	/// </summary>
	public bool clearMessage;
	public TypewriterEffect writerEffect;
	public string warpSceneName;
	public bool callSaveEvent;
	public bool callSaveExitEvent;
	public bool testerMode;
	public bool toBattle;
	public string warpEnableName;
	public string warpBoundName;
	public GameObject positionWarp;
	public bool setRight;
	public bool toGate;
	public bool lastBattleDecision;
	public bool rankBoard;
	public bool gacha;
	public bool introMode;
	/// <summary>
	/// Queued conversation entries. StartMessage reads the entry at indexPlay, so indexPlay must
	/// stay below Count.
	/// </summary>
	public List<MessageSet> messageSave;
	/// <summary>
	/// Selects the typewriter path in SetMessageBox and EndButton. That path adds 0.7 s before each
	/// line appears and 1 s before the box closes.
	/// </summary>
	[HideInInspector]
	public bool enableWriterEffect;
	CharacterBehavior playerBehavior;
	/// <summary>
	/// Set by a choice handler to ignore further presses. It is cleared when SetMessageBox
	/// finishes, or when EndButton has run a special code; with no special code it stays set until
	/// the next line is shown.
	/// </summary>
	bool disablePress;
	/// <summary>
	/// Kept by SetLoad so scene activation can be held back and then released.
	/// </summary>
	AsyncOperation asyncN;
	/// <summary>
	/// When set, EndButton leaves the on-screen controls hidden.
	/// </summary>
	[HideInInspector]
	public bool disableShowControl;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// Looked up once. If no Player exists yet, playerBehavior stays null: SetMessageBox then
		// reads the name from saved prefs, but InteractOBJ, Warp and SetLoad use it directly and
		// need it set.
		if (GameObject.FindGameObjectWithTag("Player") != null) {
			playerBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
		}
	}

	public IEnumerator SetMessageBox(string _name, string _message, Sprite _bustshot, string _decisionI, string _decisionII, string _decisionIII, bool _pCode, bool _sexCode, bool _richText, string _picCode)
	{
		// Hides the on-screen controls for the dialogue, except in intro mode.
		if (!introMode) {
			ControlGUI.Instance.ManageController(false);
		}

		// Token replacement happens only for rich-text entries; with _richText false, [P] and [S]
		// stay in the text as written.
		if (_richText) {
			if (_pCode) {
				if (playerBehavior != null) {
					_message = ReplaceFirstOccurrence(_message, "[P]", playerBehavior.playerName);
				} else {
					// With no player in the scene, the name comes from the encrypted save for the
					// current slot; the keys are assigned just before each read.
					EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5" };
					_message = ReplaceFirstOccurrence(_message, "[P]", EncryptedPlayerPrefs.GetString("pName" + VariableStatic.currentSlot, string.Empty));
				} 
			}
			if (_sexCode) {
				if (GameObject.FindGameObjectWithTag("Player") != null) {
					PlayerAvatar pAvatar = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAvatar>();
					// languageSet 0 takes the first pair of forms and any other value takes
					// him/her. Only the first [S] is replaced.
					if (VariableStatic.languageSet == 0) {
						if (pAvatar.gender == PlayerSex.Male) {
							_message = ReplaceFirstOccurrence(_message, "[S]", "นาย");
						} else {
							_message = ReplaceFirstOccurrence(_message, "[S]", "เธอ");
						}
					} else {
						if (pAvatar.gender == PlayerSex.Male) {
							_message = ReplaceFirstOccurrence(_message, "[S]", "him");
						} else {
							_message = ReplaceFirstOccurrence(_message, "[S]", "her");
						}
					}
				} else {
					EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5" };
					if (VariableStatic.languageSet == 0) {
						// A stored value of 0, which is also the default when nothing is saved,
						// picks the first form.
						if (EncryptedPlayerPrefs.GetInt("Gendar" + VariableStatic.currentSlot, 0) == 0) {
							_message = ReplaceFirstOccurrence(_message, "[S]", "นาย");
						} else {
							_message = ReplaceFirstOccurrence(_message, "[S]", "เธอ");
						}
					} else {
						if (EncryptedPlayerPrefs.GetInt("Gendar" + VariableStatic.currentSlot, 0) == 0) {
							_message = ReplaceFirstOccurrence(_message, "[S]", "him");
						} else {
							_message = ReplaceFirstOccurrence(_message, "[S]", "her");
						}
					}
				} 
			}
		}

		// A non-empty picture code is passed on before the text is shown.
		if (_picCode != string.Empty) {
			CallTutorPic.Instance.CommandPic(_picCode);
		}

		// The label is cleared and the typewriter reset. The new text is then assigned while the
		// label is hidden, and the label is shown again 0.1 s after the effect is re-enabled, for
		// a total delay of 0.4 + 0.2 + 0.1 = 0.7 s.
		if (enableWriterEffect) {
			yield return new WaitForSeconds(0.4f);
			messageText.text = string.Empty;
			writerEffect.enabled = false;
			writerEffect.ResetToBeginning();
			yield return new WaitForSeconds(0.2f);
			messageText.enabled = false;
			messageName.text = _name;
			messageText.text = _message;
			writerEffect.enabled = true;
			yield return new WaitForSeconds(0.1f);
			messageText.enabled = true;
		} else {
			messageName.text = _name;
			messageText.text = _message;
		}

		// A null portrait clears the sprite but leaves the bust shot object in whatever active
		// state it had; EndButton is what hides it.
		if (_bustshot != null) {
			bustShot.gameObject.SetActive(true);
			bustShot.sprite2D = _bustshot;
		} else {
			bustShot.sprite2D = null;
		}

		SettingDecisionButton(_decisionI, _decisionII, _decisionIII);

		// Only the first line of a conversation opens the box; later lines reuse it. The increment
		// comes at the end of the coroutine, so on the typewriter path it lands 0.7 s after
		// StartMessage.
		if (indexPlay == 0) {
			messageBox.PlayForward();
		}
		indexPlay++;
		disablePress = false;
	}

	/// <summary>
	/// Shows one button per non-empty choice, starting from the first, and moves the grid according
	/// to the count: y is -54 for one, 22 for two and 51 for three. Intro mode uses x 333 with
	/// 58-high cells, otherwise x 230 with 69-high cells.
	/// </summary>
	void SettingDecisionButton(string _decisionI, string _decisionII, string _decisionIII)
	{
		// The count ignores which slots are filled, but buttons are filled from _decisionI onward,
		// so choices must start in the first slot. For example, ('', 'End', '') counts 1 and fills
		// button 0 from the empty _decisionI.
		if (_decisionI != string.Empty) {
			countDecision++;
		}
		if (_decisionII != string.Empty) {
			countDecision++;
		}
		if (_decisionIII != string.Empty) {
			countDecision++;
		}

		if (countDecision == 0) {
			chooseButton[0].gameObject.SetActive(false);
			chooseButton[1].gameObject.SetActive(false);
			chooseButton[2].gameObject.SetActive(false);
		} else if (countDecision == 1) {
			chooseButton[0].gameObject.SetActive(true);
			chooseButton[1].gameObject.SetActive(false);
			chooseButton[2].gameObject.SetActive(false);

			SettingDecision(0, _decisionI);

			if (introMode) {
				gridButton.transform.localPosition = new Vector3(333f, -54f, 0f);
				gridButton.cellHeight = 58f;
				gridButton.enabled = true;
				gridButton.Reposition();
			} else {
				gridButton.transform.localPosition = new Vector3(230f, -54f, 0f);
				gridButton.cellHeight = 69f;
				gridButton.enabled = true;
				gridButton.Reposition();
			}
		} else if (countDecision == 2) {
			chooseButton[0].gameObject.SetActive(true);
			chooseButton[1].gameObject.SetActive(true);
			chooseButton[2].gameObject.SetActive(false);

			SettingDecision(0, _decisionI);
			SettingDecision(1, _decisionII);

			if (introMode) {
				gridButton.transform.localPosition = new Vector3(333f, 22f, 0f);
				gridButton.cellHeight = 58f;
				gridButton.enabled = true;
				gridButton.Reposition();
			} else {
				gridButton.transform.localPosition = new Vector3(230f, 22f, 0f);
				gridButton.cellHeight = 69f;
				gridButton.enabled = true;
				gridButton.Reposition();
			}
		} else if (countDecision == 3) {
			chooseButton[0].gameObject.SetActive(true);
			chooseButton[1].gameObject.SetActive(true);
			chooseButton[2].gameObject.SetActive(true);

			SettingDecision(0, _decisionI);
			SettingDecision(1, _decisionII);
			SettingDecision(2, _decisionIII);

			if (introMode) {
				gridButton.transform.localPosition = new Vector3(333f, 51f, 0f);
				gridButton.cellHeight = 58f;
				gridButton.enabled = true;
				gridButton.Reposition();
			} else {
				gridButton.transform.localPosition = new Vector3(230f, 51f, 0f);
				gridButton.cellHeight = 69f;
				gridButton.enabled = true;
				gridButton.Reposition();
			}
		}
	}

	/// <summary>
	/// Copies the icon and name of the first SymbolDecision whose name equals the choice text; with
	/// no match the button keeps its previous icon and label. The DecisionButton handlers compare
	/// against that label, so a choice acts only if its text matches both a symbolName and one of
	/// their keywords.
	/// </summary>
	void SettingDecision(int _indexButton, string _buttonName)
	{
		for (int i = 0; i < symbolDecision.Count; i++) {
			if (_buttonName == symbolDecision [i].symbolName) {
				chooseButton [_indexButton].GetComponentInChildren<UI2DSprite> ().sprite2D = symbolDecision [i].symbolIcon;
				chooseButton [_indexButton].GetComponentInChildren<UILabel> ().text = symbolDecision [i].symbolName;
				return;
			}
		}
	}

	/// <summary>
	/// Defers the handler by 0.1 s with Invoke by method name, so the string must match the method
	/// name DecisionButtonI.
	/// </summary>
	public void DelayDecisionButtonI()
	{
		Invoke("DecisionButtonI", 0.1f);
	}

	/// <summary>
	/// Acts on the label of button 0. End closes the box and restores controls. Quest, Shop, Forge
	/// and Learn open their window, close the box without controls and drop the queue. Next
	/// finishes the typewriter and shows the next queued line, and Leave and Invite close the box
	/// and queue a Recheck. Any other label only plays the sound.
	/// </summary>
	public void DecisionButtonI()
	{
		// Ignores presses while an earlier choice is still being handled.
		if (disablePress) {
			return;
		}
		SoundManagerA.Instance.PlayingSound("Touch");

		if (chooseButton[0].GetComponentInChildren<UILabel>().text == "End") {
			disablePress = true;
            StartCoroutine(EndButton(true));
        } else if (chooseButton[0].GetComponentInChildren<UILabel>().text == "Quest") {
			disablePress = true;
			// The window is found by its path under UI Root, so the hierarchy names must match.
			GameObject.Find ("UI Root/QuestSelection").GetComponent<QuestSelection> ().OpenWindow ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton[0].GetComponentInChildren<UILabel>().text == "Shop") {
			disablePress = true;
			GameObject.Find ("UI Root/Shop").GetComponent<ShopMenu> ().OpenShop ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton[0].GetComponentInChildren<UILabel>().text == "Forge") {
			disablePress = true;
			GameObject.Find ("UI Root/Forge").GetComponent<ForgeMenu> ().OpenShop ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton [0].GetComponentInChildren<UILabel> ().text == "Next") {
			disablePress = true;
			if (enableWriterEffect) {
				writerEffect.Finish ();
				writerEffect.enabled = false;
			}
			// Reset so SettingDecisionButton counts the next line's choices from zero.
			countDecision = 0;
			StartMessage ();
		} else if (chooseButton[0].GetComponentInChildren<UILabel>().text == "Learn") {
            disablePress = true;
            GameObject.Find("UI Root/Magic Shop").GetComponent<MagicShop>().OpenMagicShop();
            StartCoroutine(EndButton(false));
            messageSave.Clear();
            return;
        } else if (chooseButton[0].GetComponentInChildren<UILabel>().text == "Leave") {
            disablePress = true;
            PartnerDecision.Instance.OpenWindow();
            StartCoroutine(EndButton(true));
            // Setting specialCode after StartCoroutine still works: EndButton runs only up to its
            // first wait before returning, and reads specialCode after the close animation.
            specialCode = "Recheck";
            messageSave.Clear();
            return;
        } else if (chooseButton[0].GetComponentInChildren<UILabel>().text == "Invite") {
            disablePress = true;
			// npcID 0 adds the NPC directly; otherwise the partner window opens in replace mode.
			if (DataNPC.Instance.npcID == 0) {
				DataNPC.Instance.AddNpc ();
			} else {
				PartnerDecision.Instance.OpenWindow ();
				PartnerDecision.Instance.isReplace = true;
			}
			StartCoroutine (EndButton (true));
            specialCode = "Recheck";
            messageSave.Clear();
            return;
        }
	}

	public void DelayDecisionButtonII()
	{
		Invoke("DecisionButtonII", 0.1f);
	}

	/// <summary>
	/// Same dispatch as DecisionButtonI, on the label of button 1.
	/// </summary>
	public void DecisionButtonII()
	{
		if (disablePress) {
			return;
		}
		SoundManagerA.Instance.PlayingSound("Touch");

		if (chooseButton[1].GetComponentInChildren<UILabel>().text == "End") {
			disablePress = true;
            StartCoroutine(EndButton(true));
        } else if (chooseButton[1].GetComponentInChildren<UILabel>().text == "Quest") {
			disablePress = true;
			GameObject.Find ("UI Root/QuestSelection").GetComponent<QuestSelection> ().OpenWindow ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton[1].GetComponentInChildren<UILabel>().text == "Shop") {
			disablePress = true;
			GameObject.Find ("UI Root/Shop").GetComponent<ShopMenu> ().OpenShop ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton[1].GetComponentInChildren<UILabel>().text == "Forge") {
			disablePress = true;
			GameObject.Find ("UI Root/Forge").GetComponent<ForgeMenu> ().OpenShop ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton [1].GetComponentInChildren<UILabel> ().text == "Next") {
			disablePress = true;
			if (enableWriterEffect) {
				writerEffect.Finish ();
				writerEffect.enabled = false;
			}
			countDecision = 0;
			StartMessage ();
		} else if (chooseButton[1].GetComponentInChildren<UILabel>().text == "Learn") {
            disablePress = true;
            GameObject.Find("UI Root/Magic Shop").GetComponent<MagicShop>().OpenMagicShop();
            StartCoroutine(EndButton(false));
            messageSave.Clear();
            return;
        } else if (chooseButton[1].GetComponentInChildren<UILabel>().text == "Leave") {
            disablePress = true;
            PartnerDecision.Instance.OpenWindow();
            StartCoroutine(EndButton(true));
            specialCode = "Recheck";
            messageSave.Clear();
            return;
        } else if (chooseButton[1].GetComponentInChildren<UILabel>().text == "Invite") {
            disablePress = true;
			if (DataNPC.Instance.npcID == 0) {
				DataNPC.Instance.AddNpc ();
			} else {
				PartnerDecision.Instance.OpenWindow ();
				PartnerDecision.Instance.isReplace = true;
			}
            StartCoroutine(EndButton(true));
            specialCode = "Recheck";
            messageSave.Clear();
            return;
        }
	}

	public void DelayDecisionButtonIII()
	{
		Invoke("DecisionButtonIII", 0.1f);
	}

	/// <summary>
	/// Same dispatch as DecisionButtonI, on the label of button 2.
	/// </summary>
	public void DecisionButtonIII()
	{
		if (disablePress) {
			return;
		}
		SoundManagerA.Instance.PlayingSound("Touch");

		if (chooseButton[2].GetComponentInChildren<UILabel>().text == "End") {
			disablePress = true;
            StartCoroutine(EndButton(true));
        } else if (chooseButton[2].GetComponentInChildren<UILabel>().text == "Quest") {
			disablePress = true;
			GameObject.Find ("UI Root/QuestSelection").GetComponent<QuestSelection> ().OpenWindow ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton[2].GetComponentInChildren<UILabel>().text == "Shop") {
			disablePress = true;
			GameObject.Find ("UI Root/Shop").GetComponent<ShopMenu> ().OpenShop ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton[2].GetComponentInChildren<UILabel>().text == "Forge") {
			disablePress = true;
			GameObject.Find ("UI Root/Forge").GetComponent<ForgeMenu> ().OpenShop ();
			StartCoroutine (EndButton (false));
			messageSave.Clear ();
			return;
		} else if (chooseButton [2].GetComponentInChildren<UILabel> ().text == "Next") {
			disablePress = true;
			if (enableWriterEffect) {
				writerEffect.Finish ();
				writerEffect.enabled = false;
			}
			countDecision = 0;
			StartMessage ();
		} else if (chooseButton[2].GetComponentInChildren<UILabel>().text == "Learn") {
            disablePress = true;
            GameObject.Find("UI Root/Magic Shop").GetComponent<MagicShop>().OpenMagicShop();
            StartCoroutine(EndButton(false));
            messageSave.Clear();
            return;
        } else if (chooseButton[2].GetComponentInChildren<UILabel>().text == "Leave") {
            disablePress = true;
            PartnerDecision.Instance.OpenWindow();
            StartCoroutine(EndButton(true));
            specialCode = "Recheck";
            messageSave.Clear();
            return;
        } else if (chooseButton[2].GetComponentInChildren<UILabel>().text == "Invite") {
            disablePress = true;
			if (DataNPC.Instance.npcID == 0) {
				DataNPC.Instance.AddNpc ();
			} else {
				PartnerDecision.Instance.OpenWindow ();
				PartnerDecision.Instance.isReplace = true;
			}
            StartCoroutine(EndButton(true));
            specialCode = "Recheck";
            messageSave.Clear();
            return;
        }
	}

	/// <summary>
	/// Finishes the typewriter and waits 1 s if it is enabled, then clears the text, hides all
	/// choices and resets indexPlay. It plays the box tween backwards and waits its duration less
	/// 0.1 s before hiding the portrait. Only after that are controls restored and the special code
	/// run, so hooks start once the box is gone.
	/// </summary>
	IEnumerator EndButton(bool _enableControl)
	{
		if (enableWriterEffect) {
			writerEffect.Finish ();
			yield return new WaitForSeconds (1f);
		}
		messageName.text = string.Empty;
		messageText.text = string.Empty;
		// With countDecision set to 0 first and empty choices, all three buttons are hidden
		// and the counter starts fresh for the next conversation.
		countDecision = 0;
		SettingDecisionButton (string.Empty, string.Empty, string.Empty);
		indexPlay = 0;
		messageBox.PlayReverse();
		yield return new WaitForSeconds (messageBox.duration - 0.1f);
		bustShot.gameObject.SetActive (false);
		// Controls come back only outside intro mode, with tutorialPart 0, when the caller passed
		// true and disableShowControl is off.
		if (!introMode && VariableStatic.tutorialPart == 0 && _enableControl && !disableShowControl) {
			ControlGUI.Instance.ManageController (true);
		}
		if (clearMessage) {
			messageSave.Clear ();
			clearMessage = false;
		}

		// Each code maps to one call on another singleton or UI window. After the switch the code
		// is cleared so it fires once, and presses are re-enabled.
		if (specialCode != string.Empty) {
			switch (specialCode) {
			case "Replace Window":
				GameObject.Find ("UI Root/Shop").GetComponent<ShopMenu> ().CallReplaceWindow ();
				break;
			case "FreeEnhance":
				GameObject.Find ("UI Root/Forge").GetComponent<ForgeMenu> ().RandomEnhanceFree ();
				GameObject.Find ("UI Root/Forge").GetComponent<ForgeMenu> ().disablePress = false;
				break;
			case "EnableSelectMagic":
				GameObject.Find ("UI Root/Magic Shop").GetComponent<MagicShop> ().EnableEffectSelect (true);
				break;
            case "Recheck":
                npcMessage.RecheckMessage();
                break;
			case "Tutor01":
				StartCoroutine (ControlTutorial.Instance.PanCamera ());
				break;
			case "Tutor02":
				StartCoroutine (ControlTutorial.Instance.FadeNpcBlack ());
				break;
			case "Tutor03":
				StartCoroutine (ControlTutorial.Instance.SetMonster01 ()); 
				break;
			case "Tutor04":
				StartCoroutine (ControlTutorial.Instance.LearnFireball ());
				break;
			case "Tutor05":
				StartCoroutine (ControlTutorial.Instance.SetMonster02 ());
				// Moving tutorialPart to 2 means later EndButton calls leave the controls hidden,
				// since restoring them needs part 0.
				VariableStatic.tutorialPart = 2;
				break;
			case "EndTutor":
				QuestManage.Instance.ToGate ();
				ControlTutorial.Instance.EnableControl ();
				break;
			case "Intro01":
				StartCoroutine (ControlIntro.Instance.FadeToCG02 ());
				break;
			case "Intro02":
				StartCoroutine (ControlIntro.Instance.FadeToCG03 ());
				break;
			case "Intro03":
				StartCoroutine (ControlIntro.Instance.FadeToCG04 ());
				break;
			case "Intro04":
				StartCoroutine (ControlIntro.Instance.FadeToCG05 ());
				break;
			case "EndIntro":
				StartCoroutine (ControlIntro.Instance.EndIntro ());
				break;
			case "SchoolT01":
				// Sets up a non-battle scene warp to Tutorial and starts it at once.
				SetWarpScene ("Tutorial", false);
				WarpScene ();
				break;
			case "SchoolT02":
				StartCoroutine (TutorSchool.Instance.PanCameraToRankBoard ());
				break;
			case "SchoolT03":
				StartCoroutine (TutorSchool.Instance.PanCameraToShop ());
				break;
			case "SchoolT04":
				StartCoroutine (TutorSchool.Instance.WarpToShop ());
				break;
			case "SchoolT05":
				StartCoroutine (TutorSchool.Instance.AddPotion ());
				break;
			case "SchoolT06":
				StartCoroutine (TutorSchool.Instance.WarpToSchool ());
				break;
			case "SchoolT07":
				StartCoroutine (TutorSchool.Instance.WarpToMagic ());
				break;
			case "SchoolT08":
				StartCoroutine (TutorSchool.Instance.LearnEarthMagic ());
				break;
			case "SchoolT09":
				StartCoroutine (TutorSchool.Instance.CloseMagicShop ());
				break;
			case "SchoolT10":
				StartCoroutine (TutorSchool.Instance.OpenMenu ());
				break;
			case "SchoolT11":
				StartCoroutine (TutorSchool.Instance.WarpToSchool02 ());
				break;
			case "SchoolT12":
				StartCoroutine (TutorSchool.Instance.PanCameraToDormitory ());
				break;
			case "SchoolT13":
				StartCoroutine (TutorSchool.Instance.FadeBlack ());
				break;
			case "FadeAll":
				UpgradeRanking.Instance.StartFadeAll ();
				break;
			case "IntroE01":
				StartCoroutine (ControlIntroEnd.Instance.FadeToCG01 ());
				break;
			case "IntroE02":
				StartCoroutine (ControlIntroEnd.Instance.FadeToCG02 ());
				break;
			case "IntroE03":
				StartCoroutine (ControlIntroEnd.Instance.EndIntro ());
				break;
			case "Ending":
				StartCoroutine (ControlIntroEnd.Instance.CallEnding ());
				break;
			case "IreenE01":
				StartCoroutine (ControlIntroEnd.Instance.SetIreenLog02 ());
				break;
			case "IreenE02":
				StartCoroutine (ControlIntroEnd.Instance.SetIreenLog03 ());
				break;
			case "lukeE01":
				StartCoroutine (ControlIntroEnd.Instance.SetlukeLog02 ());
				break;
			case "lukeE02":
				StartCoroutine (ControlIntroEnd.Instance.SetlukeLog03 ());
				break;
			case "lukeE03":
				StartCoroutine (ControlIntroEnd.Instance.SetlukeLog04 ());
				break;
			case "edwardE01":
				StartCoroutine (ControlIntroEnd.Instance.SetEdwardLog02 ());
				break;
			case "edwardE02":
				StartCoroutine (ControlIntroEnd.Instance.SetEdwardLog03 ());
				break;
			case "miraE01":
				StartCoroutine (ControlIntroEnd.Instance.SetMiraLog02 ());
				break;
			case "miraE02":
				StartCoroutine (ControlIntroEnd.Instance.SetMiraLog03 ());
				break;
			case "kiteE01":
				StartCoroutine (ControlIntroEnd.Instance.SetKiteLog02 ());
				break;
			case "kiteE02":
				StartCoroutine (ControlIntroEnd.Instance.SetKiteLog03 ());
				break;
			case "helenE01":
				StartCoroutine (ControlIntroEnd.Instance.SetHelenLog02 ());
				break;
			case "helenE02":
				StartCoroutine (ControlIntroEnd.Instance.SetHelenLog03 ());
				break;
			case "Roven01":
				StartCoroutine (RovenOpening.Instance.StartLog02 ());
				break;
			case "Roven02":
				StartCoroutine (RovenOpening.Instance.StartFight ());
				break;
			case "Roven03":
				RovenOpening.Instance.TheEnd ();
				break;
			case "ComFStory":
				DataFairy.Instance.CompleteFairyStory ();
				break;
			default:
				break;
			}
			disablePress = false;
			specialCode = string.Empty;
		}
	}

    public void RecheckMessage()
    {
        npcMessage.RecheckMessage();
    }

	public void ClearMessage()
	{
		messageSave.Clear ();
	}

	/// <summary>
	/// Shows messageSave[indexPlay], taking the Thai text and Thai rich-text flag when languageSet
	/// is 0 and the other pair otherwise. The list indexer throws if indexPlay is not below Count.
	/// </summary>
	public void StartMessage()
	{
		if (VariableStatic.languageSet == 0) {
			StartCoroutine (SetMessageBox (messageSave [indexPlay].npcName, messageSave [indexPlay].messageTH, messageSave [indexPlay].bustShot, messageSave [indexPlay].decisionI, messageSave [indexPlay].decisionII, messageSave [indexPlay].decisionIII, messageSave [indexPlay].enablePlayerCode, messageSave [indexPlay].enableSexCode, messageSave [indexPlay].richTextThai, messageSave [indexPlay].picCode));
		} else {
			StartCoroutine (SetMessageBox (messageSave [indexPlay].npcName, messageSave [indexPlay].message, messageSave [indexPlay].bustShot, messageSave [indexPlay].decisionI, messageSave [indexPlay].decisionII, messageSave [indexPlay].decisionIII, messageSave [indexPlay].enablePlayerCode, messageSave [indexPlay].enableSexCode, messageSave [indexPlay].richTextEng, messageSave [indexPlay].picCode));
		}
	}

	/// <summary>
	/// Plays the close tween without resetting indexPlay, the text or the choices, unlike
	/// EndButton.
	/// </summary>
	public void FadeMBox()
	{
		messageBox.PlayReverse ();
	}

	/// <summary>
	/// Does nothing unless the player is grounded. Otherwise the first setting that applies wins,
	/// in this order: lastBattleDecision, toGate, warpSceneName, warpEnableName, a queued
	/// conversation, then the save, rank board, fairy shop, save-exit and tester menus.
	/// </summary>
	public void InteractOBJ()
	{
		if (playerBehavior._controller.State.IsGrounded) {
			if (lastBattleDecision) {
				// The decision window opens only while the player faces left; otherwise the
				// interaction does nothing.
				if (!playerBehavior._isFacingRight) {
					playerBehavior.SetHorizontalMove (0);
					playerBehavior.SetVerticalMove (0);
					LastBattleDecision.Instance.OpenWindow ();
				}
			} else if (toGate) {
				QuestManage.Instance.ToGate ();
				toGate = false;
			} else if (warpSceneName != string.Empty) {
				WarpScene ();
			} else if (warpEnableName != string.Empty) {
				Warp ();
			} else {
				if (messageSave.Count > 0) { 
					// A conversation starts only when the player's facing differs from
					// facingRight. For example, facingRight true with the player facing left
					// starts it, while both right or both left does nothing.
					bool flip = playerBehavior._isFacingRight;

					if (flip && facingRight) {
					} else if (!flip && !facingRight) {
					} else {
						playerBehavior.SetHorizontalMove (0);
						playerBehavior.SetVerticalMove (0);
						StartMessage ();
					}
				} else if (callSaveEvent) {
					playerBehavior.SetHorizontalMove (0);
					playerBehavior.SetVerticalMove (0);
					GameObject.Find ("UI Root/Save Menu").GetComponent<SaveMenu> ().OpenWindow ();
				} else if (rankBoard) {
					RankingBoard.Instance.OpenWindow ();
				} else if (gacha) {
					FairyShop.Instance.OpenFairyShop ();
				} else if (callSaveExitEvent) {
					playerBehavior.SetHorizontalMove (0);
					playerBehavior.SetVerticalMove (0);
					GameObject.Find ("UI Root/Save Exit Menu").GetComponent<SaveExitMenu> ().OpenWindow ();
				} else if (testerMode) {
					TesterCode.Instance.OpenCode ();
				}
			}
		}
	}

	public void SetWarp(string _enableName, string _boundName, GameObject _warpPos, bool _setToRight)
	{
		// Clears any earlier warp first, so a leftover scene name cannot take priority in
		// InteractOBJ.
		ResetWarp ();

		warpEnableName = _enableName;
		warpBoundName = _boundName;
		positionWarp = _warpPos;
		setRight = _setToRight;
	}

	public void SetWarpScene(string _sceneName, bool _toBattle)
	{
		warpSceneName = _sceneName;
		toBattle = _toBattle;
		// Intro-End is not loaded directly: its name and BGM id go into VariableStatic, and
		// LoadingScene is loaded instead.
		if (_sceneName == "Intro-End") {
			VariableStatic.nextWarp = _sceneName;
			VariableStatic.nextBGM = "6003"; 
			warpSceneName = "LoadingScene";
		}
	}

	public void ResetWarp()
	{
		warpSceneName = string.Empty;
		warpEnableName = string.Empty;
		warpBoundName = string.Empty;
		positionWarp = null;
		setRight = false;
	}

	/// <summary>
	/// Maps the four named areas to BGM ids for Warp; any other name gives an empty string.
	/// </summary>
	string ConvertWarpToBGM(string _warpName)
	{
		switch (_warpName) {
		case "School":
			return "6005";
		case "Upgrade Shop":
			return "6006";
		case "Room":
			return "6008";
		case "Classroom":
			return "6007";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Moves the player within the current scene. It stops and freezes the player, switches the
	/// level and player to FreeBounds before moving to positionWarp, turns the player to match
	/// setRight and fades in from black over 2.5 s. The area's own bounds follow 0.05 s later in
	/// SetBound, and movement returns 1 s after that.
	/// </summary>
	public void Warp()
	{
		SoundManagerA.Instance.PlayingBGM (ConvertWarpToBGM (warpEnableName));
		playerBehavior.SetHorizontalMove (0);
		playerBehavior.SetVerticalMove (0);
		GameManager.Instance.CanMove = false;
		GameObject.Find("Level/LevelManagers/LevelBounds").GetComponent<LevelLimits>().SetBound(GameObject.Find("Level/LevelManagers/LevelBounds").GetComponent<IndexLevelBound>().FindBound("FreeBounds"));
		GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBounds>().SetNewBound(GameObject.Find("Level/LevelManagers/LevelBounds").GetComponent<IndexLevelBound>().FindBound("FreeBounds"));
		GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform>().transform.position = positionWarp.transform.position;
		if (setRight) {
			if (!playerBehavior._isFacingRight) {
				playerBehavior.FlipCharacter ();
			}
		} else if (!setRight) {
			if (playerBehavior._isFacingRight) {
				playerBehavior.FlipCharacter ();
			}
		}
		blackScreen.GetComponent<TweenAlpha> ().from = 1f;
		blackScreen.GetComponent<TweenAlpha> ().to = 0f;
		blackScreen.GetComponent<TweenAlpha> ().duration = 2.5f;
		blackScreen.GetComponent<TweenAlpha> ().ResetToBeginning ();
		blackScreen.GetComponent<TweenAlpha> ().PlayForward ();
		LevelEnable.Instance.currentLevel = warpEnableName;
		LevelEnable.Instance.UpdateLevel ();
		// Entering Room with a rank sum of 30 or less starts the fairy story, unless it has been
		// disabled.
		if (warpEnableName == "Room" && RankingBoard.Instance.SummaryRank() <= 30 && !DataFairy.Instance.disableFairyStory) {
			DataFairy.Instance.StartStory ();
		}
		Invoke ("SetBound", 0.05f);
	}

	/// <summary>
	/// Applies the bounds named by warpBoundName to the level and player, then clears the warp. The
	/// name is read before ResetWarp runs, so this order must stay.
	/// </summary>
	public void SetBound()
	{
		GameObject.Find("Level/LevelManagers/LevelBounds").GetComponent<LevelLimits>().SetBound(GameObject.Find("Level/LevelManagers/LevelBounds").GetComponent<IndexLevelBound>().FindBound(warpBoundName));
		GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBounds>().SetNewBound(GameObject.Find("Level/LevelManagers/LevelBounds").GetComponent<IndexLevelBound>().FindBound(warpBoundName));
		Invoke ("RecheckController", 1f);
		ResetWarp ();
	}

	public void RecheckController()
	{
		GameManager.Instance.CanMove = true;
	}

	/// <summary>
	/// Stops and freezes the player, fades in the loading screen, plays the start sound for battles
	/// and hands off to SetLoad.
	/// </summary>
	public void WarpScene()
	{
		playerBehavior.SetHorizontalMove (0);
		playerBehavior.SetVerticalMove (0);
		GameManager.Instance.CanMove = false;
		loadingScreen.PlayForward ();
		if (toBattle) {
			SoundManagerA.Instance.PlayingSound ("StartQuest");
		}
		GameManager.Instance.CanMove = false;
		StartCoroutine (SetLoad (0.5f));
	}

	/// <summary>
	/// Waits a fixed 0.5 s, hides the controls, waits waitTime, then loads warpSceneName with
	/// activation held back.
	/// </summary>
	IEnumerator SetLoad(float waitTime)
	{
		yield return new WaitForSeconds(0.5f);
		ControlGUI.Instance.ManageController(false);

		yield return new WaitForSeconds(waitTime);

		if (maskScreen.activeSelf) {
			maskScreen.SetActive(false);
		}

		asyncN = SceneManager.LoadSceneAsync(warpSceneName);
		asyncN.allowSceneActivation = false;

		// With activation off, Unity stops progress at 0.9 and isDone stays false, so the loop
		// breaks on 0.9 instead; activation is then allowed 1 s later.
		while (!asyncN.isDone) {
			if (asyncN.progress >= 0.9f) {
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds (1f);

		asyncN.allowSceneActivation = true;

		// Wait until the asynchronous scene fully loads
		yield return asyncN;

		// Once the new scene is active, unused assets are unloaded and a garbage collection is
		// forced before the player and quest state are reset.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();

		SettingUINewScene ();
		playerBehavior.RefilHPMP ();
		playerBehavior.ResetGravity ();
		playerBehavior.ResetParameters ();
		DataQuest.Instance.ResetQuest ();
		playerBehavior.ResetBehaviorState ();
		// School and Tutorial use fixed music ids. Otherwise the selected quest's musicTheme is
		// either prepared or faded in, according to its prepareLoad flag, and with no theme the
		// current BGM fades out.
		if (warpSceneName == "School") {
			playerBehavior.GetComponent<PlayerBounds> ().enabled = true;
			SoundManagerA.Instance.M_FadeInOutBGM (0f, "6005");
		} else if (warpSceneName == "Tutorial") {
			SoundManagerA.Instance.M_FadeInOutBGM (0f, "6009");
		} else if (DataQuest.Instance.dataQuest [DataQuest.Instance.selectIndexQuest].musicTheme != string.Empty) {
			if (DataQuest.Instance.dataQuest [DataQuest.Instance.selectIndexQuest].prepareLoad) {
				SoundManagerA.Instance.PrepareBGM (DataQuest.Instance.dataQuest [DataQuest.Instance.selectIndexQuest].musicTheme);
			} else {
				SoundManagerA.Instance.M_FadeInOutBGM (0f, DataQuest.Instance.dataQuest [DataQuest.Instance.selectIndexQuest].musicTheme);
			}
		} else {
			SoundManagerA.Instance._cFadeOut = SoundManagerA.Instance.FadeOutBGM ();
			StartCoroutine (SoundManagerA.Instance._cFadeOut);
		}
		// The loading screen stays up 2 s more and then fades out; for battles the quest name is
		// shown after 0.5 s.
		yield return new WaitForSeconds(2f);

		loadingScreen.PlayReverse ();
		if (toBattle) {
			QuestManage.Instance.ShowQuestName (0.5f);
		}

		yield return new WaitForSeconds(1f);

		// Controls return here only on WorldMap, and only when the selected quest's main objective
		// is not SlayBoss.
		if (warpSceneName == "WorldMap" && DataQuest.Instance.dataQuest [DataQuest.Instance.selectIndexQuest].mainObjective.objective != Objective.SlayBoss) {
			ControlGUI.Instance.ManageController (true);
		}
		if (warpSceneName == "School") {
			playerBehavior.immuneQuest = false;
		}

		// The warp is cleared last because the checks above still read warpSceneName and toBattle.
		ResetWarp ();
	}

	/// <summary>
	/// Battle loads switch the buttons to battle mode and build the selected quest, while town
	/// loads reset the burst gauge and check summons. Both end by applying the chosen mode.
	/// </summary>
	void SettingUINewScene()
	{
		if (toBattle) {
			ButtonController.Instance.interactMode = false;
			ButtonController.Instance.controlMode = ButtonController.ControllerMode.BattleMode;
			DataQuest.Instance.GenerateQuest (DataQuest.Instance.dataQuest [DataQuest.Instance.selectIndexQuest].questID);
			PauseMenu.Instance._qInfo.firstUpdate = false;
			SummaryScreen.Instance.ResetDefault ();
			DescriptionText.Instance.ResetDefault ();
		} else {
			playerBehavior.ResetBurstGuage ();
			ButtonController.Instance.controlMode = ButtonController.ControllerMode.TownMode;
			GUISummonNPC.Instance.CheckSummon ();
		}
		ButtonController.Instance.SetButtonMode ();
	}

	/// <summary>
	/// Replaces only the first match, so ('Hi [P], [P]', '[P]', 'Ann') gives 'Hi Ann, [P]'. With no
	/// match the source is returned unchanged.
	/// </summary>
	string ReplaceFirstOccurrence(string Source, string Find, string Replace)
	{
		int Place = Source.IndexOf(Find);
		if (Place < 0) {
			return Source;
		}
		return Source.Remove(Place, Find.Length).Insert(Place, Replace);
	}

	/// <summary>
	/// Pairs a choice name with its icon; the name also becomes the button label that the choice
	/// handlers test.
	/// </summary>
	[System.Serializable]
	public class SymbolDecision
	{
		public string symbolName;
		public Sprite symbolIcon;
	}
}
