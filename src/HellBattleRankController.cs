/*
 * Sets up a popup listing battle ranks: Start wires the close button, list renderer and labels,
 * then CommitData fills the list from mData's "hell_list" and shows the player's own rank from
 * "self_order". CommitData uses fields that only Start assigns, so Start must run first.
 */
using System.Collections.Generic;

public class HellBattleRankController: UIScriptBehaviour {
    private UIButton mBtnClose;
    
    private UIPanel mPnlReward;
    private UIListContent mListContent;
    
    private ListCollection mListCollection;

    private UILabel mLblDesc;

    private UILabel mLblName;

    protected override void Start() {
        UISprite tmpUIUiMaterialBg = UnityHelper.GetSprite(transform, "Background");
        // Stretches the background to the full screen height.
        tmpUIUiMaterialBg.height = (int)Config.RealHeight;
        
        mBtnClose = UnityHelper.Get<UIButton>(transform,"Popup/BtnClose");
        EventDelegate.Add(mBtnClose.onClick,new EventDelegate.Callback(OnClickClose));
        
        mPnlReward = UnityHelper.Get<UIPanel>(transform,"Popup/ScrollView");
        mListContent = mPnlReward.GetComponentInChildren<UIListContent>();
        mListContent.ItemRenderer = AssetManager.LoadAtModule("HellBattleRankItemRenderer", "HellBattle");
        mListContent.itemSize = 150;
        mListContent.childrenCount = 6;

        mLblDesc = UnityHelper.GetLabel(transform,"Popup/LabelDesc");
        mLblDesc.text = "[00ff9e]Yesterday's top 20 players will receive extra rewards.";
        mLblDesc.MakePixelPerfect();

        mLblName = UnityHelper.GetLabel(transform,"Popup/LabelName");
        mLblName.text = string.Empty;

        mListCollection = new ListCollection();
        base.Start();
    }
    
    private void OnClickClose() {
        // Only hides the popup, so its objects stay in place for reuse.
        gameObject.SetActive(false);
    }

    protected override void CommitData() {
        ASObject asObject = (ASObject)mData;
        List<HellBattleRankVO> list = ObjectHelper.Get<List<HellBattleRankVO>>(asObject["hell_list"]);
        // Clearing first keeps repeated CommitData calls from stacking old rows.
        mListCollection.Clear();
        foreach (var rankVo in list) {
            mListCollection.Add(rankVo);
        }
        mListContent.DataProvider = mListCollection;

        var selfOrder = (int)asObject["self_order"];
        // Only a positive order counts as ranked, so 3 shows "Your Rankings：3" while 0 shows "Not
        // ranked".
        if (selfOrder > 0) {
            mLblName.text = "Your Rankings：" + selfOrder;
        } else {
            mLblName.text = "Your Rankings：Not ranked";
        }
        mLblName.MakePixelPerfect();
    }
}
