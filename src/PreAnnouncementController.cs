/*
 * Shows a pre-login popup that reports server maintenance or a client update, built from data the
 * model fetches over HTTP. Start looks up the widgets, subscribes to the model's two notifications
 * and wires the buttons. It then asks the model for either the pre-announcement or the front
 * notice, depending on the model's type. The model answers through OnOpen or OnFront with an
 * ASObject of string fields, and these choose which canvas, title and buttons to show. The data is
 * kept in mData for the online-update button, and OnDestroy removes the observers.
 */
using UnityEngine;

public class PreAnnouncementController : Controller
{
    private UIPanel mStopTakingCanvas;
    private UILabel mTitleLabel;
    private UILabel mInfoLabel;

    private Transform mUpdateCanvas;
    private UILabel mUpdateLabel;
    private UILabel mVersionLabel;
    private UILabel mUpdateInfoLabel;
    private UIButton mUpdateBtn;
    private UIButton mOnlineBtn;

    private UIButton mConfirm;
    private UILabel mConfirmLabel;
    private UIButton mCloseBtn;

    private string mUpdateURL;
    private PreAnnouncementModel mModel;
    private ASObject mData;

    /// <summary>
    /// Observers are registered before any request is sent, so a reply can reach OnOpen or OnFront.
    /// type 1 asks for the pre-announcement and type 0 for the front notice. Any other value sends
    /// no request, and the popup stays inactive.
    /// </summary>
    protected override void Start()
    {
        InitializeView();
        mModel = ModelManager.GetModel<PreAnnouncementModel>();
        mModel.AddObserver("Open_pre_announcement", OnOpen);
        mModel.AddObserver("Open_frontt", OnFront);
        EventDelegate.Add(mUpdateBtn.onClick, OnUpdate);
        EventDelegate.Add(mOnlineBtn.onClick, OnOnline);
        EventDelegate.Add(mConfirm.onClick, OnConfirm);
        EventDelegate.Add(mCloseBtn.onClick, OnClose);
        if (mModel.type == 1)
        {
            mModel.OnPreAnnouncement();
        }
        else if (mModel.type == 0)
        {
            mModel.OnFront();
        }
    }

