using UnityEngine;

/// <summary>
/// BattleTeamType.Dragon is 1 and Dungeon 2, but BattleType.Dragon is 13 and Dungeon 1, so casting
/// between these enums does not keep names.
/// </summary>
public enum BattleTeamType
{
    None,
    /// <summary>
    /// 阵容 - 龙
    /// </summary>
    Dragon,
    /// <summary>
    /// 阵容 - 地
    /// </summary>
    Dungeon
}

/// <summary>
/// Values follow position, so inserting a member shifts every later value.
/// </summary>
public enum BattleType
{
    None,
    /// <summary>
    /// 地牢
    /// </summary>
    Dungeon,
    /// <summary>
    /// 精英 
    /// </summary>
    Elite,
    /// <summary>
    /// 活动副本
    /// </summary>
    Activity,
    /// <summary>
    /// 爬塔
    /// </summary>
    Tower,
    /// <summary>
    /// 竞技场
    /// </summary>
    Arena,
    /// <summary>
    /// 掠夺
    /// </summary>
    Snatch,
    /// <summary>
    /// 世界BOSS
    /// </summary>
    BOSS,
    /// <summary>
    /// 摇钱树
    /// </summary>
    Money,
    /// <summary>
    /// 钓大
    /// </summary>
    Diaoda,
    /// <summary>
    /// 桃桃
    /// </summary>
    Peento,
    /// <summary>
    /// 好友
    /// </summary>
    Friend,
    /// <summary>
    /// 炼狱
    /// </summary>
    Hell,
	/// <summary>
	/// 龙
	/// </summary>
	Dragon,
	/// <summary>
	/// 远征
	/// </summary>
	Expedition,
    /// <summary>
    /// 回放查看器
    /// </summary>
    Report,
    /// <summary>
    /// 引导1
    /// </summary>
    GuideOne,
    /// <summary>
    /// 引导2
    /// </summary>
	GuideTwo
}
