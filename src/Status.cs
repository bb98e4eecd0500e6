using UnityEngine;

/// <summary>
/// One block of the player's stats. The player holds five: base (mainStat), equipment, buffs,
/// passive spells, and their sum (summaryStat), whose hp and mp are the current values.
/// </summary>
[System.Serializable]
public class Status
{
	public int hp;
	public int mp;
	public int at;
	public int df;
	public int mg;
	public ElementEnchance elementEnchance = new ElementEnchance();

	/// <summary>
	/// Per element: damage multiplier (Enchance), cooldown speed, MP cost reduction and cast
	/// speed; per ailment: strength multiplier and resist percent. The base block carries the
	/// 1s that the multipliers and speeds start from; the other blocks add onto them.
	/// </summary>
	[System.Serializable]
	public class ElementEnchance
	{
		public float fireEnchance, waterEnchance, windEnchance, earthEnchance, powerEnchance, holyEnchance, darkEnchance;
		public float fireCooldown, waterCooldown, windCooldown, earthCooldown, powerCooldown, holyCooldown, darkCooldown;
		public float fireMpDec, waterMpDec, windMpDec, earthMpDec, powerMpDec, holyMpDec, darkMpDec;
		public float fireCastDec, waterCastDec, windCastDec, earthCastDec, powerCastDec, holyCastDec, darkCastDec;
		public float burnEnchance, freezeEnchance, stunEnchance;
		public float burnResist, freezeResist, stunResist;
	}

	/// <summary>
	/// The selected fairy's reductions of cooldown, MP cost and cast time, added to the element
	/// values by Casting.
	/// </summary>
	[System.Serializable]
	public class FairyBoost
	{
		public float boostCDDec;
		public float boostMPDec;
		public float boostCTDec;
	}
}