    /// <summary>
    /// mModel is only set in Start, so this guard covers a popup destroyed before Start ran.
    /// </summary>
    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("Open_pre_announcement", OnOpen);
            mModel.RemoveObserver("Open_frontt", OnFront);
        }
        base.OnDestroy();
    }

    /// <summary>
    /// The popup starts inactive until a reply decides whether it is shown. Child paths are
    /// resolved against this transform or against canvases found earlier, so each canvas is looked
    /// up before its children.
    /// </summary>
    private void InitializeView()
    {
        gameObject.SetActive(false);
        mStopTakingCanvas = UnityHelper.Get<UIPanel>(transform, "StopTakingCanvas");
        mTitleLabel = UnityHelper.GetLabel(transform, "Title/Label");
        mInfoLabel = UnityHelper.GetLabel(mStopTakingCanvas, "Label");

        mUpdateCanvas = UnityHelper.Get<Transform>(transform, "UpdateCanvas");
        mUpdateLabel = UnityHelper.GetLabel(mUpdateCanvas, "UpdateLabel");
        mVersionLabel = UnityHelper.GetLabel(mUpdateCanvas, "Canvas/VersionLabel");
        mUpdateInfoLabel = UnityHelper.GetLabel(mUpdateCanvas, "Canvas/UpdateInfoLabel");
        mUpdateBtn = UnityHelper.GetButton(mUpdateCanvas, "UpdateBtn");
        mOnlineBtn = UnityHelper.GetButton(mUpdateCanvas, "OnlineBtn");

        mConfirm = UnityHelper.GetButton(transform, "Confirm");
        mConfirmLabel = UnityHelper.GetLabel(mConfirm.gameObject, "Label");
        mCloseBtn = UnityHelper.GetButton(transform, "CloseBtn");
    }

    /// <summary>
    /// Each field is read as a string, and flags go through int.Parse, so stop_server,
    /// is_update_flag and is_force_update_flag must hold numbers. When neither maintenance nor
    /// update is flagged, the popup is removed without being shown. Otherwise both canvases are
    /// hidden and the flags decide which to reveal. If both are 1, the update section runs last, so
    /// its title wins and the confirm button ends up hidden.
    /// </summary>
    private void OnOpen(object data)
    {
        mData = data as ASObject;
        if (int.Parse((string) mData["stop_server"]) == 0 && int.Parse((string) mData["is_update_flag"]) == 0)
        {
            PopupManager.RemovePopup(gameObject);
            return;
        }
        gameObject.SetActive(true);
        mStopTakingCanvas.gameObject.SetActive(false);
        mUpdateCanvas.gameObject.SetActive(false);
        gameObject.SetActive(true);
        // The close button only changes here when is_show_close exists and is non-empty; otherwise
        // it keeps its current state.
        if (mData.ContainsKey("is_show_close") && (string) mData["is_show_close"] != string.Empty)
        {
            if (int.Parse((string) mData["is_show_close"]) == 1)
            {
                mCloseBtn.gameObject.SetActive(true);
            }
            else
            {
                mCloseBtn.gameObject.SetActive(false);
            }
        }
        // Default title, kept only when neither branch below replaces it.
        mTitleLabel.text = "Refresh";
        if (int.Parse((string) mData["stop_server"]) == 1)
        {
            mConfirm.gameObject.SetActive(true);
            mStopTakingCanvas.gameObject.SetActive(true);
            mTitleLabel.text = "Maintenance";
            // The body uses NGUI colour markup. The abstract comes first, then each optional
            // section is appended only when its field is non-empty, and a closing [-] ends the
            // text.
            mInfoLabel.text = string.Format("[000000]{0}", mData["abstract"]);
            if ((string) mData["area"] != string.Empty)
                mInfoLabel.text += "\n[009900]【Update range】[-]\n" + mData["area"];
            if ((string) mData["time_str"] != string.Empty)
                mInfoLabel.text += "\n[009900]【Update Time】[-]\n" + mData["time_str"];
            if ((string) mData["content"] != string.Empty)
                mInfoLabel.text += "\n[009900]【Update Content】[-]\n" + mData["content"];
            if ((string) mData["reward_str"] != string.Empty)
                mInfoLabel.text += "\n[009900]【Maintenance compensation】[-]\n" + mData["reward_str"];
            mInfoLabel.text += "[-]";
        }
        if (int.Parse((string) mData["is_update_flag"]) == 1)
        {
            mConfirm.gameObject.SetActive(false);
            mUpdateCanvas.gameObject.SetActive(true);
            mTitleLabel.text = "Game version update";
            mUpdateLabel.text = "A new version detected.(" + mData["cur_version_id"] + "),Please update.";
            mVersionLabel.text = mData["cur_version_id"] + "Version update content";
            mUpdateInfoLabel.text = "[000000]" + mData["abstract"];
            if ((string) mData["area"] != string.Empty)
                mUpdateInfoLabel.text += "\n[009900]【Update range】[-]\n" + mData["area"];
            if ((string) mData["time_str"] != string.Empty)
                mUpdateInfoLabel.text += "\n[009900]【Update Time】[-]\n" + mData["time_str"];
            if ((string) mData["content"] != string.Empty)
                mUpdateInfoLabel.text += "\n[009900]【Update Content】[-]\n" + mData["content"];
            if ((string) mData["reward_str"] != string.Empty)
                mUpdateInfoLabel.text += "\n[009900]【Maintenance compensation】[-]\n" + mData["reward_str"];
            mUpdateInfoLabel.text += "[-]\n";
            // The URL is stored for OnUpdate even when empty; in that case both buttons are
            // hidden, so it is never opened.
            mUpdateURL = (string) mData["is_update_url"];
            if ((string) mData["is_update_url"] != string.Empty)
            {
                mUpdateBtn.gameObject.SetActive(true);
                // The online button is shown only when both SDK fields exist and is_update_sdk is
                // not 1. In that case the update button moves to x 123 to sit beside it; otherwise
                // it sits at x 0.
                if (mData.ContainsKey("is_update_sdk") && mData.ContainsKey("real_download_url"))
                {
                    if (int.Parse((string)mData["is_update_sdk"]) == 1)
                    {
                        mOnlineBtn.gameObject.SetActive(false);
                        mUpdateBtn.gameObject.transform.localPosition = new Vector3(0f, -214f, 0f);
                    }
                    else
                    {
                        mOnlineBtn.gameObject.SetActive(true);
                        mUpdateBtn.gameObject.transform.localPosition = new Vector3(123f, -214f, 0f);
                    }
                }
                else
                {
                    mOnlineBtn.gameObject.SetActive(false);
                    mUpdateBtn.gameObject.transform.localPosition = new Vector3(0f, -214f, 0f);
                }
            }
            else
            {
                mUpdateBtn.gameObject.SetActive(false);
                mOnlineBtn.gameObject.SetActive(false);
            }
            // A forced update hides the close button, which leaves the update buttons as the only
            // actions.
            if (int.Parse((string) mData["is_force_update_flag"]) == 1)
            {
                mCloseBtn.gameObject.SetActive(false);
            }
            else
            {
                mCloseBtn.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// If stop_server is 0 there is no front notice. The model is switched to type 1 and asked for
    /// the pre-announcement, whose reply then arrives at OnOpen. Otherwise the maintenance canvas
    /// shows the notice with its own title and confirm label.
    /// </summary>
    private void OnFront(object data)
    {
        mData = data as ASObject;
        if (int.Parse((string)mData["stop_server"]) == 0)
        {
            mModel.type = 1;
            mModel.OnPreAnnouncement();
            return;
        }
        gameObject.SetActive(true);
        mStopTakingCanvas.gameObject.SetActive(false);
        mUpdateCanvas.gameObject.SetActive(false);
        gameObject.SetActive(true);
        // Unlike OnOpen, the close button is hidden unless is_show_close is present, non-empty and
        // exactly 1.
        if (mData.ContainsKey("is_show_close") && (string)mData["is_show_close"] != string.Empty && int.Parse((string)mData["is_show_close"]) == 1)
        {
            mCloseBtn.gameObject.SetActive(true);
        }
        else
        {
            mCloseBtn.gameObject.SetActive(false);
        }
        if (int.Parse((string)mData["stop_server"]) == 1)
        {
            mConfirm.gameObject.SetActive(true);
            mStopTakingCanvas.gameObject.SetActive(true);
            mTitleLabel.text = "Game Notice";
            mConfirmLabel.text = "Play Now";
            mInfoLabel.text = string.Format("[000000]{0}", mData["abstract"]);
            if ((string)mData["area"] != string.Empty)
                mInfoLabel.text += "\n[009900]【Update range】[-]\n" + mData["area"];
            if ((string)mData["time_str"] != string.Empty)
                mInfoLabel.text += "\n[009900]【Update Time】[-]\n" + mData["time_str"];
            if ((string)mData["content"] != string.Empty)
                mInfoLabel.text += "\n[009900]【Update Content】[-]\n" + mData["content"];
            if ((string)mData["reward_str"] != string.Empty)
                mInfoLabel.text += "\n[009900]【Maintenance compensation】[-]\n" + mData["reward_str"];
            mInfoLabel.text += "[-]";
        }
    }

    /// <summary>
    /// Opens the URL saved by the last OnOpen that had the update flag set.
    /// </summary>
    private void OnUpdate()
    {
        Application.OpenURL(mUpdateURL);
    }

    /// <summary>
    /// Repeats the condition RequestCallback checks before AppUpdate, so the platform update only
    /// starts again for data that carries both SDK fields.
    /// </summary>
    private void OnOnline()
    {
        if (int.Parse((string)mData["is_update_flag"]) == 1 && mData.ContainsKey("is_update_sdk") && mData.ContainsKey("real_download_url"))
        {
            mModel.AppUpdate(mData);
        }
    }

    /// <summary>
    /// Confirm sends a fresh pre-announcement request. The popup is rebuilt when OnOpen gets the
    /// reply, or removed if nothing is flagged.
    /// </summary>
    private void OnConfirm()
    {
        mModel.OnPreAnnouncement();
    }

    /// <summary>
    /// Removes the popup through PopupManager, the same call OnOpen uses when nothing needs
    /// showing.
    /// </summary>
    private void OnClose()
    {
        PopupManager.RemovePopup(gameObject);
    }
}
