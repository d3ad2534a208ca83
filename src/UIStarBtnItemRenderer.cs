/*
 * Shows a quality button: its label is the entry's quality, and the Select sprite mirrors the
 * entry's select flag. A click flips that flag on the entry, updates the sprite at once and sends
 * Select_star with the entry through eventHandler.
 */
using UnityEngine;

public class UIStarBtnItemRenderer : UIItemRenderer
{
    public UIButton blueBtn;
    protected UILabel mBlueBtnLabel;
    public UISprite Select;

    protected override void Start()
    {
        mBlueBtnLabel = blueBtn.GetComponentInChildren<UILabel>();
        EventDelegate.Add(blueBtn.onClick,OnBlueBtn);
        base.Start();
    }

    protected override void CommitData()
    {
        StarBtnValue value = mData as StarBtnValue;
        if (value!=null)
        {
            mBlueBtnLabel.text = value.quality.ToString();
            if (value.select)
            {
                Select.gameObject.SetActive(true); 
            }
            else
            {
                Select.gameObject.SetActive(false);
            }
        }
    }

    private void OnBlueBtn()
    {
        AudioManager.PlayButtonSound();
        StarBtnValue value = mData as StarBtnValue;
        // The flag is changed on the data object itself, so the list that owns it sees the new
        // state.
        if (value.select)
        {
            value.select = false;
            Select.gameObject.SetActive(false);
        }
        else
        {
            value.select = true;
            Select.gameObject.SetActive(true);
        }
        eventHandler("Select_star", value);
    }

}
