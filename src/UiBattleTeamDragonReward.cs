/*
 * Pops up a single reward item, or an empty notice. When the data is a ResourceValue whose id is
 * in the resource config, the GetItem part shows its icon and a label of the name, a line break,
 * then "X" and the count; e.g. a count of 3 ends in "X3". Anything else, including null data or an
 * unknown id, shows the NoItem part instead. Both buttons destroy the panel.
 */
using UnityEngine;

public class UIBattleTeamDragonReward : UIScriptBehaviour
{
    private GameObject mNoItem;
    private GameObject mGetItem;
    private UISprite mIcon;
    private UILabel mNumber;
    protected override void Start()
    {
        mNoItem = UnityHelper.GetObject(transform, "NoItem");
        mGetItem = UnityHelper.GetObject(transform, "GetItem");

        mIcon = UnityHelper.GetSprite(mGetItem, "Icon");
        mNumber = UnityHelper.GetLabel(mGetItem, "Number");

        UIButton button = UnityHelper.GetButton(transform, "Confirm");
        UIButton button2 = UnityHelper.GetButton(transform, "Close");
        EventDelegate.Add(button.onClick, OnClickClose);
        EventDelegate.Add(button2.onClick, OnClickClose);

        base.Start();
    }
    protected override void CommitData()
    {
        ResourceValue item = mData as ResourceValue;
        if (item != null)
        {
            XmlResourceBaseCell val = XmlModel.Get<XmlResourceBaseCell>(item.id);
            if (val != null)
            {
                mNoItem.SetActive(false);
                mGetItem.SetActive(true);

                mIcon.spriteName = val.head_icon;
                mNumber.text = val.name + "\nX" + item.num;

                return;
            }
        }

        mNoItem.SetActive(true);
        mGetItem.SetActive(false);
    }
    private void OnClickClose()
    {
        Destroy(gameObject);
    }
}
