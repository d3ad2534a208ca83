/*
 * Shows one stone's details in a single shared popup. The first Show loads the prefab,
 * instantiates it and hands it to PopupManager; every Show then sets the check flag, the
 * StoneValue and the handler on that instance. CommitData looks up the stone's table row and fills
 * the name, the level, the attribute lines with their caps, and the tips. Identify and Replace
 * pass the stone on through onTrigger and then destroy the popup; Close only destroys it, and Hide
 * also forgets the shared instance.
 */
using DALDELOR.File.XmlTable;
using UnityEngine;

public class StonePopup : UIScriptBehaviour
{
    private UILabel mName;
    private UILabel mLevel;
    private UILabel mAttribute;
    private UILabel mTips;
    private UIStoneIconRender mRender;
    /// <summary>
    /// When true the popup is read-only: Start hides Identify and Replace, and CommitData hides the
    /// tips. Show sets it just after instantiating and before Start runs, so Start sees the value.
    /// </summary>
    private bool mIsCheck;

    private static StonePopup mInstance = null;

    protected override void Start()
    {
        this.mName = UnityHelper.GetLabel(this.transform, "Name");
        this.mLevel = UnityHelper.GetLabel(this.transform, "Level");
        this.mAttribute = UnityHelper.GetLabel(this.transform, "Attribute");
        this.mTips = UnityHelper.GetLabel(this.transform, "Tips");

        this.mRender = UnityHelper.Get<UIStoneIconRender>(this.transform, "IconRender");

        UIButton identify = UnityHelper.GetButton(this.transform, "Identify");
        UIButton replace = UnityHelper.GetButton(this.transform, "Replace");
        UIButton close = UnityHelper.GetButton(this.transform, "Close");

        EventDelegate.Add(identify.onClick, OnClickIdentify);
        EventDelegate.Add(replace.onClick, OnClickReplace);
        EventDelegate.Add(close.onClick, OnClickClose);

        identify.gameObject.SetActive(!this.mIsCheck);
        replace.gameObject.SetActive(!this.mIsCheck);
        base.Start();
    }

    protected override void CommitData()
    {
        StoneValue value = this.mData as StoneValue;
        if (value != null)
        {
            XmlFushi fushi = XmlModel.Get<XmlFushi>(value.item_id);
            if (fushi == null) return;

            this.mRender.Data = value;
            this.mName.text = fushi.name;
            this.mName.color = ColorConfig.GetColor(fushi.quality);
            this.mLevel.text = "+" + value.level;

            // Puts the level label at the name's position shifted right by half the name's width,
            // e.g. a name at x 0 with width 120 puts the level at x 60.
            Vector3 v3 = this.mName.transform.localPosition;
            v3.x += this.mName.width / 2f;
            this.mLevel.transform.localPosition = v3;

            string text = string.Empty;
            for (int i = 0; i < value.wash_add.Length; i++)
            {
                int type = value.wash_add[i].type;
                float number = value.wash_add[i].value / value.wash_add[i].cu;
                XmlNumericBaseCell numeric = XmlModel.Get<XmlNumericBaseCell>(type);
                if (numeric == null) continue;

                // Lines are joined with newlines; a stat with no table row is skipped and adds no
                // line.
                if (text != string.Empty) text += "\n";
                text += numeric.display + "+" + number;
                if (numeric.num_type == 2) text += "%";

                // Adds the cap from the row's stat_max in green NGUI colour markup, but only when
                // that string lists this stat.
                string maxString = GetMaxString(type, fushi.stat_max);
                if (maxString != string.Empty)
                {
                    text += " [00ff00](Max" + maxString + ")[-]";
                }
            }
            this.mAttribute.text = text;

            float y = this.mAttribute.transform.localPosition.y;
            // The tips go one label height lower when there is any attribute text, always at x 70.
            if (text != string.Empty) y -= this.mAttribute.height;
            this.mTips.gameObject.SetActive(value.is_can == 1 && !this.mIsCheck);
            this.mTips.transform.localPosition = new Vector3(70, y, 0);
        }
    }

    /// <summary>
    /// Reads maxArgs as '|'-separated 'type,value' pairs and returns the value text of the first
    /// pair whose type matches, e.g. '3,50|5,10' with type 5 gives '10'. Parts with fewer than two
    /// fields are skipped, a non-numeric type makes int.Parse throw, and no match gives an empty
    /// string.
    /// </summary>
    private string GetMaxString(int type, string maxArgs)
    {
        string[] maxArray = maxArgs.Split('|');
        for (int i = 0; i < maxArray.Length; ++i)
        {
            string[] temp = maxArray[i].Split(',');
            if (temp.Length < 2) continue;
            int attType = int.Parse(temp[0]);
            if (attType == type) return temp[1];
        }
        return string.Empty;
    }

    private void OnClickIdentify()
    {
        if (this.onTrigger != null)
        {
            this.onTrigger("ShowIdentifyStone", this.mData);
        }
        this.OnClickClose();
    }

    private void OnClickReplace()
    {
        if (this.onTrigger != null)
        {
            this.onTrigger("ShowListPopup", this.mData);
        }
        this.OnClickClose();
    }

    private void OnClickClose()
    {
        Destroy(this.gameObject);
    }

    public static void Show(StoneValue value, bool isCheck = false, TypeEventHandler handler = null)
    {
        if (StonePopup.mInstance == null)
        {
            GameObject prefab = AssetManager.LoadAtModule("StonePopup", "Stone");
            GameObject gameObject = Instantiate(prefab) as GameObject;
            PopupManager.AddPopup(gameObject);
            mInstance = gameObject.GetComponent<StonePopup>();
        }

        mInstance.mIsCheck = isCheck;
        mInstance.Data = value;
        mInstance.onTrigger = handler;
    }

    public static void Hide()
    {
        if (StonePopup.mInstance != null)
        {
            StonePopup.mInstance.OnClickClose();
            StonePopup.mInstance = null;
        }
    }
}
