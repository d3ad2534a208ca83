/*
 * Start hides both panels and sets up the three lists with their row renderers and one shared row
 * handler. It then wires the region and message buttons, subscribes to CopperModel and asks for
 * page 1 of the model's region. Every model reply, whatever its command, raises UpdatePage, which
 * refills all three lists.
 */
using UnityEngine;

/// <summary>
/// The peach orchard screen: a region page's trees, the player's trees and the battle log; a tapped
/// tree opens its info popup.
/// </summary>
public class CopperController : MonoBehaviour
{
    public CopperInfoPanelController infoPanel;
    public CopperMsgPanelController msgPanel;

    private CopperModel mModel;
    private UIListContent mTrees;
    private UIListContent mMyTrees;
    private UIListContent mMails;

    private void Start()
    {
        infoPanel.gameObject.SetActive(false);
        msgPanel.gameObject.SetActive(false);
        mTrees = List("Trees", "CopperTreeItemRenderer");
        mMyTrees = List("MyTrees", "CopperUserInfoItemRenderer");
        mMails = List("Mails", "CopperMailItemRenderer");
        for (int i = 1; i <= 3; i++)
        {
            // Copied so each region button's closure keeps its own number; the for variable itself
            // is shared by all passes.
            int region = i;
            EventDelegate.Add(UnityHelper.GetButton(transform, "Region" + i).onClick, delegate { mModel.DoGetPeentoPageRequest(region, 1); });
        }
        EventDelegate.Add(UnityHelper.GetButton(transform, "MsgBtn").onClick, OnMsg);
        EventDelegate.Add(UnityHelper.GetButton(transform, "Return").onClick, delegate { ModuleManager.Show("Main"); });
        mModel = ModelManager.GetModel<CopperModel>();
        mModel.AddObserver("UpdatePage", OnUpdatePage);
        // RegionId holds the region of the last successful reply, or 1 before any.
        mModel.DoGetPeentoPageRequest(mModel.RegionId, 1);
    }

    private void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("UpdatePage", OnUpdatePage);
        }
    }

    private UIListContent List(string path, string renderer)
    {
        UIListContent list = UnityHelper.Get<UIListContent>(transform, path + "/ListContent");
        list.ItemRenderer = AssetManager.LoadAtModule(renderer, "Copper");
        list.eventHandler = OnRowEvent;
        return list;
    }

    private void OnUpdatePage(object data)
    {
        mTrees.DataProvider = new ListCollection(mModel.Trees);
        mMyTrees.DataProvider = new ListCollection(mModel.MyTrees);
        mMails.DataProvider = new ListCollection(mModel.Mails);
        // This also runs after the occupy, extend and give-up replies, so the info panel closes
        // after each of them.
        infoPanel.gameObject.SetActive(false);
    }

    private void OnRowEvent(string type, object data)
    {
        // Only these two event types are handled; other row events are ignored.
        if (type == CopperUserInfoItemRenderer.ITEM_CLICK)
        {
            infoPanel.gameObject.SetActive(true);
            infoPanel.Data = data;
        }
        else if (type == "ClickBattleKey")
        {
            // Data must be a CopperMailVO here; its battle_key is handed to ReportModel.
            ModelManager.GetModel<ReportModel>().DoReport(((CopperMailVO)data).battle_key);
        }
    }

    private void OnMsg()
    {
        AudioManager.PlayButtonSound();
        msgPanel.gameObject.SetActive(true);
        // The panel gets the list from the last reply, and OnUpdatePage does not refresh it while
        // it is open.
        msgPanel.Data = mModel.Msgs;
    }
}
