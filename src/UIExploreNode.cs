/*
 * Shows one exploration area. Start finds the labels and two item lists, and CommitData fills them
 * from the bound ExploreNodeValue and that area's XmlExploreArea record. Both lists share one item
 * renderer prefab and one click handler, so tapping any drop item opens the same item view.
 * Explore passes the bound data on through onTrigger as "ClickStart", and Close just hides the
 * panel.
 */
using System;

public class UIExploreNode : UIScriptBehaviour
{
    UILabel mName;
    UILabel mAbility;
    UILabel mPoint;
    UIListLayout mBossOutput;
    UIListLayout mAreaOutput;

    protected override void Start()
    {
        mName = UnityHelper.GetLabel(this.transform, "Name");
        mAbility = UnityHelper.GetLabel(this.transform, "Ability");
        mPoint = UnityHelper.GetLabel(this.transform, "Point");
        mBossOutput = UnityHelper.Get<UIListLayout>(this.transform, "BossOutput/ScrollView/Layout");
        mAreaOutput = UnityHelper.Get<UIListLayout>(this.transform, "AreaOutput/ScrollView/Layout");

        // The prefab is loaded once and given to both lists, so boss drops and area drops render
        // identically.
        UnityEngine.GameObject go = AssetManager.LoadAtControls("GoodsItemRenderer");
        mBossOutput.ItemRenderer = go;
        mAreaOutput.ItemRenderer = go;
        mBossOutput.EventHandler = onClickRender;
        mAreaOutput.EventHandler = onClickRender;

        UIButton ExploreButton = UnityHelper.GetButton(this.transform, "Explore");
        UIButton CloseButton = UnityHelper.GetButton(this.transform, "Close");
        EventDelegate.Add(ExploreButton.onClick, OnClickExplore);
        EventDelegate.Add(CloseButton.onClick, OnClickClose);

        base.Start();
    }

	protected override void CommitData()
	{
        // Data of any other type, or an area id with no XmlExploreArea record, leaves the previous
        // text and lists unchanged.
        ExploreNodeValue value = mData as ExploreNodeValue;
        if (value != null)
        {
            XmlExploreArea xml = XmlModel.Get<XmlExploreArea>(value.area_id);
            if (xml == null) return;

            mName.text = xml.name;
            mAbility.text = "Recommended Power:[00ff00] " + xml.fighting_adv;
            mPoint.text = "Your region BOSS Battle Score:[ff0000] " + value.wb + "[-] PVP Battle Score:[ff0000] " + value.wpvp + "[-]";

            ListCollection list = new ListCollection();
            // Drop strings hold '|'-separated "bid,id,num" entries. Entries with fewer than three
            // fields are skipped and extra fields are ignored, so "1,2,3|4,5" yields one item with
            // bid 1, id 2 and num 3. A non-numeric field makes int.Parse throw.
            string[] strArray = xml.boss_dropshow.Split('|');
            for (int i = 0; i < strArray.Length; i++)
            {
                string[] strArray1 = strArray[i].Split(',');
                if (strArray1.Length < 3) continue;
                ResourceValue res = new ResourceValue();           
                res.bid = int.Parse(strArray1[0]);
                res.id = int.Parse(strArray1[1]);
                res.num = int.Parse(strArray1[2]);
                list.Add(res.ToValueByBID());                
            }
            mBossOutput.DataProvider = list;

            // A new collection is built here rather than reusing list, which the boss list was
            // just given.
            list = new ListCollection();
            strArray = xml.explore_dropshow.Split('|');
            for (int i = 0; i < strArray.Length; i++)
            {
                string[] strArray1 = strArray[i].Split(',');
                if (strArray1.Length < 3) continue;
                ResourceValue res = new ResourceValue();
                res.bid = int.Parse(strArray1[0]);
                res.id = int.Parse(strArray1[1]);
                res.num = int.Parse(strArray1[2]);
                list.Add(res.ToValueByBID());                
            }
            mAreaOutput.DataProvider = list;
        }
	}

    void onClickRender(string type, object data)
    {
        UIGoodsItemRenderer.ShowItem(data);
    }

    private void OnClickExplore()
    {
        // Nothing happens if no listener is attached.
        if(onTrigger != null)
        {
            onTrigger("ClickStart", mData);
        }
    }

    private void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }
}
