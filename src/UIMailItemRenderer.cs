/*
 * Draws one MailInfoValue row in the mail list. An entry whose status is MORE shows the MoreType
 * subtree instead of the mail and enables the background button, which raises Get_more_mail. Other
 * rows show a date, title and text, and a set of buttons picked by status and ctype. Their clicks
 * raise events on eventHandler: Friends with id/ctype and Gang_invite with tid/agree, which are
 * the same keys MailModel reads back from mMailData. Every button handler reads the current mData,
 * so it acts on whatever mail CommitData last drew.
 */
using System;
using UnityEngine;

public class UIMailItemRenderer : UIItemRenderer
{
    private UILabel mDayLabel;
    private UILabel mDesLabel;
    private UISprite mCanvas;
    private UILabel mInfoLabel;

    private UIButton mCenterBtn;
    private UILabel mCenterLabel;

    private UIButton mTopBtn;
    private UILabel mTopLabel;

    private UIButton mBomBtn;
    private UILabel mBomLabel;

    private UIButton mLookBtn;
    private UILabel mLookLabel;

    /// <summary>
    /// MailType holds the normal mail widgets and MoreType holds the load-more view; CommitData
    /// shows exactly one of them.
    /// </summary>
    private Transform mMailType;
    private Transform mMoreType;

    private UIButton mBackgroupBtn;

