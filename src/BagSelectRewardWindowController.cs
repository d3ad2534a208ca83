/*
 * Shows a popup that lets the player pick one reward from an item's preview list and then use the
 * item with that choice. Setting Data stores the item and calls InvalidNow. CommitData splits the
 * item definition's preview text on '|' and spawns one renderer per entry, filling the top grid
 * first and putting entries past the fourth into the bottom grid. Each renderer reports checkbox
 * changes through OnChange, which keeps the checkboxes exclusive and remembers the last entry
 * touched. OnConfirm sends that entry's index to the bag model, and both buttons end in OnClose,
 * which removes the spawned rows and hides the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagSelectRewardWindowController : UIAutoCommitBehaviour
{
    private DirectValue mData;
    private UIButton mConfirm;
    private UIButton mCancel;

    private UIGrid mGridTop;
    private UIGrid mGridBottom;

    private UISprite mBackground;

    /// <summary>
    /// Spawned row objects and their renderers; CommitData appends to both on each entry, and
    /// OnClose clears them together.
    /// </summary>
    private List<GameObject> mSelectRewards;
    private List<UIBagSelectRewardItemRenderer> mSelectRewardItems;
    /// <summary>
    /// Last entry reported by a checkbox change, even when that change unchecked it; OnConfirm
    /// accepts it only while its isSelected is true.
    /// </summary>
    private BagSelectRewardItemValue mSelectedReward;

    private BagModel mModel;

    protected override void Start()
    {
        InitView();
        InitEvent();
        base.Start();
    }

    private void InitView()
    {
        mConfirm = UnityHelper.GetButton(transform, "Background/Confirm");
        mCancel = UnityHelper.GetButton(transform, "Background/Cancel");

        mGridTop = UnityHelper.Get<UIGrid>(transform, "Background/GridTop");
        mGridBottom = UnityHelper.Get<UIGrid>(transform, "Background/GridBottom");

        mBackground = UnityHelper.GetSprite(transform, "Background");

        mSelectRewards = new List<GameObject>();
        mSelectRewardItems = new List<UIBagSelectRewardItemRenderer>();
    }

    private void InitEvent()
    {
        mModel = ModelManager.GetModel<BagModel>();

        if (mConfirm == null || mCancel == null)
            return;

        EventDelegate.Add(mConfirm.onClick, OnConfirm);
        EventDelegate.Add(mCancel.onClick, OnCancel);
    }

    protected override void CommitData()
    {
        // Nothing is built until Data has been assigned.
        if (mData == null) return;

        XmlItemDirect xmlItem = XmlModel.Get<XmlItemDirect>(mData.item_id);
        string[] rewards = xmlItem.preview.Split('|');

        GameObject asset = AssetManager.LoadAtModule("BagSelectRewardItemRenderer", "Bag");

        // Four or fewer entries fit in one row, so the frame is shorter and the buttons sit
        // higher. A preview with six entries takes the other branch instead: indices 0 to 3 go to
        // the top grid and 4 to 5 to the bottom grid.
        if (rewards.Length <= 4)
        {
            mBackground.height = 356;
            mBackground.transform.localPosition = new Vector3(-2, 200, 0);

            mCancel.gameObject.transform.localPosition = new Vector3(-150, -300, 0);
            mConfirm.gameObject.transform.localPosition = new Vector3(150, -300, 0);

            for (int i = 0; i < rewards.Length; i++)
            {
                GameObject resourceObject = Instantiate(asset) as GameObject;
                resourceObject.transform.parent = mGridTop.transform;
                resourceObject.transform.localScale = Vector3.one;

                UIBagSelectRewardItemRenderer item = resourceObject.GetComponent<UIBagSelectRewardItemRenderer>();

                BagSelectRewardItemValue rewardValue = new BagSelectRewardItemValue();
                rewardValue.reward = rewards[i];
                rewardValue.isSelected = false;
                // inkey is the entry's position in the split preview text, and it is the value
                // later sent to DoUseDirect.
                rewardValue.inkey = i;
                item.Data = rewardValue;
                item.eventHandler = OnChange;

                mSelectRewardItems.Add(item);
                mSelectRewards.Add(resourceObject);
            }

            mGridTop.Reposition();
        }
        else
        {
            mBackground.height = 550;
            mBackground.transform.localPosition = new Vector3(-2, 265, 0);

            mCancel.gameObject.transform.localPosition = new Vector3(-150, -486, 0);
            mConfirm.gameObject.transform.localPosition = new Vector3(150, -486, 0);

            for (int i = 0; i < 4; i++)
            {
                GameObject resourceObject = Instantiate(asset) as GameObject;
                resourceObject.transform.parent = mGridTop.transform;
                resourceObject.transform.localScale = Vector3.one;

                UIBagSelectRewardItemRenderer item = resourceObject.GetComponent<UIBagSelectRewardItemRenderer>();

                BagSelectRewardItemValue rewardValue = new BagSelectRewardItemValue();
                rewardValue.reward = rewards[i];
                rewardValue.isSelected = false;
                rewardValue.inkey = i;
                item.Data = rewardValue;
                item.eventHandler = OnChange;

                mSelectRewards.Add(resourceObject);
                mSelectRewardItems.Add(item);
            }

            // Indices continue from 4, so each inkey still matches the entry's position in the
            // preview list.
            for (int i = 4; i < rewards.Length; i++)
            {
                GameObject resourceObject = Instantiate(asset) as GameObject;
                resourceObject.transform.parent = mGridBottom.transform;
                resourceObject.transform.localScale = Vector3.one;

                UIBagSelectRewardItemRenderer item = resourceObject.GetComponent<UIBagSelectRewardItemRenderer>();

                BagSelectRewardItemValue rewardValue = new BagSelectRewardItemValue();
                rewardValue.reward = rewards[i];
                rewardValue.isSelected = false;
                rewardValue.inkey = i;
                item.Data = rewardValue;
                item.eventHandler = OnChange;

                mSelectRewards.Add(resourceObject);
                mSelectRewardItems.Add(item);
            }

            mGridTop.Reposition();
            mGridBottom.Reposition();
        }
    }

    private void OnChange(string type, object data)
    {
        // Other event types from the rows are ignored.
        if (type == "SelectReward")
        {
            BagSelectRewardItemValue reward = data as BagSelectRewardItemValue;
            mSelectedReward = reward;

            // Unchecking only records the entry; the other checkboxes are left as they are.
            if (reward.isSelected == false)
                return;

            for (int i = 0; i < mSelectRewardItems.Count; i++)
            {
                BagSelectRewardItemValue itemData = mSelectRewardItems[i].Data as BagSelectRewardItemValue;

                // Rows are matched by reward text, so the clicked row stays checked and every
                // other row is unchecked. If two entries had identical text, both would end up
                // checked, while the index used on confirm remains that of the clicked row.
                if (reward.reward == itemData.reward)
                {
                    itemData.isSelected = true;
                    if (mSelectedReward == null)
                    {
                        mSelectedReward = new BagSelectRewardItemValue();
                    }
                }
                else
                {
                    itemData.isSelected = false;
                }

                mSelectRewardItems[i].Data = itemData;
            }
        }
    }

    private void OnConfirm()
    {
        if (mSelectedReward == null || mSelectedReward.isSelected == false)
        {
            LabelAlert.Show("Please choose a reward.");
            return;
        }

        // Uses one of the item identified by etid, passing the chosen entry's index in the preview
        // list.
        mModel.DoUseDirect(mData.etid, 1, mSelectedReward.inkey);
        OnClose();
    }

    private void OnCancel()
    {
        OnClose();
    }

    private void OnClose()
    {
        // CommitData only appends, so the rows must be destroyed and both lists cleared here
        // before the window can be filled again.
        for (int i = 0; i < mSelectRewards.Count; i++)
        {
            Destroy(mSelectRewards[i].gameObject);
        }

        mGridTop.Reposition();
        mGridBottom.Reposition();

        mSelectRewards.Clear();
        mSelectRewardItems.Clear();
        // Clearing the selection stops a later opening from confirming a choice made in an earlier
        // one.
        mSelectedReward = null;

        gameObject.SetActive(false);
    }

    public DirectValue Data
    {
        set
        {
            mData = value;
            InvalidNow();
        }
    }
}
