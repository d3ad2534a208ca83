using UnityEngine;

// A server row of the server picker: name, flag and selection mark; a click hands the server to eventHandler.
public class UIChannelItemRenderer : UIItemRenderer
{
    // A row that was given no server (an empty last-used slot) hides itself.
    protected override void Start()
    {
        base.Start();
        if (mData == null)
        {
            gameObject.SetActive(false);
        }
    }

    protected override void CommitData()
    {
        ChannelValue val = mData as ChannelValue;
        if (val == null)
        {
            return;
        }
        UnityHelper.GetLabel(transform, "Label").text = val.name;
        UnityHelper.GetSprite(transform, "Flag").spriteName = "flag_" + val.flag;
        UnityHelper.GetObject(transform, "Selected").SetActive(val.isSelected);
    }

    private void OnClick()
    {
        if (eventHandler != null && mData != null)
        {
            eventHandler("Select", mData);
        }
    }
}
