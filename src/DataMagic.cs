/*
 * Keeps the player's magic catalogue alive across scene loads and turns passive slots and active
 * buffs into stat changes on the player's CharacterBehavior. Each passive template's Status is
 * added into passiveStat or taken back out, and each buff's Status into buffStat. Every such
 * change ends with UpdateAttribute so derived values are recomputed. Passives are found by slot
 * through FindSelectID, then by ID through ConvertIDToIndex. Some passives also raise public flags
 * or start a timed MP regeneration, and removing the passive undoes these. Start must run before
 * any stat call, since it fills _charBehavior.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent component reached through the static Instance. It holds the passive and active magic
/// lists edited in the Inspector, the flags some passives switch on, and the code that moves
/// template stats into and out of the player's passiveStat and buffStat.
/// </summary>
public class DataMagic : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the latest instance that woke, so other scripts can reach the lists and
	/// flags without a scene lookup.
	/// </summary>
	public static DataMagic Instance;

	/// <summary>
	/// Target of every stat change here; Start fills it from the Player-tagged object, overwriting
	/// any Inspector value.
	/// </summary>
	public CharacterBehavior _charBehavior;
	/// <summary>
	/// The following seven flags are hidden from the Inspector and set only by passive condition
	/// codes. UpdateStatPassive sets a flag true on Add and false on Remove when the passive's
	/// specialCondition is on and its conditionCode matches.
	/// </summary>
	[HideInInspector]
	public bool freezingHeart = false;
	[HideInInspector]
	public bool iceCracker = false;
	[HideInInspector]
	public bool doubleJump = false;
	[HideInInspector]
	public bool criticalStrike = false;
	[HideInInspector]
	public bool powerKnockback = false;
	[HideInInspector]
	public bool darkTrade = false;
	[HideInInspector]
	public bool darkContract = false;

	/// <summary>
	/// Passive magic catalogue. Entries are found by magicID with a linear scan, and by slot
	/// through their selectMagic value.
	/// </summary>
	public List<TemplateMagicPassive> passiveMagic;
	/// <summary>
	/// Active magic catalogue. AddBuff and RemoveBuff index it by list position, not by magicID.
	/// </summary>
	public List<TemplateMagicActive> activeMagic;

	private bool isUpdatePassive = false;
	/// <summary>
	/// Last amount computed by RegenerateMP, at least 1 each time it runs.
	/// </summary>
	private int regenerateMP;

	/// <summary>
	/// Element tag on both template kinds; Power is the first member, so it is the default for a
	/// new entry.
	/// </summary>
	public enum ElementMagic {
		Power,
		Fire,
		Water,
		Wind,
		Earth,
		Dark,
		Holy
	}

	/// <summary>
	/// Numbered from 1, so a field holding 0 matches no member.
	/// </summary>
	public enum MagicType {
		Attack = 1,
		Buff = 2,
		Recover = 3,
		Movement = 4,
		Special = 5,
		Hold = 6
	}

	/// <summary>
	/// Which slot a template is equipped in. None is 0 and is the default, so new entries start
	/// unequipped. FindSelectID maps slot numbers 1–3 to Slot1–Slot3 and, for active magic only, 4
	/// to SlotSpecial.
	/// </summary>
	public enum SelectMagic {
		None,
		Slot1,
		Slot2,
		Slot3,
		SlotSpecial
	}

	/// <summary>
	/// Serializable so the passiveMagic list can be edited per entry in the Inspector. The passive
	/// Status holds the exact amounts UpdateStatPassive adds on equip and takes back on unequip.
	/// </summary>
	[System.Serializable]
	public class TemplateMagicPassive {
		public string magicName;
		public int magicID;
		public Status passive;
		public ElementMagic element;
		/// <summary>
		/// Read by FindSelectID. If two entries share a slot, the one earlier in the list is
		/// returned.
		/// </summary>
		public SelectMagic selectMagic;
		/// <summary>
		/// When true, conditionCode is compared in UpdateStatPassive against fixed strings such as
		/// "FreezingHeart" or "MpRegenerate". A code matching none of them changes no flag.
		/// </summary>
		public bool specialCondition;
		public string conditionCode;
		public bool isLearn = false;

		[Multiline()]
		public string descriptionTH;
		[Multiline()]
		public string descriptionEN;

	}
	/// <summary>
	/// Serializable so the activeMagic list can be edited in the Inspector. Here only buffStat and
	/// selectMagic are read: buffStat by AddBuff and RemoveBuff, selectMagic by FindSelectID.
	/// </summary>
	[System.Serializable]
	public class TemplateMagicActive {
		public string magicName;
		public int magicID;
		public int mpUse;
		public float castime;
		public float cooldownTime;

		public MagicType magicType;
		public int pose;
		public float poseTimer;

		public float baseDamage;
		public float multipleDamage;
		public ElementMagic element;

		public Status buffStat;
		public string buffName;
		public float buffDuration;
		public int percentBuff;

		public int spawnNumber;

		public GameObject magicOBJ;

		/// <summary>
		/// Slot4 in FindSelectID's "Active" branch resolves to SlotSpecial.
		/// </summary>
		public SelectMagic selectMagic;

		public bool specialCondition;
		public string conditionCode;

		public bool isUltimate;
		public bool isLearn = false;

		[Multiline()]
		public string descriptionTH;
		[Multiline()]
		public string descriptionEN;
	}

	/// <summary>
	/// Runs before Start, so Instance is assigned before other scripts' Start methods can read it.
	/// </summary>
	private void Awake(){

		// Keeps this object when a new scene loads, so lists, flags and the MP regeneration timer
		// carry over between scenes.
		DontDestroyOnLoad(this);

		// A later instance's Awake replaces this reference.
		Instance = this;

	}

	// Use this for initialization
	void Start () {

		// Requires a GameObject tagged "Player" with a CharacterBehavior. Every stat method below
		// writes through this reference.
		_charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();

		// VariableStatic.updatePassive is a shared static flag. When it is true, the passives
		// equipped in slots 1–3 are applied once.
		if (VariableStatic.updatePassive == true) {

			// An empty slot gives ID 0, which UpdateStatPassive ignores. For example, if only slot
			// 2 holds a passive with ID 7, only that passive's stats are added.
			UpdateStatPassive(FindSelectID(1, "Passive"), "Add");
			UpdateStatPassive(FindSelectID(2, "Passive"), "Add");
			UpdateStatPassive(FindSelectID(3, "Passive"), "Add");

			// Cleared so a later Start does not add the same passives a second time while this
			// flag stays false.
			VariableStatic.updatePassive = false;
				
		}

	}

	/// <summary>
	/// Resolves the passive in slot _slot (1–3) to its magicID, then adds or removes it. _type must
	/// be "Add" or "Remove"; any other string changes nothing.
	/// </summary>
	public void ManagePassiveMagic(int _slot, string _type){

		UpdateStatPassive(FindSelectID(_slot, "Passive"), _type);

	}

	/// <summary>
	/// Applies ("Add") or takes back ("Remove") one passive's stats and special effect, by magicID.
	/// ID 0 means an empty slot and does nothing. Each Remove is meant to match an earlier Add of
	/// the same ID. Otherwise passiveStat drifts by that passive's amounts.
	/// </summary>
	public void UpdateStatPassive(int magicID, string type){

		// Add path: every field of the template's Status is summed into passiveStat, attributes
		// are refreshed, then the special condition is switched on.
		if (type == "Add") {
			if (magicID != 0) {

				// Linear lookup. The ID must exist in passiveMagic, since the result is used
				// directly as a list index.
				int _index = ConvertIDToIndex(magicID, "Passive");

				// Base stats are simple sums, so negative template values lower the stat. For
				// example, passiveStat.at 10 plus passive.at -3 gives 7.
				_charBehavior.passiveStat.hp += passiveMagic[_index].passive.hp;
				_charBehavior.passiveStat.mp += passiveMagic[_index].passive.mp;
				_charBehavior.passiveStat.at += passiveMagic[_index].passive.at;
				_charBehavior.passiveStat.df += passiveMagic[_index].passive.df;
				_charBehavior.passiveStat.mg += passiveMagic[_index].passive.mg;
				// Each per-element field (enhance, cooldown, MP decrease, cast decrease) is summed
				// the same way, followed by the status-effect enhance and resist fields.
				_charBehavior.passiveStat.elementEnchance.fireEnchance += passiveMagic[_index].passive.elementEnchance.fireEnchance;
				_charBehavior.passiveStat.elementEnchance.waterEnchance += passiveMagic[_index].passive.elementEnchance.waterEnchance;
				_charBehavior.passiveStat.elementEnchance.windEnchance += passiveMagic[_index].passive.elementEnchance.windEnchance;
				_charBehavior.passiveStat.elementEnchance.earthEnchance += passiveMagic[_index].passive.elementEnchance.earthEnchance;
				_charBehavior.passiveStat.elementEnchance.powerEnchance += passiveMagic[_index].passive.elementEnchance.powerEnchance;
				_charBehavior.passiveStat.elementEnchance.holyEnchance += passiveMagic[_index].passive.elementEnchance.holyEnchance;
				_charBehavior.passiveStat.elementEnchance.darkEnchance += passiveMagic[_index].passive.elementEnchance.darkEnchance;
				_charBehavior.passiveStat.elementEnchance.fireCooldown += passiveMagic[_index].passive.elementEnchance.fireCooldown;
				_charBehavior.passiveStat.elementEnchance.waterCooldown += passiveMagic[_index].passive.elementEnchance.waterCooldown;
				_charBehavior.passiveStat.elementEnchance.windCooldown += passiveMagic[_index].passive.elementEnchance.windCooldown;
				_charBehavior.passiveStat.elementEnchance.earthCooldown += passiveMagic[_index].passive.elementEnchance.earthCooldown;
				_charBehavior.passiveStat.elementEnchance.powerCooldown += passiveMagic[_index].passive.elementEnchance.powerCooldown;
				_charBehavior.passiveStat.elementEnchance.holyCooldown += passiveMagic[_index].passive.elementEnchance.holyCooldown;
				_charBehavior.passiveStat.elementEnchance.darkCooldown += passiveMagic[_index].passive.elementEnchance.darkCooldown;
				_charBehavior.passiveStat.elementEnchance.fireMpDec += passiveMagic[_index].passive.elementEnchance.fireMpDec;
				_charBehavior.passiveStat.elementEnchance.waterMpDec += passiveMagic[_index].passive.elementEnchance.waterMpDec;
				_charBehavior.passiveStat.elementEnchance.windMpDec += passiveMagic[_index].passive.elementEnchance.windMpDec;
				_charBehavior.passiveStat.elementEnchance.earthMpDec += passiveMagic[_index].passive.elementEnchance.earthMpDec;
				_charBehavior.passiveStat.elementEnchance.powerMpDec += passiveMagic[_index].passive.elementEnchance.powerMpDec;
				_charBehavior.passiveStat.elementEnchance.holyMpDec += passiveMagic[_index].passive.elementEnchance.holyMpDec;
				_charBehavior.passiveStat.elementEnchance.darkMpDec += passiveMagic[_index].passive.elementEnchance.darkMpDec;
				_charBehavior.passiveStat.elementEnchance.fireCastDec += passiveMagic[_index].passive.elementEnchance.fireCastDec;
				_charBehavior.passiveStat.elementEnchance.waterCastDec += passiveMagic[_index].passive.elementEnchance.waterCastDec;
				_charBehavior.passiveStat.elementEnchance.windCastDec += passiveMagic[_index].passive.elementEnchance.windCastDec;
				_charBehavior.passiveStat.elementEnchance.earthCastDec += passiveMagic[_index].passive.elementEnchance.earthCastDec;
				_charBehavior.passiveStat.elementEnchance.powerCastDec += passiveMagic[_index].passive.elementEnchance.powerCastDec;
				_charBehavior.passiveStat.elementEnchance.holyCastDec += passiveMagic[_index].passive.elementEnchance.holyCastDec;
				_charBehavior.passiveStat.elementEnchance.darkCastDec += passiveMagic[_index].passive.elementEnchance.darkCastDec;
				_charBehavior.passiveStat.elementEnchance.burnEnchance += passiveMagic[_index].passive.elementEnchance.burnEnchance;
				_charBehavior.passiveStat.elementEnchance.freezeEnchance += passiveMagic[_index].passive.elementEnchance.freezeEnchance;
				_charBehavior.passiveStat.elementEnchance.stunEnchance += passiveMagic[_index].passive.elementEnchance.stunEnchance;
				_charBehavior.passiveStat.elementEnchance.burnResist += passiveMagic[_index].passive.elementEnchance.burnResist;
				_charBehavior.passiveStat.elementEnchance.freezeResist += passiveMagic[_index].passive.elementEnchance.freezeResist;
				_charBehavior.passiveStat.elementEnchance.stunResist += passiveMagic[_index].passive.elementEnchance.stunResist;

				// Called after every stat sum so CharacterBehavior recomputes from the new
				// passiveStat before any condition effect starts.
				_charBehavior.UpdateAttribute();

				// Only one branch can match, because conditionCode is a single string compared for
				// exact, case-sensitive equality.
				if (passiveMagic[_index].specialCondition == true) {
					if (passiveMagic[_index].conditionCode == "FreezingHeart") {
						freezingHeart = true;
					} else if (passiveMagic[_index].conditionCode == "IceCracker") {
						iceCracker = true;
					} else if (passiveMagic[_index].conditionCode == "DoubleJump") {
						doubleJump = true;
					} else if (passiveMagic[_index].conditionCode == "CriticalStrike") {
						criticalStrike = true;
					} else if (passiveMagic[_index].conditionCode == "PowerKnockback") {
						powerKnockback = true;
					} else if (passiveMagic[_index].conditionCode == "MpRegenerate") {
						// Starts RegenerateMP 8 seconds from now, then repeats every 8 seconds,
						// until CancelInvoke in the Remove path stops it.
						InvokeRepeating("RegenerateMP", 8, 8);
					} else if (passiveMagic[_index].conditionCode == "DarkTrade") {
						darkTrade = true;
					} else if (passiveMagic[_index].conditionCode == "DarkContract") {
						darkContract = true;
					}
				}
			}
		} else if (type == "Remove") {
			// Remove path: mirrors Add field by field, then refreshes attributes and switches the
			// special condition off.
			if (magicID != 0) {

				// Same ID-to-index lookup as Add, so the amounts taken back come from the same
				// template entry.
				int _index = ConvertIDToIndex(magicID, "Passive");

				// A positive value is subtracted. A zero or negative value has its absolute value
				// added. Both give the same result as subtracting the stored value: hp -5 was
				// added as -5 and is now undone by +5. Removal restores the earlier total only if
				// the template values did not change between Add and Remove.
				if (passiveMagic[_index].passive.hp > 0) {
					_charBehavior.passiveStat.hp -= passiveMagic[_index].passive.hp;
				} else {
					_charBehavior.passiveStat.hp += Mathf.Abs(passiveMagic[_index].passive.hp);
				}

				if (passiveMagic[_index].passive.mp > 0) {
					_charBehavior.passiveStat.mp -= passiveMagic[_index].passive.mp;
				} else {
					_charBehavior.passiveStat.mp += Mathf.Abs(passiveMagic[_index].passive.mp);
				}

				if (passiveMagic[_index].passive.at > 0) {
					_charBehavior.passiveStat.at -= passiveMagic[_index].passive.at;
				} else {
					_charBehavior.passiveStat.at += Mathf.Abs(passiveMagic[_index].passive.at);
				}

				if (passiveMagic[_index].passive.df > 0) {
					_charBehavior.passiveStat.df -= passiveMagic[_index].passive.df;
				} else {
					_charBehavior.passiveStat.df += Mathf.Abs(passiveMagic[_index].passive.df);
				}

				if (passiveMagic[_index].passive.mg > 0) {
					_charBehavior.passiveStat.mg -= passiveMagic[_index].passive.mg;
				} else {
					_charBehavior.passiveStat.mg += Mathf.Abs(passiveMagic[_index].passive.mg);
				}

				// The same sign-split undo repeats for every element, cooldown, MP, cast,
				// status-effect and resist field. Keep this list in step with the Add list above,
				// or a field will build up over equip cycles.
				if (passiveMagic[_index].passive.elementEnchance.fireEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.fireEnchance -= passiveMagic[_index].passive.elementEnchance.fireEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.fireEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.fireEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.waterEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.waterEnchance -= passiveMagic[_index].passive.elementEnchance.waterEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.waterEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.waterEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.windEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.windEnchance -= passiveMagic[_index].passive.elementEnchance.windEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.windEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.windEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.earthEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.earthEnchance -= passiveMagic[_index].passive.elementEnchance.earthEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.earthEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.earthEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.powerEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.powerEnchance -= passiveMagic[_index].passive.elementEnchance.powerEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.powerEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.powerEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.holyEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.holyEnchance -= passiveMagic[_index].passive.elementEnchance.holyEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.holyEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.holyEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.darkEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.darkEnchance -= passiveMagic[_index].passive.elementEnchance.darkEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.darkEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.darkEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.fireCooldown > 0) {
					_charBehavior.passiveStat.elementEnchance.fireCooldown -= passiveMagic[_index].passive.elementEnchance.fireCooldown;
				} else {
					_charBehavior.passiveStat.elementEnchance.fireCooldown += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.fireCooldown);
				}

				if (passiveMagic[_index].passive.elementEnchance.waterCooldown > 0) {
					_charBehavior.passiveStat.elementEnchance.waterCooldown -= passiveMagic[_index].passive.elementEnchance.waterCooldown;
				} else {
					_charBehavior.passiveStat.elementEnchance.waterCooldown += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.waterCooldown);
				}

				if (passiveMagic[_index].passive.elementEnchance.windCooldown > 0) {
					_charBehavior.passiveStat.elementEnchance.windCooldown -= passiveMagic[_index].passive.elementEnchance.windCooldown;
				} else {
					_charBehavior.passiveStat.elementEnchance.windCooldown += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.windCooldown);
				}

				if (passiveMagic[_index].passive.elementEnchance.earthCooldown > 0) {
					_charBehavior.passiveStat.elementEnchance.earthCooldown -= passiveMagic[_index].passive.elementEnchance.earthCooldown;
				} else {
					_charBehavior.passiveStat.elementEnchance.earthCooldown += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.earthCooldown);
				}

				if (passiveMagic[_index].passive.elementEnchance.powerCooldown > 0) {
					_charBehavior.passiveStat.elementEnchance.powerCooldown -= passiveMagic[_index].passive.elementEnchance.powerCooldown;
				} else {
					_charBehavior.passiveStat.elementEnchance.powerCooldown += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.powerCooldown);
				}

				if (passiveMagic[_index].passive.elementEnchance.holyCooldown > 0) {
					_charBehavior.passiveStat.elementEnchance.holyCooldown -= passiveMagic[_index].passive.elementEnchance.holyCooldown;
				} else {
					_charBehavior.passiveStat.elementEnchance.holyCooldown += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.holyCooldown);
				}

				if (passiveMagic[_index].passive.elementEnchance.darkCooldown > 0) {
					_charBehavior.passiveStat.elementEnchance.darkCooldown -= passiveMagic[_index].passive.elementEnchance.darkCooldown;
				} else {
					_charBehavior.passiveStat.elementEnchance.darkCooldown += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.darkCooldown);
				}

				if (passiveMagic[_index].passive.elementEnchance.fireMpDec > 0) {
					_charBehavior.passiveStat.elementEnchance.fireMpDec -= passiveMagic[_index].passive.elementEnchance.fireMpDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.fireMpDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.fireMpDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.waterMpDec > 0) {
					_charBehavior.passiveStat.elementEnchance.waterMpDec -= passiveMagic[_index].passive.elementEnchance.waterMpDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.waterMpDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.waterMpDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.windMpDec > 0) {
					_charBehavior.passiveStat.elementEnchance.windMpDec -= passiveMagic[_index].passive.elementEnchance.windMpDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.windMpDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.windMpDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.earthMpDec > 0) {
					_charBehavior.passiveStat.elementEnchance.earthMpDec -= passiveMagic[_index].passive.elementEnchance.earthMpDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.earthMpDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.earthMpDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.powerMpDec > 0) {
					_charBehavior.passiveStat.elementEnchance.powerMpDec -= passiveMagic[_index].passive.elementEnchance.powerMpDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.powerMpDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.powerMpDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.holyMpDec > 0) {
					_charBehavior.passiveStat.elementEnchance.holyMpDec -= passiveMagic[_index].passive.elementEnchance.holyMpDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.holyMpDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.holyMpDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.darkMpDec > 0) {
					_charBehavior.passiveStat.elementEnchance.darkMpDec -= passiveMagic[_index].passive.elementEnchance.darkMpDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.darkMpDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.darkMpDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.fireCastDec > 0) {
					_charBehavior.passiveStat.elementEnchance.fireCastDec -= passiveMagic[_index].passive.elementEnchance.fireCastDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.fireCastDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.fireCastDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.waterCastDec > 0) {
					_charBehavior.passiveStat.elementEnchance.waterCastDec -= passiveMagic[_index].passive.elementEnchance.waterCastDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.waterCastDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.waterCastDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.windCastDec > 0) {
					_charBehavior.passiveStat.elementEnchance.windCastDec -= passiveMagic[_index].passive.elementEnchance.windCastDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.windCastDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.windCastDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.earthCastDec > 0) {
					_charBehavior.passiveStat.elementEnchance.earthCastDec -= passiveMagic[_index].passive.elementEnchance.earthCastDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.earthCastDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.earthCastDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.powerCastDec > 0) {
					_charBehavior.passiveStat.elementEnchance.powerCastDec -= passiveMagic[_index].passive.elementEnchance.powerCastDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.powerCastDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.powerCastDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.holyCastDec > 0) {
					_charBehavior.passiveStat.elementEnchance.holyCastDec -= passiveMagic[_index].passive.elementEnchance.holyCastDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.holyCastDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.holyCastDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.darkCastDec > 0) {
					_charBehavior.passiveStat.elementEnchance.darkCastDec -= passiveMagic[_index].passive.elementEnchance.darkCastDec;
				} else {
					_charBehavior.passiveStat.elementEnchance.darkCastDec += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.darkCastDec);
				}

				if (passiveMagic[_index].passive.elementEnchance.burnEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.burnEnchance -= passiveMagic[_index].passive.elementEnchance.burnEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.burnEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.burnEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.freezeEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.freezeEnchance -= passiveMagic[_index].passive.elementEnchance.freezeEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.freezeEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.freezeEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.stunEnchance > 0) {
					_charBehavior.passiveStat.elementEnchance.stunEnchance -= passiveMagic[_index].passive.elementEnchance.stunEnchance;
				} else {
					_charBehavior.passiveStat.elementEnchance.stunEnchance += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.stunEnchance);
				}

				if (passiveMagic[_index].passive.elementEnchance.burnResist > 0) {
					_charBehavior.passiveStat.elementEnchance.burnResist -= passiveMagic[_index].passive.elementEnchance.burnResist;
				} else {
					_charBehavior.passiveStat.elementEnchance.burnResist += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.burnResist);
				}

				if (passiveMagic[_index].passive.elementEnchance.freezeResist > 0) {
					_charBehavior.passiveStat.elementEnchance.freezeResist -= passiveMagic[_index].passive.elementEnchance.freezeResist;
				} else {
					_charBehavior.passiveStat.elementEnchance.freezeResist += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.freezeResist);
				}

				if (passiveMagic[_index].passive.elementEnchance.stunResist > 0) {
					_charBehavior.passiveStat.elementEnchance.stunResist -= passiveMagic[_index].passive.elementEnchance.stunResist;
				} else {
					_charBehavior.passiveStat.elementEnchance.stunResist += Mathf.Abs(passiveMagic[_index].passive.elementEnchance.stunResist);
				}

				// Refreshes derived attributes once all fields are restored.
				_charBehavior.UpdateAttribute();

				// Turns off the effect for the matching code. Each flag is a plain bool, so one
				// Remove clears it at once.
				if (passiveMagic[_index].specialCondition == true) {
					if (passiveMagic[_index].conditionCode == "FreezingHeart") {
						freezingHeart = false;
					} else if (passiveMagic[_index].conditionCode == "IceCracker") {
						iceCracker = false;
					} else if (passiveMagic[_index].conditionCode == "DoubleJump") {
						doubleJump = false;
					} else if (passiveMagic[_index].conditionCode == "CriticalStrike") {
						criticalStrike = false;
					} else if (passiveMagic[_index].conditionCode == "PowerKnockback") {
						powerKnockback = false;
					} else if (passiveMagic[_index].conditionCode == "MpRegenerate") {
						// Stops every pending RegenerateMP call started by InvokeRepeating on this
						// component.
						CancelInvoke("RegenerateMP");
					} else if (passiveMagic[_index].conditionCode == "DarkTrade") {
						darkTrade = false;
					} else if (passiveMagic[_index].conditionCode == "DarkContract") {
						darkContract = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the list position of the first entry with this magicID in the "Passive" or "Active"
	/// list. It returns -1 when no entry matches or typeMagic is neither string. For example, with
	/// passive IDs [3, 7, 9], ID 7 gives 1 and ID 8 gives -1.
	/// </summary>
	public int ConvertIDToIndex(int magicID, string typeMagic){

		if (typeMagic == "Passive") {
			// Front-to-back scan, so a duplicated ID always resolves to its earliest entry.
			for (int i = 0; i < passiveMagic.Count; i++) {
				if (magicID == passiveMagic [i].magicID) {
					return i;
				}
			}
			return -1;
		} else if (typeMagic == "Active") {
			for (int i = 0; i < activeMagic.Count; i++) {
				if (magicID == activeMagic [i].magicID) {
					return i;
				}
			}
			return -1;
		}
		// Reached only for an unknown typeMagic string.
		return -1;

	}

	/// <summary>
	/// Returns the magicID equipped in a slot, or 0 when the slot is empty, the slot number is out
	/// of range, or the type is unknown. Passive accepts slots 1–3. Active also accepts 4, meaning
	/// SlotSpecial. 0 serves as the empty marker that UpdateStatPassive skips.
	/// </summary>
	public int FindSelectID(int slot, string type){

		if (type == "Passive") {

			// Each slot number is compared against its own enum member, and the first list entry
			// in that slot wins. For example, passiveMagic entries in Slot1 (ID 4) and Slot2 (ID
			// 7) give FindSelectID(2, "Passive") = 7.
			if (slot == 1) {
				for (int i = 0; i < passiveMagic.Count; i++) {
					if (passiveMagic [i].selectMagic == SelectMagic.Slot1) {
						return passiveMagic [i].magicID;
					}
				}
			} else if (slot == 2) {
				for (int i = 0; i < passiveMagic.Count; i++) {
					if (passiveMagic [i].selectMagic == SelectMagic.Slot2) {
						return passiveMagic [i].magicID;
					}
				}
			} else if (slot == 3) {
				for (int i = 0; i < passiveMagic.Count; i++) {
					if (passiveMagic [i].selectMagic == SelectMagic.Slot3) {
						return passiveMagic [i].magicID;
					}
				}
			}

			// Shared fallback for an empty slot 1–3 or for a passive slot number such as 4 or 0.
			return 0;

		} else if (type == "Active") {
			if (slot == 1) {
				for (int i = 0; i < activeMagic.Count; i++) {
					if (activeMagic [i].selectMagic == SelectMagic.Slot1) {
						return activeMagic [i].magicID;
					}
				}
			} else if (slot == 2) {
				for (int i = 0; i < activeMagic.Count; i++) {
					if (activeMagic [i].selectMagic == SelectMagic.Slot2) {
						return activeMagic [i].magicID;
					}
				}
			} else if (slot == 3) {
				for (int i = 0; i < activeMagic.Count; i++) {
					if (activeMagic [i].selectMagic == SelectMagic.Slot3) {
						return activeMagic [i].magicID;
					}
				}
			} else if (slot == 4) {
				// Slot 4 exists only for active magic. The same number in the passive branch falls
				// through to 0.
				for (int i = 0; i < activeMagic.Count; i++) {
					if (activeMagic [i].selectMagic == SelectMagic.SlotSpecial) {
						return activeMagic [i].magicID;
					}
				}
			}

			// No active entry uses the requested slot, or the slot number is not 1–4.
			return 0;

		}

		return 0;

	}

	/// <summary>
	/// Adds one active template's buffStat into the player's buffStat. indexBuff is a list position
	/// in activeMagic, not a magicID; ConvertIDToIndex with "Active" turns an ID into one. Calling
	/// it twice for the same index stacks the buff, because each call adds again.
	/// </summary>
	public void AddBuff(int indexBuff){

		// Plain sums as in the passive Add path, written to buffStat so buff amounts stay apart
		// from passive amounts.
		_charBehavior.buffStat.hp += activeMagic[indexBuff].buffStat.hp;
		_charBehavior.buffStat.mp += activeMagic[indexBuff].buffStat.mp;
		_charBehavior.buffStat.at += activeMagic[indexBuff].buffStat.at;
		_charBehavior.buffStat.df += activeMagic[indexBuff].buffStat.df;
		_charBehavior.buffStat.mg += activeMagic[indexBuff].buffStat.mg;
		_charBehavior.buffStat.elementEnchance.fireEnchance += activeMagic[indexBuff].buffStat.elementEnchance.fireEnchance;
		_charBehavior.buffStat.elementEnchance.waterEnchance += activeMagic[indexBuff].buffStat.elementEnchance.waterEnchance;
		_charBehavior.buffStat.elementEnchance.windEnchance += activeMagic[indexBuff].buffStat.elementEnchance.windEnchance;
		_charBehavior.buffStat.elementEnchance.earthEnchance += activeMagic[indexBuff].buffStat.elementEnchance.earthEnchance;
		_charBehavior.buffStat.elementEnchance.powerEnchance += activeMagic[indexBuff].buffStat.elementEnchance.powerEnchance;
		_charBehavior.buffStat.elementEnchance.holyEnchance += activeMagic[indexBuff].buffStat.elementEnchance.holyEnchance;
		_charBehavior.buffStat.elementEnchance.darkEnchance += activeMagic[indexBuff].buffStat.elementEnchance.darkEnchance;
		_charBehavior.buffStat.elementEnchance.fireCooldown += activeMagic[indexBuff].buffStat.elementEnchance.fireCooldown;
		_charBehavior.buffStat.elementEnchance.waterCooldown += activeMagic[indexBuff].buffStat.elementEnchance.waterCooldown;
		_charBehavior.buffStat.elementEnchance.windCooldown += activeMagic[indexBuff].buffStat.elementEnchance.windCooldown;
		_charBehavior.buffStat.elementEnchance.earthCooldown += activeMagic[indexBuff].buffStat.elementEnchance.earthCooldown;
		_charBehavior.buffStat.elementEnchance.powerCooldown += activeMagic[indexBuff].buffStat.elementEnchance.powerCooldown;
		_charBehavior.buffStat.elementEnchance.holyCooldown += activeMagic[indexBuff].buffStat.elementEnchance.holyCooldown;
		_charBehavior.buffStat.elementEnchance.darkCooldown += activeMagic[indexBuff].buffStat.elementEnchance.darkCooldown;
		_charBehavior.buffStat.elementEnchance.fireMpDec += activeMagic[indexBuff].buffStat.elementEnchance.fireMpDec;
		_charBehavior.buffStat.elementEnchance.waterMpDec += activeMagic[indexBuff].buffStat.elementEnchance.waterMpDec;
		_charBehavior.buffStat.elementEnchance.windMpDec += activeMagic[indexBuff].buffStat.elementEnchance.windMpDec;
		_charBehavior.buffStat.elementEnchance.earthMpDec += activeMagic[indexBuff].buffStat.elementEnchance.earthMpDec;
		_charBehavior.buffStat.elementEnchance.powerMpDec += activeMagic[indexBuff].buffStat.elementEnchance.powerMpDec;
		_charBehavior.buffStat.elementEnchance.holyMpDec += activeMagic[indexBuff].buffStat.elementEnchance.holyMpDec;
		_charBehavior.buffStat.elementEnchance.darkMpDec += activeMagic[indexBuff].buffStat.elementEnchance.darkMpDec;
		_charBehavior.buffStat.elementEnchance.fireCastDec += activeMagic[indexBuff].buffStat.elementEnchance.fireCastDec;
		_charBehavior.buffStat.elementEnchance.waterCastDec += activeMagic[indexBuff].buffStat.elementEnchance.waterCastDec;
		_charBehavior.buffStat.elementEnchance.windCastDec += activeMagic[indexBuff].buffStat.elementEnchance.windCastDec;
		_charBehavior.buffStat.elementEnchance.earthCastDec += activeMagic[indexBuff].buffStat.elementEnchance.earthCastDec;
		_charBehavior.buffStat.elementEnchance.powerCastDec += activeMagic[indexBuff].buffStat.elementEnchance.powerCastDec;
		_charBehavior.buffStat.elementEnchance.holyCastDec += activeMagic[indexBuff].buffStat.elementEnchance.holyCastDec;
		_charBehavior.buffStat.elementEnchance.darkCastDec += activeMagic[indexBuff].buffStat.elementEnchance.darkCastDec;
		_charBehavior.buffStat.elementEnchance.burnEnchance += activeMagic[indexBuff].buffStat.elementEnchance.burnEnchance;
		_charBehavior.buffStat.elementEnchance.freezeEnchance += activeMagic[indexBuff].buffStat.elementEnchance.freezeEnchance;
		_charBehavior.buffStat.elementEnchance.stunEnchance += activeMagic[indexBuff].buffStat.elementEnchance.stunEnchance;
		_charBehavior.buffStat.elementEnchance.burnResist += activeMagic[indexBuff].buffStat.elementEnchance.burnResist;
		_charBehavior.buffStat.elementEnchance.freezeResist += activeMagic[indexBuff].buffStat.elementEnchance.freezeResist;
		_charBehavior.buffStat.elementEnchance.stunResist += activeMagic[indexBuff].buffStat.elementEnchance.stunResist;

		// Recomputes derived attributes from the updated buffStat.
		_charBehavior.UpdateAttribute();

	}

	/// <summary>
	/// Takes back what AddBuff added for the same index. Each positive value is subtracted, and
	/// each zero or negative value has its absolute value added. For example, a buff with df -4
	/// gains +4 here, undoing the earlier -4. The pairing assumes one RemoveBuff per AddBuff.
	/// </summary>
	public void RemoveBuff(int indexBuff){

		// Same sign-split pattern as the passive Remove path. Its field list must match AddBuff's.
		if (activeMagic[indexBuff].buffStat.hp > 0) {
			_charBehavior.buffStat.hp -= activeMagic[indexBuff].buffStat.hp;
		} else {
			_charBehavior.buffStat.hp += Mathf.Abs(activeMagic[indexBuff].buffStat.hp);
		}

		if (activeMagic[indexBuff].buffStat.mp > 0) {
			_charBehavior.buffStat.mp -= activeMagic[indexBuff].buffStat.mp;
		} else {
			_charBehavior.buffStat.mp += Mathf.Abs(activeMagic[indexBuff].buffStat.mp);
		}

		if (activeMagic[indexBuff].buffStat.at > 0) {
			_charBehavior.buffStat.at -= activeMagic[indexBuff].buffStat.at;
		} else {
			_charBehavior.buffStat.at += Mathf.Abs(activeMagic[indexBuff].buffStat.at);
		}

		if (activeMagic[indexBuff].buffStat.df > 0) {
			_charBehavior.buffStat.df -= activeMagic[indexBuff].buffStat.df;
		} else {
			_charBehavior.buffStat.df += Mathf.Abs(activeMagic[indexBuff].buffStat.df);
		}

		if (activeMagic[indexBuff].buffStat.mg > 0) {
			_charBehavior.buffStat.mg -= activeMagic[indexBuff].buffStat.mg;
		} else {
			_charBehavior.buffStat.mg += Mathf.Abs(activeMagic[indexBuff].buffStat.mg);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.fireEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.fireEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.fireEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.fireEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.fireEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.waterEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.waterEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.waterEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.waterEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.waterEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.windEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.windEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.windEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.windEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.windEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.earthEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.earthEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.earthEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.earthEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.earthEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.powerEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.powerEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.powerEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.powerEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.powerEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.holyEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.holyEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.holyEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.holyEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.holyEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.darkEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.darkEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.darkEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.darkEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.darkEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.fireCooldown > 0) {
			_charBehavior.buffStat.elementEnchance.fireCooldown -= activeMagic[indexBuff].buffStat.elementEnchance.fireCooldown;
		} else {
			_charBehavior.buffStat.elementEnchance.fireCooldown += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.fireCooldown);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.waterCooldown > 0) {
			_charBehavior.buffStat.elementEnchance.waterCooldown -= activeMagic[indexBuff].buffStat.elementEnchance.waterCooldown;
		} else {
			_charBehavior.buffStat.elementEnchance.waterCooldown += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.waterCooldown);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.windCooldown > 0) {
			_charBehavior.buffStat.elementEnchance.windCooldown -= activeMagic[indexBuff].buffStat.elementEnchance.windCooldown;
		} else {
			_charBehavior.buffStat.elementEnchance.windCooldown += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.windCooldown);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.earthCooldown > 0) {
			_charBehavior.buffStat.elementEnchance.earthCooldown -= activeMagic[indexBuff].buffStat.elementEnchance.earthCooldown;
		} else {
			_charBehavior.buffStat.elementEnchance.earthCooldown += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.earthCooldown);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.powerCooldown > 0) {
			_charBehavior.buffStat.elementEnchance.powerCooldown -= activeMagic[indexBuff].buffStat.elementEnchance.powerCooldown;
		} else {
			_charBehavior.buffStat.elementEnchance.powerCooldown += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.powerCooldown);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.holyCooldown > 0) {
			_charBehavior.buffStat.elementEnchance.holyCooldown -= activeMagic[indexBuff].buffStat.elementEnchance.holyCooldown;
		} else {
			_charBehavior.buffStat.elementEnchance.holyCooldown += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.holyCooldown);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.darkCooldown > 0) {
			_charBehavior.buffStat.elementEnchance.darkCooldown -= activeMagic[indexBuff].buffStat.elementEnchance.darkCooldown;
		} else {
			_charBehavior.buffStat.elementEnchance.darkCooldown += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.darkCooldown);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.fireMpDec > 0) {
			_charBehavior.buffStat.elementEnchance.fireMpDec -= activeMagic[indexBuff].buffStat.elementEnchance.fireMpDec;
		} else {
			_charBehavior.buffStat.elementEnchance.fireMpDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.fireMpDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.waterMpDec > 0) {
			_charBehavior.buffStat.elementEnchance.waterMpDec -= activeMagic[indexBuff].buffStat.elementEnchance.waterMpDec;
		} else {
			_charBehavior.buffStat.elementEnchance.waterMpDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.waterMpDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.windMpDec > 0) {
			_charBehavior.buffStat.elementEnchance.windMpDec -= activeMagic[indexBuff].buffStat.elementEnchance.windMpDec;
		} else {
			_charBehavior.buffStat.elementEnchance.windMpDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.windMpDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.earthMpDec > 0) {
			_charBehavior.buffStat.elementEnchance.earthMpDec -= activeMagic[indexBuff].buffStat.elementEnchance.earthMpDec;
		} else {
			_charBehavior.buffStat.elementEnchance.earthMpDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.earthMpDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.powerMpDec > 0) {
			_charBehavior.buffStat.elementEnchance.powerMpDec -= activeMagic[indexBuff].buffStat.elementEnchance.powerMpDec;
		} else {
			_charBehavior.buffStat.elementEnchance.powerMpDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.powerMpDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.holyMpDec > 0) {
			_charBehavior.buffStat.elementEnchance.holyMpDec -= activeMagic[indexBuff].buffStat.elementEnchance.holyMpDec;
		} else {
			_charBehavior.buffStat.elementEnchance.holyMpDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.holyMpDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.darkMpDec > 0) {
			_charBehavior.buffStat.elementEnchance.darkMpDec -= activeMagic[indexBuff].buffStat.elementEnchance.darkMpDec;
		} else {
			_charBehavior.buffStat.elementEnchance.darkMpDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.darkMpDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.fireCastDec > 0) {
			_charBehavior.buffStat.elementEnchance.fireCastDec -= activeMagic[indexBuff].buffStat.elementEnchance.fireCastDec;
		} else {
			_charBehavior.buffStat.elementEnchance.fireCastDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.fireCastDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.waterCastDec > 0) {
			_charBehavior.buffStat.elementEnchance.waterCastDec -= activeMagic[indexBuff].buffStat.elementEnchance.waterCastDec;
		} else {
			_charBehavior.buffStat.elementEnchance.waterCastDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.waterCastDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.windCastDec > 0) {
			_charBehavior.buffStat.elementEnchance.windCastDec -= activeMagic[indexBuff].buffStat.elementEnchance.windCastDec;
		} else {
			_charBehavior.buffStat.elementEnchance.windCastDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.windCastDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.earthCastDec > 0) {
			_charBehavior.buffStat.elementEnchance.earthCastDec -= activeMagic[indexBuff].buffStat.elementEnchance.earthCastDec;
		} else {
			_charBehavior.buffStat.elementEnchance.earthCastDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.earthCastDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.powerCastDec > 0) {
			_charBehavior.buffStat.elementEnchance.powerCastDec -= activeMagic[indexBuff].buffStat.elementEnchance.powerCastDec;
		} else {
			_charBehavior.buffStat.elementEnchance.powerCastDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.powerCastDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.holyCastDec > 0) {
			_charBehavior.buffStat.elementEnchance.holyCastDec -= activeMagic[indexBuff].buffStat.elementEnchance.holyCastDec;
		} else {
			_charBehavior.buffStat.elementEnchance.holyCastDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.holyCastDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.darkCastDec > 0) {
			_charBehavior.buffStat.elementEnchance.darkCastDec -= activeMagic[indexBuff].buffStat.elementEnchance.darkCastDec;
		} else {
			_charBehavior.buffStat.elementEnchance.darkCastDec += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.darkCastDec);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.burnEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.burnEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.burnEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.burnEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.burnEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.freezeEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.freezeEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.freezeEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.freezeEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.freezeEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.stunEnchance > 0) {
			_charBehavior.buffStat.elementEnchance.stunEnchance -= activeMagic[indexBuff].buffStat.elementEnchance.stunEnchance;
		} else {
			_charBehavior.buffStat.elementEnchance.stunEnchance += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.stunEnchance);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.burnResist > 0) {
			_charBehavior.buffStat.elementEnchance.burnResist -= activeMagic[indexBuff].buffStat.elementEnchance.burnResist;
		} else {
			_charBehavior.buffStat.elementEnchance.burnResist += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.burnResist);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.freezeResist > 0) {
			_charBehavior.buffStat.elementEnchance.freezeResist -= activeMagic[indexBuff].buffStat.elementEnchance.freezeResist;
		} else {
			_charBehavior.buffStat.elementEnchance.freezeResist += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.freezeResist);
		}

		if (activeMagic[indexBuff].buffStat.elementEnchance.stunResist > 0) {
			_charBehavior.buffStat.elementEnchance.stunResist -= activeMagic[indexBuff].buffStat.elementEnchance.stunResist;
		} else {
			_charBehavior.buffStat.elementEnchance.stunResist += Mathf.Abs(activeMagic[indexBuff].buffStat.elementEnchance.stunResist);
		}

		// Refreshes attributes once all buff fields are restored.
		_charBehavior.UpdateAttribute();

	}

	/// <summary>
	/// Called only by name through InvokeRepeating while an "MpRegenerate" passive is equipped. It
	/// restores 2% of the player's maximum MP, never less than 1.
	/// </summary>
	void RegenerateMP() {

		// Rounds down. For example, an mpMax of 120 gives 2.4, which floors to 2.
		regenerateMP = Mathf.FloorToInt(_charBehavior.mpMax * 0.02f);

		// Small pools still regenerate. For example, an mpMax of 30 gives 0.6, which floors to 0
		// and is raised to 1.
		if (regenerateMP < 1) {
			regenerateMP = 1;
		}

		// CharacterBehavior.HealingMP applies the amount.
		_charBehavior.HealingMP (Mathf.FloorToInt(regenerateMP));
	}

}
