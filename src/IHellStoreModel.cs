/// <summary>
/// The hell store's model as its screen sees it (HellStoreModel, found by name).
/// </summary>
public interface IHellStoreModel : IModel
{
    void AddHellStoreCallback();

    void DoOpenHellStore();

    void DoBuyHellStoreItem(int sid, int id);

    void DoRefreshHellStore(int from = 0);

    void UpdateSelected(HellStoreItemValue value);

    HellStoreValue HellStoreValue { get; }

    ListCollection HellStoreItemCollection { get; }
}
