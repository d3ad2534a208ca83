using UnityEngine;

/// <summary>
/// The result of a refine (Data: TreasureValue): "Refine" (the new purify level) and
/// "Attribute"; "Close" closes it.
/// </summary>
public class TreasureRefineSuccPopup : UIScriptBehaviour
{
    /// <summary>
    /// The refine effect; its art is not part of the project, so it ends at once.
    /// </summary>
    public static void ShowEffect(VoidEventHandler onFinished)
    {
        onFinished();
    }

    public static void Show(TreasureValue treasure)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("TreasureRefineSuccPopup")) as GameObject;
        PopupManager.AddPopup(go, true, true);
        go.GetComponent<TreasureRefineSuccPopup>().Data = treasure;
    }

    protected override void Start()
    {
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, delegate { PopupManager.RemovePopup(gameObject); });
        base.Start();
    }

    protected override void CommitData()
    {
        TreasureValue treasure = (TreasureValue)mData;
        UnityHelper.GetLabel(transform, "Refine").text = "Purify level +" + treasure.refine;
        UnityHelper.GetLabel(transform, "Attribute").text = TreasureHelper.GetAttributeString(treasure);
    }
}
