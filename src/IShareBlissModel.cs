/// <summary>
/// The share-reward model as its screen sees it.
/// </summary>
public interface IShareBlissModel : IModel
{
    void DoInitialize();

    void DoGetReward(int sid);

    ListCollection ShareBlissItemListCollection { get; }
}
