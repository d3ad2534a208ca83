using UnityEngine;

/// <summary>
/// The player's header (name, level, VIP level, gold and silver) from the "SubUserInfo" prefab
/// (Common), put under a screen at (x, y); it follows the player's data until destroyed.
/// </summary>
public class SubUserInfoController : Controller
{
    public UILabel nickname;
    public UILabel level;
    public UILabel vip;
    public UILabel gold;
    public UILabel silver;

    public static void Show(Transform parent, int x, int y)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("SubUserInfo")) as GameObject;
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(x, y, 0);
    }

    protected override void Start()
    {
        ModelManager.GetModel<GlobalModel>().AddObserver("UpdateUserAfter", OnUpdateUser);
        OnUpdateUser(null);
    }

    protected override void OnDestroy()
    {
        ModelManager.GetModel<GlobalModel>().RemoveObserver("UpdateUserAfter", OnUpdateUser);
    }

    private void OnUpdateUser(object data)
    {
        UserValue user = GlobalModel.GetUser();
        nickname.text = user.nickname;
        level.text = "Lv." + user.level;
        vip.text = "VIP" + user.vip_lv;
        gold.text = user.gold.ToString();
        silver.text = user.silver.ToString();
    }
}
