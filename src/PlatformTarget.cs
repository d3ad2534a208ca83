/// <summary>
/// Members take values from their position. Test is 0 and the default for an unset field, AppStore
/// is 1 and MengruiIos is 25. Inserting a member renumbers all later ones.
/// </summary>
public enum PlatformTarget
{
    /// <summary>
    /// 测试
    /// </summary>
    Test,
    /// <summary>
    /// 苹果
    /// </summary>
    AppStore,
    /// <summary>
    /// 要玩
    /// </summary>
    YaoWan,
    /// <summary>
    /// pp越狱
    /// </summary>
    PP,
    /// <summary>
    /// itools越狱
    /// </summary>
    ITools,
    /// <summary>
    /// 游忘
    /// </summary>
    XY, 
    /// <summary>
    /// 快用
    /// </summary>
    KY, 
    /// <summary>
    /// 爱思
    /// </summary>
    I4,
    /// <summary>
    /// 91
    /// </summary>
    Baidu91,
    /// <summary>
    /// 哈吗
    /// </summary>
    Haima,
    /// <summary>
    /// 当乐
    /// </summary>
    DownjoyIos,
    /// <summary>
    /// 腾讯
    /// </summary>
    Tencent,

    /// <summary>
    /// 要玩Android米
    /// </summary>
    YaoWanMi,
    /// <summary>
    /// 要玩Android360
    /// </summary>
    YaoWanQihoo360,
    /// <summary>
    /// 要玩AndroidUC
    /// </summary>
    YaoWanUC,
    /// <summary>
    /// 要玩Android百度
    /// </summary>
    YaoWanBaidu,
    /// <summary>
    /// 要玩AndroidPPS
    /// </summary>
    YaoWanPPS,
    /// <summary>
    /// 要玩AndroidOppo
    /// </summary>
    YaoWanOppo,
    /// <summary>
    /// 要玩Android豌豆荚
    /// </summary>
    YaoWanWanDouJia,
    /// <summary>
    /// 要玩联想
    /// </summary>
    YaoWanLenovo,
    /// <summary>
    /// 要玩Android安智
    /// </summary>
    YaoWanAnzhi,
    /// <summary>
    /// 要玩AndroidMuZhiWan
    /// </summary>
    YaoWanMuZhiWan,

    /// <summary>
    /// YaoWanDownjoy is 22 and YaoWanHuawei is 23.
    /// </summary>
    YaoWanDownjoy,
    YaoWanHuawei,
    /// <summary>
    /// OpenXLive is 24. New targets go after MengruiMD so existing values stay the same.
    /// </summary>
    OpenXLive,
	/// <summary>
	/// 梦锐IOS
	/// </summary>
	MengruiIos,
	/// <summary>
	/// 梦锐安卓
	/// </summary>
	Mengrui,
	// 梦锐MD
	MengruiMD,
    Bralalix,
    BralalixIos,
    BralalixMD,
    IOS,
    BelraVel,
    BelraVelDownjoy,
    BelraVelMi,
    BelraVelUC,
    BelraVelBaidu,
    BelraVelOppo,
    BelraVelLenovo,
    BelraVelPPS,
    BelraVelAnzhi,
    BelraVelHuawei,
    BelraVelQihoo360,
    BelraVelWanDouJia,
    BelraVelMuZhiWan,
}
