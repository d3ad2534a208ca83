/*
 * Copies the before and after texts of a LvUpChangeValue into two labels.
 */
using UnityEngine;

public class UILvUpChangeItemRenderer:UIItemRenderer
{
    public UILabel lvUpAfterLabel;
    public UILabel lvUpBeforeLabel;

    protected override void CommitData()
    {
        if (mData!=null)
        {
            LvUpChangeValue value = mData as LvUpChangeValue;
            lvUpAfterLabel.text = value.afterStr;
            lvUpBeforeLabel.text = value.beforeStr;
        }
    }

}
