using Games.TableProto;

/// <summary>
/// 幸运转盘的 接口
/// </summary>
public interface ILuckyPlateModel : IModel
{
    /// <summary>
    /// 请求 幸运转盘 数据
    /// </summary>
    void DoInitialize();

    /// <summary>
    /// 请求 开始转盘的获取信息
    /// </summary>
    void DoRollLuckyPlate(int ltype);

    /// <summary>
    /// 转盘 信息
    /// </summary>
    LuckyPlateValue Data { get; }
}
