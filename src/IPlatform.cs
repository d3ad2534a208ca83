/// <summary>
/// Default arguments are bound at the call site, so calls made through this interface use these
/// defaults rather than an implementation's. U3DTracking codes run 0 to 5.
/// </summary>
public interface IPlatform
{
    /// <summary>
    /// 初始化
    /// </summary>
    void U3DSDKInit();
    /// <summary>
    /// 登陆
    /// </summary>
    void U3DSDKLogin(string loginType = "");
    /// <summary>
    /// 充值
    /// </summary>
    void U3DSDKPay(double paramPrice,int paramServerCode, int roleId,string parameter="");
    /// <summary>
    /// 个人中心
    /// </summary>
    void U3DSDKCenter();
    /// <summary>
    /// 注销
    /// </summary>
    void U3DSDKLogout();
    /// <summary>
    /// 额外SDK功能
    /// </summary>
    void U3DSDKExtraFuntion(string arg="");
    /// <summary>
    /// 数据统计埋点
    /// </summary>
    /// <param name="type">0:领取账号1：设置角色名2：进入角色3：升级4：退出角色5：退出游戏</param>
    void U3DTracking(int type=0);

    /// <summary>
    /// 应用自动升级
    /// </summary>
    void U3DAppUpdate(int updateType = 0, string versionId = "", string updateUrl = "",int isUpdate=0,string downloadUrl="");

    /// <summary>
    /// 设置平台事件回调
    /// </summary>
    TypeEventHandler Handler { set; }
}
