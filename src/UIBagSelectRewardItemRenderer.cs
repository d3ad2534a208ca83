/*
 * Shows one reward choice as a goods icon with a checkbox. Start builds a goods-item child under
 * this row and hides that child's name label. CommitData turns the reward text into a
 * ResourceValue for the child. Checkbox changes update the data's isSelected and raise
 * "SelectReward" for the owning window.
 */
using UnityEngine;

/// <summary>
/// 背包选择奖励条目
/// </summary>
public class UIBagSelectRewardItemRenderer : UIItemRenderer
{
    public bool isSelected;
    private UIGoodsItemRenderer mGoodsItemRenderer;
    private UIToggle mCheckBox;
    private UILabel mName;

    protected override void Start()
    {
        GameObject asset = AssetManager.LoadAtModule("GoodsItemRenderer", "Controls");
        GameObject goodsItem = Instantiate(asset) as GameObject;
        goodsItem.transform.parent = transform;
        goodsItem.transform.localScale = Vector3.one;
        goodsItem.transform.localPosition = Vector3.zero;

        mGoodsItemRenderer = goodsItem.GetComponent<UIGoodsItemRenderer>();
        mName = UnityHelper.GetLabel(goodsItem, "Name");
        mName.gameObject.SetActive(false);
        mCheckBox = UnityHelper.Get<UIToggle>(this.transform, "CheckBox");

        EventDelegate.Add(mCheckBox.onChange, OnChange);

        base.Start();
    }

    private void OnChange()
    {
        BagSelectRewardItemValue value = (BagSelectRewardItemValue)mData;
        if (value != null)
        {
            value.isSelected = mCheckBox.value;
        }

        if (eventHandler != null)
        {
            eventHandler("SelectReward", mData);
        }
    }

    private void OnClickItem(string type, object data)
    {
        // Only goods-icon clicks that carry data open the item details.
        if (type == "clickGoodsItem" && data != null)
        {
            UIGoodsItemRenderer.ShowItem(data);
        }
    }

    protected override void CommitData()
    {
        if (mData != null)
        {
            BagSelectRewardItemValue item = (BagSelectRewardItemValue)mData;
            ResourceValue resource = new ResourceValue();
            // Reward text is three comma-separated integers in bid, id, num order; for example
            // "2,1001,5" gives bid 2, id 1001 and num 5. Fewer than three parts, or a non-numeric
            // part, makes the parsing below throw.
            string[] splits = item.reward.Split(',');
            resource.bid = int.Parse(splits[0]);
            resource.id = int.Parse(splits[1]);
            resource.num = int.Parse(splits[2]);

            mGoodsItemRenderer.Data = resource.ToValueByBID();
            mGoodsItemRenderer.eventHandler = OnClickItem;

            mCheckBox.value = item.isSelected;
        }
    }
}
