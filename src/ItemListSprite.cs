/*
 * Lays out an ItemValue array as a clipped grid of rows. Setting Data stores the array and calls
 * CommitData immediately. CommitData sizes the scroll view's clip region and the background from
 * displayRow and displayNum, splits the array into rows of displayNum entries, and hands those
 * rows to mListContent. Start loads the ItemListItemRenderers prefab as the row renderer and sets
 * an empty event handler.
 */
using UnityEngine;
using bbproto;

public class ItemListSprite : MonoBehaviour {

    public UISprite background;
    public UIPanel scrollView;
    public UISprite titleBackground;
    public UILabel titleLabel;
    public UIListContent mListContent;

    public int displayRow = 3;  //三行显示
    public int displayNum = 4;  //显示几个
    public string title = string.Empty;
    public bool isTitle = true;

    private object mData;

    void Awake() {

    }
    void Start() {
        mListContent.ItemRenderer = AssetManager.LoadAtModule("ItemListItemRenderers", "Dungeon");
        mListContent.eventHandler = OnTriggerEvent;
    }
    public void CommitData() {
        if (mData != null) {
            if (isTitle) {
                titleBackground.gameObject.SetActive(true);
                titleLabel.text = title;
            } else {
                titleBackground.gameObject.SetActive(false);
            }
            // 此处写入scroll view的 clip range 
            Vector4 clipRange = new Vector4();
            Vector4 panelClipRange = scrollView.baseClipRegion; //分别为x/y/Width/Height

            clipRange.x = panelClipRange.x;
            // The clip is sized for displayRow rows of 140 units each and shifted 67 units for
            // each row hidden out of three. For example, 3 rows give y 0 and height 420, and 1 row
            // gives y 134 and height 140.
            clipRange.y = 67 * (3 - displayRow);
            clipRange.z = panelClipRange.z;
            clipRange.w = 140 * displayRow;

            scrollView.baseClipRegion = clipRange;
            ListCollection ListC = new ListCollection();
            // Data must be an ItemValue array; any other type throws at this cast.
            ItemValue[] da = (ItemValue[])mData;
            int len = da.Length;
            // The row count is the quotient rounded up. For example, 10 items with displayNum 4
            // give rows 0, 1 and 2, and the last row holds two items and two null slots.
            for (int i = 0; i < (float)len / (float)displayNum; i++) {
                ItemValue[] daone = new ItemValue[displayNum];
                for (int j = 0; j < displayNum; j++) {
                    if ((i * displayNum + j) < len) {
                        daone[j] = da[i * displayNum + j];
                    }
                }
               ListC.Add(daone);
            }
            mListContent.DataProvider = ListC;
            // Width is 145 per column, capped at 580 from four columns up; 3 columns give 435.
            background.width = (displayNum >= 4 ? 580 : displayNum * 145);

            // Height follows the rows actually filled, limited by displayRow: 160 for one row, 310
            // for two and 450 for three. A displayRow outside 1 to 3 leaves the height unchanged.
            if (displayRow == 1) {
                background.height = 160;

            }
            else if (displayRow == 2) {
                if (len <= displayNum) {
                    background.height = 160;

                }
                else {
                    background.height = 310;
                }
            }
            else if (displayRow == 3) {
                if (len <= displayNum) {
                    background.height = 160;
                }else if(len > displayNum && len <= displayNum * 2) {
                    background.height = 310;
                }
                else {
                    background.height = 450;
                }
            }
        }
    }
    void OnTriggerEvent(string type, object data) {
    }
    public virtual object Data {
        set {
            mData = value;
            CommitData();
        }
        get { return mData; }
    }
}
