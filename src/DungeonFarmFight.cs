using UnityEngine;

/// <summary>
/// The event dungeon's damage-for-coins panel ("DungeonFarmFight"): the XmlActivityCoins rows,
/// "Fight" hands the dungeon to eventHandler, "Close" hides the panel.
/// </summary>
public class DungeonFarmFight : MonoBehaviour
{
    public EventHandler eventHandler;
    public int DungeonId;

    private void Start()
    {
        UIListContent list = UnityHelper.Get<UIListContent>(transform, "ScrollView/ListContent");
        list.ItemRenderer = AssetManager.LoadAtModule("DungeonFarmValueItemRenderer", "Dungeon");
        list.DataProvider = ModelManager.GetModel<DungeonModel>().mDungeonCoinsList;
        UIEventListener.Get(UnityHelper.GetObject(transform, "Fight")).onClick = OnFight;
        UIEventListener.Get(UnityHelper.GetObject(transform, "Close")).onClick = OnClose;
    }

    private void OnFight(GameObject go)
    {
        gameObject.SetActive(false);
        eventHandler(DungeonId);
    }

    private void OnClose(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
