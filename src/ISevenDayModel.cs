using Games.TableProto;
/// <summary>
/// Unlike the wheel and shop models, this exposes no Data property.
/// </summary>
public interface ISevenDayModel : IModel
{
    /// <summary>
    /// 请求7天活动数据
    /// </summary>
    void DoGetSevenDayInfoRequest(ASObject obj);

    /// <summary>
    /// 领取7天奖励
    /// </summary>
    void DoGetSevenDayAwardRequest(ASObject obj);
}
