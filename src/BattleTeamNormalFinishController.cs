/*
 * Fills the end-of-battle panel from a BattleTeamRewardValue: a victory or defeat title with its
 * sound, a grid of reward items and a summary line. Start stops the current music and looks up the
 * child widgets. CommitData picks the title and fills the grid from the data. The two buttons pass
 * that same data back through eventHandler as "FinishReport" or "FinishConfirm".
 */
using UnityEngine;

public class BattleTeamNormalFinishController : UIItemRenderer
{
    private GameObject mLight;
    private UISprite mTitle;
    private UILabel mLabel;
    private UIGrid mSpoilsGrid;
    private GameObject mItemPrefab;

    protected override void Start()
    {
        // 停止播放音乐
        AudioManager.GetInstance().StopMusic();
        // 加载物品框
        mItemPrefab = AssetManager.LoadAtControls("GoodsItemRenderer");

        mTitle = UnityHelper.GetSprite(transform, "Background/Title");
        mLight = UnityHelper.GetObject(transform, "Background/Light");
        mLabel = UnityHelper.GetLabel(transform, "Label");
        mSpoilsGrid = UnityHelper.Get<UIGrid>(transform, "Spoils/ScrollView/Grid");

        UIButton replayButton = UnityHelper.GetButton(transform, "Report");
        UIButton confirmButton = UnityHelper.GetButton(transform, "Confirm");
        EventDelegate.Add(replayButton.onClick, OnClickReport);
        EventDelegate.Add(confirmButton.onClick, OnClickConfirm);

        base.Start();
    }
    protected override void CommitData()
    {
        // Data of any other type is ignored, and the panel stays as it was.
        BattleTeamRewardValue newData = mData as BattleTeamRewardValue;
        if (newData != null)
        {
            InitTitle(newData.result);
            InitData(newData);
        }
    }
    private UIGoodsItemRenderer CreateRewardItem(Transform parent)
    {
        GameObject go = Instantiate(mItemPrefab) as GameObject;
        go.transform.SetParent(parent);
        go.transform.localScale = Vector3.one;
        return go.GetComponent<UIGoodsItemRenderer>();
    }
    /// <summary>
    /// Victory shows the title's "Sprite" child, spawns an effect under the title and turns the
    /// light on, while defeat only hides the light. Both cases then set the title atlas and sprite
    /// and play the matching sound.
    /// </summary>
    private void InitTitle(BattleResult result)
    {
        UIAtlas atlas = null;
        string sound = null;
        if (result == BattleResult.Victory)
        {
            atlas = AssetManager.Load<UIAtlas>(AssetURI.GetUIEffectsPath("BattleVictory"));

            // 创建胜利面板
            UISprite part = UnityHelper.GetSprite(mTitle, "Sprite");
            part.gameObject.SetActive(true);
            part.atlas = atlas;
            part.spriteName = "single";

            // 加载爆炸动画
            GameObject bomb = AssetManager.Load(AssetURI.GetEffectPath("130123"));
            GameObject slave = Instantiate(bomb) as GameObject;
            slave.transform.parent = mTitle.transform;
            slave.transform.localScale = Vector3.one;
            slave.transform.localPosition = new Vector3(-8, -48);

            mLight.SetActive(true);

            sound = "gamewon";

            UIAnimation animation = slave.GetComponent<UIAnimation>();
            animation.depth = 3;
            // Each time the effect animation finishes, it is replayed after a one-second delay, so
            // it loops for as long as the effect object exists.
            animation.onFinished = delegate ()
            {
                UIDelayCall.Begin(slave, 1.0f, animation.Play);
            };
        }
        else
        {
            mLight.SetActive(false);
            atlas = AssetManager.Load<UIAtlas>(AssetURI.GetUIEffectsPath("BattleDefeat"));

            sound = "gameover";
        }

        mTitle.atlas = atlas;
        mTitle.spriteName = "0000000";

        AudioManager.GetInstance().PlaySound(sound);
    }
    private void InitData(BattleTeamRewardValue val)
    {
        for (int i=0; i< val.rewards.Count; ++i)
        {
            // Entries whose ToValue gives null get no item. The grid is repositioned once, after
            // all items are added.
            object data = val.rewards[i].ToValue();
            if (data != null)
            {
                UIGoodsItemRenderer renderer = CreateRewardItem(mSpoilsGrid.transform);
                renderer.Data = data;
            }
        }
        mSpoilsGrid.Reposition();

        // The text is gold for a victory and white for a defeat.
        if (val.result == BattleResult.Victory)
        {
            mLabel.text = "After the battle you received the following trophies.：";
            mLabel.color = new Color(1.0f, 0.9f, 0);
        }
        else
        {
            mLabel.text = "Failed the loot... You have some accidental trophies.。";
            mLabel.color = new Color(1, 1, 1);
        }
    }
    private void OnClickReport()
    {
        if (eventHandler != null)
        {
            eventHandler("FinishReport", mData);
        }
    }
    private void OnClickConfirm()
    {
        if (eventHandler != null)
        {
            eventHandler("FinishConfirm", mData);
        }
    }
}
