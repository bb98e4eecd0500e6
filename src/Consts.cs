/// <summary>
/// クエストの達成状態
/// </summary>
public enum Objective 
{
    /// <summary>
    /// ゴール
    /// </summary>
	ToGoal, 

    /// <summary>
    /// モンスターを倒す
    /// </summary>
	SlayMonster, 

    /// <summary>
    /// アイテム収集
    /// </summary>
	CollectItem, 

    /// <summary>
    /// 全回復
    /// </summary>
	PerfectClear, 

    /// <summary>
    /// 宝箱
    /// </summary>
	OpenAllChest, 

	SlayAllMonster, 

    /// <summary>
    /// ReActOrbなしでクリア
    /// </summary>
	NoStatusEffectClear,

	PreventMagic, 

	ClearTime, 

	SlayBoss,

	/// <summary>
	/// None sits last, so inserting a goal before it shifts its numeric value.
	/// </summary>
	None 
};

public enum ParticleEvent
{
    None,
    Attack,
    UI,
}

/// <summary>
/// ユーザーのランク
/// </summary>
public enum PlayerRank
{
	/// <summary>
	/// Rank values start at 1, so an unset default of 0 is not a valid rank; the lowest rank,
	/// Rank5, is 1 and Rank1 is 5.
	/// </summary>
	Rank5 = 1,
	Rank4,
	Rank3,
	Rank2,
	Rank1
};

/// <summary>
/// ユーザーの性別
/// </summary>
public enum PlayerSex
{
    Male,
    Female,
}
