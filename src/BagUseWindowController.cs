/*
 * Shows a dialog for using some quantity of one bag item. Start finds the labels, input and
 * buttons by child path and wires their events. Assigning Data marks the window invalid so that
 * CommitData refills the labels and resets the count. The count is kept only as text in the input:
 * the step buttons parse it and rewrite it, OnChange clamps it to 1..mMax, and Confirm sends the
 * parsed count to the bag model's DoUseDirect before hiding the window.
 */
using System;
using UnityEngine;

public class BagUseWindowController : UIAutoCommitBehaviour
{
    UILabel mNumber;
    UILabel mName;
    UIInput mInput;

    /// <summary>
    /// Upper bound on the count: the owned amount capped at 10, and lowered further to the owned
    /// amount of the required item when one is set; e.g. owning 25 with 4 of the required item
    /// gives 4.
    /// </summary>
    int mMax;

    DirectValue mData;

    BagModel mModel;

    protected override void Start()
    {
        mModel = ModelManager.GetModel<BagModel>();

        mNumber = UnityHelper.GetLabel(transform, "Form/Number");
        mName = UnityHelper.GetLabel(transform, "Form/Name");
        mInput = UnityHelper.Get<UIInput>(transform, "Form/Input");

        UIButton reduce = UnityHelper.GetButton(transform, "Form/Reduce");
        UIButton reduce10 = UnityHelper.GetButton(transform, "Form/Reduce10");
        UIButton increase = UnityHelper.GetButton(transform, "Form/Increase");
        UIButton increase10 = UnityHelper.GetButton(transform, "Form/Increase10");
        UIButton confirm = UnityHelper.GetButton(transform, "Confirm");
        UIButton cancel = UnityHelper.GetButton(transform, "Cancel");
        UIButton close = UnityHelper.GetButton(transform, "Close");

        EventDelegate.Add(mInput.onChange, OnChange);
        EventDelegate.Add(reduce.onClick, OnReduce);
        EventDelegate.Add(reduce10.onClick, OnReduce10);
        EventDelegate.Add(increase.onClick, OnIncrease);
        EventDelegate.Add(increase10.onClick, OnIncrease10);
        EventDelegate.Add(confirm.onClick, OnConfirm);
        EventDelegate.Add(cancel.onClick, OnCancel);
        EventDelegate.Add(close.onClick, OnClose);

        base.Start();
    }

    protected override void CommitData()
    {
        if (mData != null) {
            XmlItemDirect item = XmlModel.Get<XmlItemDirect>(mData.item_id);
            mNumber.text = "Own  [ffff00]" + mData.num + "[-] ";
            mName.text = item.name;
            // Each refresh resets the count to 1.
            mInput.value = "1";
            mMax = Mathf.Min(mData.num, 10);

            if (item.need_item != 0) {
                GlobalModel globalModel = ModelManager.GetModel<GlobalModel>();
                DirectValue needItem = globalModel.GetDirectByID(item.need_item);
                // If the required item is not found, the cap stays at min(owned, 10).
                if (needItem != null) {
                    mMax = Mathf.Min(needItem.num, mMax);
                }
            }
        }
    }

    void OnChange()
    {
        int num = 0;
        // Text that does not parse leaves num at 0, which the clamp raises to 1; e.g. "abc"
        // becomes "1", and "50" with mMax 10 becomes "10".
        Int32.TryParse(mInput.value, out num);
        mInput.value = Mathf.Max(Mathf.Min(num, mMax), 1).ToString();
    }

    void OnReduce()
    {
        // Int32.Parse expects the input to hold numeric text here.
        int num = Int32.Parse(mInput.value);
        num -= 1;
        mInput.value = num.ToString();
    }

    void OnReduce10()
    {
        int num = Int32.Parse(mInput.value);
        num -= 10;
        mInput.value = num.ToString();
    }

    void OnIncrease()
    {
        int num = Int32.Parse(mInput.value);
        num += 1;
        mInput.value = num.ToString();
    }

    void OnIncrease10()
    {
        int num = Int32.Parse(mInput.value);
        num += 10;
        mInput.value = num.ToString();
    }

    void OnConfirm()
    {
        int num = Int32.Parse(mInput.value);
        mModel.DoUseDirect(mData.etid, num, 0);
        OnClose();
    }

    void OnCancel()
    {
        OnClose();
    }

    void OnClose()
    {
        gameObject.SetActive(false);
    }

    public DirectValue Data
    {
        set {
            mData = value;
            InvalidNow();
        }
    }
}
