/*
 * Shows the player's mail list and routes the rows' actions. Start hides the reply window, points
 * both it and the list at OnEvent, calls CreateAllMail and asks for the model's current page. Each
 * Get_mail_list_succ reply replaces the list's data with everything GetAllMail returns. Asking for
 * more mail increments the model's page and sets invalidate before asking again. Answers to friend
 * requests, gang invites and new mail go to the model, and the arena and indiana events open those
 * modules.
 */
using UnityEngine;

/// <summary>
/// The mail screen (module "Mail"): asks MailModel for the mail list and shows it in "ListContent"
/// with UIMailItemRenderer rows; the rows' answers go to MailModel, a friend reply opens ReplyWin.
/// </summary>
public class MailController : MonoBehaviour
{
    public ReplyWin replyWin;

    private MailModel mModel;
    private UIListContent mList;

    private void Start()
    {
        // The reply window stays hidden until a row asks for a friend reply, and it reports back
        // through the same OnEvent.
        replyWin.gameObject.SetActive(false);
        replyWin.eventHandler = OnEvent;
        mList = UnityHelper.Get<UIListContent>(transform, "ListContent");
        mList.ItemRenderer = AssetManager.LoadAtModule("MailItemRenderer", "Mail");
        mList.eventHandler = OnEvent;
        mModel = ModelManager.GetModel<MailModel>();
        mModel.AddObserver("Get_mail_list_succ", OnMailList);
        mModel.CreateAllMail();
        GetMailList();
    }

    private void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("Get_mail_list_succ", OnMailList);
        }
    }

    private void GetMailList()
    {
        ASObject args = new ASObject();
        args["page"] = mModel.allPage;
        mModel.DoGetMailList(args);
    }

    private void OnMailList(object data)
    {
        mList.DataProvider = mModel.GetAllMail();
    }

    private void OnEvent(string type, object data)
    {
        switch (type)
        {
            case "Get_more_mail":
                mModel.allPage++;
                mModel.invalidate = true;
                GetMailList();
                break;
            case "Friends":
                // The data is cast with as, so anything other than an ASObject reaches the model
                // as null.
                mModel.DoDealMailCtypel(data as ASObject);
                break;
            case "Gang_invite":
                mModel.DoAssetFamilyInvite(data as ASObject);
                break;
            case "Click_friend_reply":
                replyWin.gameObject.SetActive(true);
                replyWin.Data = data;
                break;
            case "Send_new_mail":
                mModel.DoSendNewMail(data as ASObject);
                break;
            case "Click_go_to_arena":
                ModuleManager.Show("Arena");
                break;
            case "Click_go_to_indiana":
                ModuleManager.Show("Indiana");
                break;
        }
    }
}