    protected override void Start()
    {
        mMailType = UnityHelper.Get<Transform>(transform, "MailType");
        mMoreType = UnityHelper.Get<Transform>(transform, "MoreType");

        mDayLabel = UnityHelper.GetLabel(mMailType, "DayLabel");
        mDesLabel = UnityHelper.GetLabel(mMailType, "DesLabel");
        mCanvas = UnityHelper.GetSprite(mMailType, "Canvas");
        mInfoLabel = UnityHelper.GetLabel(mMailType, "InfoLabel");

        mCenterBtn = UnityHelper.GetButton(mMailType, "CenterBtn");
        mCenterLabel = UnityHelper.GetLabel(mCenterBtn, "Label");

        mTopBtn = UnityHelper.GetButton(mMailType, "TopBtn");
        mTopLabel = UnityHelper.GetLabel(mTopBtn, "Label");

        mBomBtn = UnityHelper.GetButton(mMailType, "BomBtn");
        mBomLabel = UnityHelper.GetLabel(mBomBtn, "Label");

        mLookBtn = UnityHelper.GetButton(mMailType, "LookBtn");
        // Unlike the other buttons, the look button's label is a component on the button object
        // itself, not on a child named Label.
        mLookLabel = mLookBtn.GetComponent<UILabel>();
        mLookLabel.text = "[See Battle Report]";

        mBackgroupBtn = UnityHelper.GetButton(transform, "Background");
        // The background only acts as a button on a MORE row, so it starts disabled.
        mBackgroupBtn.enabled = false;

        base.Start();

        EventDelegate.Add(mCenterBtn.onClick, OnCenter);

        EventDelegate.Add(mTopBtn.onClick, OnTop);

        EventDelegate.Add(mBomBtn.onClick, OnBom);

        EventDelegate.Add(mLookBtn.onClick, OnLook);

        EventDelegate.Add(mBackgroupBtn.onClick, OnMore);
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            MailInfoValue mail = mData as MailInfoValue;

            // A MORE row returns early and leaves the mail labels and buttons unchanged.
            if (mail.status == (int)MailValue.MORE)
            {
                mMailType.gameObject.SetActive(false);
                mMoreType.gameObject.SetActive(true);
                mBackgroupBtn.enabled = true;
                return;
            }
            else
            {
                mMailType.gameObject.SetActive(true);
                mMoreType.gameObject.SetActive(false);
                mBackgroupBtn.enabled = false;
            }

            // mtime goes through TimeHelper and is shown in local time; a mail from the current
            // local date shows Today.
            DateTime mmm = TimeHelper.GetTime(mail.mtime).ToLocalTime();
            if (mmm.Date == DateTime.Now.Date)
            {
                mDayLabel.text = "[00FF00]Today[-]";
            }
            else
            {
                // Other days get a count from GetDiffDays. The [00FF00] and [-] tags are colour
                // markup around the text.
                mDayLabel.text = "[00FF00]" + GetDiffDays(DateTime.Now, mmm) + "[-]";
            }

            mDesLabel.text = mail.mtitle;
            mInfoLabel.text = mail.text;

            // Resets the widths and hides all four buttons before the switch shows the ones this
            // mail needs. This keeps buttons from a previously drawn mail from staying visible.
            BtnOnFlase();

            // For a status or ctype pair not listed here, the row keeps the narrow 438/401 widths
            // with no buttons shown.
            switch (mail.status)
            {
                case (int)MailValue.FRIEND:
                    // A friend mail with ctype REFUSED shows Reply, which OnCenter turns into
                    // Click_friend_reply.
                    if (mail.ctype == (int)MailValue.REFUSED)
                    {
                        mCenterBtn.gameObject.SetActive(true);
                        mCenterLabel.text = "Reply";
                    }
                    else if (mail.ctype == (int)MailValue.NOREPLY)
                    {
                        mTopBtn.gameObject.SetActive(true);
                        mTopLabel.text = "Agree";

                        mBomBtn.gameObject.SetActive(true);
                        mBomLabel.text = "Refuse";
                    }
                    else if (mail.ctype == (int)MailValue.REPLYREFUSED)
                    {
                        mCenterBtn.gameObject.SetActive(true);
                        mCenterLabel.text = "Denied";
                    }
                    else if (mail.ctype == (int)MailValue.HAVE_FRIEND)
                    {
                        mCenterBtn.gameObject.SetActive(true);
                        mCenterLabel.text = "Agreed";
                    }
                    break;

                case (int)MailValue.FAMILY:

                    // Family REFUSED shows no button, so the canvas and text widen to use the
                    // freed space. The Denied and Agreed buttons below have no family case in
                    // OnCenter, so clicking them only plays the sound.
                    if (mail.ctype == (int)MailValue.REFUSED)
                    {
                        mCanvas.width = 543;
                        mInfoLabel.width = 516;
                    }
                    else if (mail.ctype == (int)MailValue.NOREPLY)
                    {
                        mTopBtn.gameObject.SetActive(true);
                        mTopLabel.text = "Agree";

                        mBomBtn.gameObject.SetActive(true);
                        mBomLabel.text = "Refuse";
                    }
                    else if (mail.ctype == (int)MailValue.REPLYREFUSED)
                    {
                        mCenterBtn.gameObject.SetActive(true);
                        mCenterLabel.text = "Denied";
                    }
                    else if (mail.ctype == (int)MailValue.AGREE_FAMILY)
                    {
                        mCenterBtn.gameObject.SetActive(true);
                        mCenterLabel.text = "Agreed";
                    }
                    break;

                case (int)MailValue.FIGHT:

                    // Arena and treasure-hunt fight mails also show the battle report button.
                    if (mail.ctype == (int)MailValue.ONLINEFIGHT)
                    {
                        mCanvas.width = 543;
                        mInfoLabel.width = 516;
                    }
                    else if (mail.ctype == (int)MailValue.GO_TO_ARENA)
                    {
                        mCenterBtn.gameObject.SetActive(true);
                        mCenterLabel.text = "Arena";
                        mLookBtn.gameObject.SetActive(true);
                    }
                    else if (mail.ctype == (int)MailValue.GO_TO_INDIBA)
                    {
                        mCenterBtn.gameObject.SetActive(true);
                        mCenterLabel.text = "Treasure Hunt";
                        mLookBtn.gameObject.SetActive(true);
                    }

                    break;

                // Any status outside friend, family and fight shows no buttons, at the wide
                // layout.
                default:
                    mCanvas.width = 543;
                    mInfoLabel.width = 516;
                    break;
            }
        }
    }

    private void OnCenter()
    {
        AudioManager.PlayButtonSound();

        MailInfoValue mail = mData as MailInfoValue;

        // Only friend REFUSED and the two fight ctypes raise an event; every other combination
        // only plays the sound.
        switch (mail.status)
        {
            case (int)MailValue.FRIEND:
                if (mail.ctype == (int)MailValue.REFUSED)
                {
                    eventHandler.Invoke("Click_friend_reply", mail);
                }
                break;

            case (int)MailValue.FIGHT:
                if (mail.ctype == (int)MailValue.GO_TO_ARENA)
                {
                    eventHandler.Invoke("Click_go_to_arena");
                }
                else if (mail.ctype == (int)MailValue.GO_TO_INDIBA)
                {
                    eventHandler.Invoke("Click_go_to_indiana");
                }
                break;
        }
    }

    private void OnTop()
    {
        AudioManager.PlayButtonSound();

        MailInfoValue mail = mData as MailInfoValue;

        switch (mail.status)
        {
            case (int)MailValue.FRIEND:
                if (mail.ctype == (int)MailValue.NOREPLY)
                {
                    ASObject body = new ASObject();
                    body["id"] = mail.id;
                    // Accepting sets ctype to HAVE_FRIEND. Once that value is stored on the mail,
                    // CommitData shows the Agreed label for it.
                    body["ctype"] = (int)MailValue.HAVE_FRIEND;
                    eventHandler.Invoke("Friends", body);
                }
                break;

            case (int)MailValue.FAMILY:

                if (mail.ctype == (int)MailValue.NOREPLY)
                {
                    // Family invites use tid and agree, where friend requests use id and ctype,
                    // with AGREE_FAMILY as the accept value.
                    ASObject body = new ASObject();
                    body["tid"] = mail.id;
                    body["agree"] = (int)MailValue.AGREE_FAMILY;
                    eventHandler.Invoke("Gang_invite", body);
                }
                break;
        }
    }


    private void OnBom()
    {
        AudioManager.PlayButtonSound();

        MailInfoValue mail = mData as MailInfoValue;

        switch (mail.status)
        {
            case (int)MailValue.FRIEND:
                if (mail.ctype == (int)MailValue.NOREPLY)
                {
                    ASObject body = new ASObject();
                    body["id"] = mail.id;
                    // Refusing a friend request and refusing a family invite both send
                    // REPLYREFUSED, which CommitData labels Denied in either case.
                    body["ctype"] = (int)MailValue.REPLYREFUSED;
                    eventHandler.Invoke("Friends", body);
                }
                break;

            case (int)MailValue.FAMILY:
                if (mail.ctype == (int)MailValue.NOREPLY)
                {
                    ASObject body = new ASObject();
                    body["tid"] = mail.id;
                    body["agree"] = (int)MailValue.REPLYREFUSED;
                    eventHandler.Invoke("Gang_invite", body);
                }
                break;
        }
    }

    private void OnLook()
    {
        AudioManager.PlayButtonSound();

        MailInfoValue mail = mData as MailInfoValue;

        // Asks ReportModel for the battle report named by this mail's battle_key.
        ReportModel model = ModelManager.GetModel<ReportModel>();
        model.DoReport(mail.battle_key);
    }


     private void OnMore()
    {
        AudioManager.PlayButtonSound();
        // Raised from the MORE row's background button.
        eventHandler.Invoke("Get_more_mail");
    }

     /// <summary>
     /// 按钮全部隐藏
     /// </summary>
     private void BtnOnFlase()
     {
         // 438 and 401 are the narrow widths that leave room for buttons; the wide layout uses 543
         // and 516.
         mCanvas.width= 438;
         mInfoLabel.width=401;

         mCenterBtn.gameObject.SetActive(false);
         mTopBtn.gameObject.SetActive(false);
         mBomBtn.gameObject.SetActive(false);
         mLookBtn.gameObject.SetActive(false);
     }

     //日期算法
    public string GetDiffDays(System.DateTime bDate, System.DateTime eDate)
    {
        System.TimeSpan span= new System.TimeSpan();
        // Only the calendar dates are compared and the sign is dropped. For example, a mail sent
        // at 23:50 and read at 00:10 the next day gives 1 days ago.
        span = eDate.Date - bDate.Date;
        return System.Math.Abs((int)span.TotalDays) + " days ago";
    }
}
