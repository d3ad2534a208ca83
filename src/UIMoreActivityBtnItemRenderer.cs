/*
 * Draws one entry of the event list: its icon, a red dot when status is 1, and a frame with a
 * slightly smaller icon when selected. A click marks the entry selected and clears its red dot
 * before passing it to the list's event handler.
 */
using UnityEngine;

public class UIMoreActivityBtnItemRenderer : UIItemRenderer
{
    UISprite mActivityIcon;
    UILabel mActivityName;
    UISprite mActivityBox;
    UISprite mRedDot;
	protected override void Start()
    {
        mActivityIcon = UnityHelper.GetSprite(transform, "ActivityIcon");
        mActivityName = UnityHelper.GetLabel(transform, "ActivityName");
        mActivityBox = UnityHelper.GetSprite(transform, "ActivityBox");
        mRedDot = UnityHelper.GetSprite(transform, "RedDot"); 
        mActivityName.text = string.Empty;
        base.Start();
    }
    /// <summary>
    /// 点击事件
    /// </summary>
    void OnClick()
    {
        MoreActivityBtnValue data = mData as MoreActivityBtnValue;
        // These flags are set on the shared data object before the event, so the controller's
        // redraw of this item shows them.
        data.select = 1;
        data.status = 0;
        eventHandler("Click_activity_button", data);

    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            MoreActivityBtnValue data = mData as MoreActivityBtnValue;
            mActivityIcon.spriteName = data.activityIcon;
            mRedDot.gameObject.SetActive(data.status == 1);
            if (data.select == 1)
            {
                mActivityBox.gameObject.SetActive(true);
				// The selected icon shrinks from 95 to 90 while the frame is shown.
				mActivityIcon.width = 90;
				mActivityIcon.height = 90;
            }
            else
            {
                mActivityBox.gameObject.SetActive(false);
				mActivityIcon.width = 95;
				mActivityIcon.height = 95;
            }
        }


    }
}
