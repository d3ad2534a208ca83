/// <summary>
/// Holds the string event names for the share-for-reward feature: init succeeded, reward sent,
/// reward clicked.
/// </summary>
public class ShareBlissEventType
{
    // 分享领福利初始化成功
    public const string INIT_SUCCEED = "InitSucceed";

    // 领取礼物消息发送成功
    public const string GET_REWARD_SUCCEED = "GetRewardSucceed";

    // 点击奖励回调事件
    public const string GET_SHARE_REWARD = "GetShareReward";
}
