/*
 * Shows the player's own slot as a sprite chosen by type and a label reading Free or Occupied with
 * a countdown. When end_time is positive, CommitData switches to the "a" sprite and registers
 * TimeHandler with UpdateManager. TimeHandler takes one from end_time on the bound record and
 * redraws the label. It removes itself once end_time reaches zero. The handler is also removed
 * before each CommitData decides again and when the object is destroyed. A click copies the slot
 * fields and the current user's details into a CopperPageInfoVO and raises ITEM_CLICK, unless
 * region_id is zero.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class CopperUserInfoItemRenderer : UIItemRenderer
{
    public static string ITEM_CLICK = "ClickCopperItem";
    private UISprite mItem;
    private UILabel mLbl;

    protected override void Start()
    {
        mItem = UnityHelper.GetSprite(this.transform, "Item");
        mItem.spriteName = "copper_1";
        mLbl = UnityHelper.GetLabel(this.transform, "Label");
        mLbl.text = "Free";
        mLbl.MakePixelPerfect();
        base.Start();
    }

    void OnDestroy()
    {
        UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
    }

    private void OnClick()
    {
        AudioManager.PlayButtonSound();
        if (eventHandler != null)
        {
            CopperUserInfoVO userInfoVO = (CopperUserInfoVO)mData;
            // This builds a new CopperPageInfoVO rather than sending mData. It joins the slot's
            // region, page, position and timing with the signed-in user's nickname, id, level and
            // family name from GlobalModel.
            CopperPageInfoVO infoVO = new CopperPageInfoVO();
            infoVO.region_id = userInfoVO.region_id;
            infoVO.page_id = userInfoVO.page_id;
            infoVO.page_pos = userInfoVO.page_pos;
            infoVO.type = userInfoVO.type;
            infoVO.end_time = userInfoVO.end_time;
            infoVO.nickname = GlobalModel.GetUser().nickname;
            infoVO.cuser_id = GlobalModel.GetUser().id;
            infoVO.level = GlobalModel.GetUser().level;
            infoVO.family_name = GlobalModel.GetUser().family_name;
            infoVO.overtime = userInfoVO.overtime;
            infoVO.gold = userInfoVO.gold;
            if (infoVO.region_id == 0)
                LabelAlert.Show("Maser, you have not yet occupied any peach tree.", null);
            else
                eventHandler(ITEM_CLICK, infoVO);
        }
    }

    protected override void CommitData()
    {
        CopperUserInfoVO itemVO = (CopperUserInfoVO)mData;
        mItem.spriteName = "copper_" + itemVO.type;
        mItem.MakePixelPerfect();

        // Clears any earlier countdown before deciding whether this record needs one.
        UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);

        if (itemVO.end_time > 0)
        {
            mLbl.text = "Occupied\n[00da00]" + SetLeftTime(itemVO.end_time);
            mLbl.MakePixelPerfect();
            UpdateManager.GetInstance().AddTimerHandler(TimeHandler, 1.0f, -1);
            mItem.spriteName = "copper_" + itemVO.type + "a";
            mItem.MakePixelPerfect();
        }
        else
        {
            mLbl.text = "Free";
            mLbl.MakePixelPerfect();
        }
    }

    private void TimeHandler()
    {
        CopperUserInfoVO itemVO = (CopperUserInfoVO)mData;
        itemVO.end_time--;
        mLbl.text = "Occupied\n[00da00]" + SetLeftTime(itemVO.end_time);
        mLbl.MakePixelPerfect();

        // Ticking stops once end_time reaches zero.
        if (itemVO.end_time <= 0)
            UpdateManager.GetInstance().RemoveTimerHandler(TimeHandler);
    }

    /// <summary>
    /// Turns a count of seconds into zero-padded hours, minutes and seconds. For 3725, hour is 1,
    /// min is 62 % 60 = 2 and sec is 5, which gives "01:02:05". Hours are not wrapped, so 360000
    /// gives "100:00:00".
    /// </summary>
    private string SetLeftTime(int time)
    {
        int hour = time / 3600;
        int min = time / 60 % 60;
        int sec = time % 60;
        string str = string.Empty;
        if (hour < 10)
            str += "0";
        str += hour + ":";

        if (min < 10)
            str += "0";
        str += min + ":";

        if (sec < 10)
            str += "0";
        str += sec;

        return str;
    }
}
