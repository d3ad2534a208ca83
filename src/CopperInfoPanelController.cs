/*
 * Shows a popup for one peach-tree slot: four info rows, a cost description and action buttons,
 * all built from a CopperPageInfoVO held in mData. Setting Data calls InvalidNow, and CommitData
 * clears and rebuilds the rows and buttons from the current slot. CommitData relies on the widgets
 * and lists that Start sets up. Each button's handler is OnClickCopper. It sends an occupy request
 * at once, or opens a confirmation Alert whose callback (OnClickSpecial or OnClickCancel) sends
 * the extend or drop request through CopperModel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CopperInfoPanelController : UIAutoCommitBehaviour
{
	private UILabel mTittle;
	private UILabel mLblDesc;
	private UIButton mBtnClose;
    private UIGrid mGrid;
    /// <summary>
    /// Holds the info row instances from the last CommitData so the next one can destroy them
    /// before building new rows.
    /// </summary>
    private List<GameObject> mGame;

    private UIGrid mGridBtn;
    /// <summary>
    /// Holds the button instances, kept for the same reason as mGame.
    /// </summary>
    private List<GameObject> mGameBtn;

    /// <summary>
    /// Cast to CopperPageInfoVO in CommitData and in every click handler.
    /// </summary>
    private object mData;
	
	public CopperInfoPanelController()
	{
	}

	protected override void Start()
	{
        // The lists are created here because CommitData reads them before adding anything.
        mGame = new List<GameObject>();
        mGameBtn = new List<GameObject>();
		this.mTittle = UnityHelper.GetLabel(this.transform, "Popup/Tittle/Label");
        this.mTittle.text = string.Empty; ;

        this.mLblDesc = UnityHelper.GetLabel(this.transform, "Popup/Desc/Label");
        this.mLblDesc.text = string.Empty;

		this.mBtnClose = UnityHelper.Get<UIButton>(this.transform, "Popup/BtnPanel/CloseBtn");
		EventDelegate.Add(this.mBtnClose.onClick, new EventDelegate.Callback(this.OnClickClose));
        this.mGridBtn = UnityHelper.Get<UIGrid>(this.transform, "Popup/GridBtn");
		this.mGrid = UnityHelper.Get<UIGrid>(this.transform, "Popup/Grid");
        // Sets the vertical spacing used for the four info rows.
        this.mGrid.cellHeight = 60;
		base.Start();
	}

    /// <summary>
    /// The ASObject passed in is the one each button got in CommitData: "type" chooses the action,
    /// and "num" is vo.gold. Every request names the slot by region_id, page_id and page_pos.
    /// </summary>
    private void OnClickCopper(string type, object data)
    {
        if (type == CopperBtnItemRenderer.ITEM_CLICK)
        {
            ASObject temp = (ASObject)data;
            string kind = (string)temp["type"];
            int num = (int)temp["num"];
            CopperModel cm = ModelManager.GetModel<CopperModel>() as CopperModel;
            ASObject param = new ASObject();
            CopperPageInfoVO vo = (CopperPageInfoVO)this.mData;
            param["region_id"] = vo.region_id;
            param["page_id"] = vo.page_id;
            param["page_pos"] = vo.page_pos;
            // Occupation needs no confirmation, so the request is sent immediately.
            if (kind == "normal")
            {
                cm.DoOccupPeentoPosRequest(param);
            }
            
            if (kind == "special")
            {
                // The confirmation callback is OnClickSpecial, which sends the request only if the
                // user confirms.
                Alert.Show("Are you sure you want to spend" + "[ffff00]" + num + "Ingot" + "[-]" + "to extend" + "[00ff00]" + "8hours" + "[-]" + "occupation time?？", "", 3u, null, this.OnClickSpecial);
            }

            if (kind == "cancel")
            {
                Alert.Show("Are you sure you want to give up this peach tree?？", "Hint", 3u, null, this.OnClickCancel);
            }
        }
    }

    /// <summary>
    /// Runs as the Alert callback and acts only when detail is 1. The parameters are rebuilt from
    /// mData at confirm time, so the request uses whichever slot is current then.
    /// </summary>
    private void OnClickSpecial(uint detail)
    {
        if (detail == 1u)
        {
            CopperModel cm = ModelManager.GetModel<CopperModel>() as CopperModel;
            ASObject param = new ASObject();
            CopperPageInfoVO vo = (CopperPageInfoVO)this.mData;
            param["region_id"] = vo.region_id;
            param["page_id"] = vo.page_id;
            param["page_pos"] = vo.page_pos;
            cm.DoOverPeentoTimeRequest(param);
        }
    }

    /// <summary>
    /// Same pattern as OnClickSpecial, but it sends the request to give up the tree.
    /// </summary>
    private void OnClickCancel(uint detail)
    {
        if (detail == 1u)
        {
            CopperModel cm = ModelManager.GetModel<CopperModel>() as CopperModel;
            ASObject param = new ASObject();
            CopperPageInfoVO vo = (CopperPageInfoVO)this.mData;
            param["region_id"] = vo.region_id;
            param["page_id"] = vo.page_id;
            param["page_pos"] = vo.page_pos;
            cm.DoDropPeentoTreeRequest(param);
        }
    }

	protected virtual void OnClickClose()
	{
		// Only hides the panel. The rows and buttons stay until the next CommitData replaces them.
		base.gameObject.SetActive(false);
	}

	protected override void CommitData()
	{
		// A null mData leaves the panel as it was.
		if (this.mData != null)
		{
            CopperPageInfoVO vo = (CopperPageInfoVO)this.mData;
            XmlPeento xml = XmlModel.Get<XmlPeento>(vo.type);

            // Destroys the previous rows first so repeated commits don't stack duplicates under
            // the grid.
            for (int i = 0; i < mGame.Count; i++)
			{
                UnityEngine.Object.Destroy(mGame[i].gameObject);
			}
			this.mGame.Clear();
			GameObject gameObject = AssetManager.LoadAtModule("CopperInfoItemRenderer", "Copper");
            // Always builds exactly four rows, and the index picks each row's title and text:
            // output, revenue, time and occupant.
            for (int i = 0; i < 4; i++)
			{
                GameObject temp = UnityEngine.Object.Instantiate(gameObject) as GameObject;
				temp.transform.parent = this.mGrid.transform;
				temp.transform.localScale = Vector3.one;
				CopperInfoItemRenderer ir = temp.GetComponent<CopperInfoItemRenderer>();
				ASObject data = new ASObject();
                if (i == 0)
                {
                    data["tittle"] = "Output";
                    data["desc"] = "[00ff00]" + xml.base_output.ToString();
                }
                if (i == 1)
                {
                    data["tittle"] = "Revenue";
                    // Example: base_output 10, base_time 4, overtime 1 gives 10 / 2.5 = 4, then 4
                    // * 4 * 2 * 60 = 1920 silver, and the label shows 4 * 2 = 8 hours.
                    double silver = xml.base_output / 2.5 * xml.base_time * (vo.overtime + 1) * 60.0;
                    data["desc"] = "[FF8A00]" + xml.base_time * (vo.overtime + 1) + "hours " + "[00ff00]" + "Estd output" + "[ffff00] " + silver + "[00ff00] " + "Silver" ;
                    
                }
                if (i == 2)
                {
                    data["tittle"] = "Time";
                    data["desc"] = vo.end_time;
                }

				if (i == 3)
				{
                    data["tittle"] = "Occupant";
                    string levelUp = string.Empty;
                    // The level tag is shown only for a positive level, so level 0 shows just a
                    // space and the nickname.
                    if (vo.level > 0)
                    {
                        levelUp = "[ffff00]" + "lv." + vo.level + "[-]";
                    }
                    data["desc"] = levelUp + " " + vo.nickname;
				}
                // Every row also receives its index and the end time.
                data["index"] = i;
                data["end"] = vo.end_time;
                ir.Data = data;
				this.mGame.Add(temp);
			}
			this.mGrid.repositionNow = true;

            this.mTittle.text = xml.info;
            this.mTittle.MakePixelPerfect();

            int region_id = vo.region_id;
            // Region 3 adds the ingot cost and the extra looting cost. That extra cost is the
            // special 99902 entry minus the normal one.
            if (region_id == 3)
            {
                this.mLblDesc.text = "Occupying peach tree in Ingot Area" + "\n" + "will cost" + "[6ecefd] " + OnCreatePageData(region_id, 99904, "normal") + " Vit" + "[-]" + "and" + "[ffff00] " + OnCreatePageData(region_id, 99902, "normal") + " Ingot" + "[-]"
                                    + "\n" + "[00ff00]" + "Every day " + XmlModel.Get<XmlPeentoPage>(region_id).special_time + " Looting peach trees" + "\n" + "will cost an extra" + "[ffff00] " + (OnCreatePageData(region_id, 99902, "sp") - OnCreatePageData(region_id, 99902, "normal")) + " Ingot";
            }
            else
            {
                this.mLblDesc.text = "Occupying the Peach Orchard will cost" + "[6ecefd] " + OnCreatePageData(region_id, 99904, "normal") + " " + "Vit";
            }
            this.mLblDesc.MakePixelPerfect();

            GameObject gameObject2 = AssetManager.LoadAtModule("CopperBtnItemRenderer", "Copper");
            for (int i = 0; i < mGameBtn.Count; i++)
			{
                UnityEngine.Object.Destroy(mGameBtn[i].gameObject);
			}
            this.mGameBtn.Clear();

		    // The current user occupies this slot, so they get manage buttons instead of an occupy
		    // button.
		    if (vo.cuser_id == GlobalModel.GetUser().id)
                {
		            
                    int num2;
                    // With overtime at 2 or more, only a centered cancel button appears. Otherwise
                    // two buttons (extend, then cancel) start from x = -110 with a top-left pivot.
                    if (vo.overtime >= 2)
        		    {
                        this.mGridBtn.transform.localPosition = new Vector3(0, this.mGridBtn.transform.localPosition.y);
                        this.mGridBtn.pivot = UIWidget.Pivot.Center;
                        num2 = 1;
        		    }
                    else
                    {
                        this.mGridBtn.transform.localPosition = new Vector3(-110, this.mGridBtn.transform.localPosition.y);
                        this.mGridBtn.pivot = UIWidget.Pivot.TopLeft;
                        num2 = 2;
                    }

                    

                    for (int i = 0; i < num2; i++)
                    {
                        GameObject temp2 = UnityEngine.Object.Instantiate(gameObject2) as GameObject;
                        temp2.transform.parent = this.mGridBtn.transform;
                        temp2.transform.localScale = Vector3.one;
                        ASObject data2 = new ASObject();
                        // Slot 0 is "special" only while extension is still allowed. Every other
                        // slot, including the lone button at overtime 2 or more, is "cancel".
                        if (i == 0 && vo.overtime < 2)
                        {
                            data2["type"] = "special";
                        }
                        else
                        {
                            data2["type"] = "cancel";
                            
                        }
                        data2["num"] = vo.gold;
                        CopperBtnItemRenderer ir2 = temp2.GetComponent<CopperBtnItemRenderer>();
                        ir2.Data = data2;
                        ir2.eventHandler = OnClickCopper;
                        this.mGameBtn.Add(temp2);
                        
                    }
		        }
		        else
		        {
                    // A user who is not the occupant gets one centered "normal" button, which
                    // occupies the slot.
                    this.mGridBtn.transform.localPosition = new Vector3(0, this.mGridBtn.transform.localPosition.y);
                    this.mGridBtn.pivot = UIWidget.Pivot.Center;
		            for (int i = 0; i < 1; i++)
		            {
                        GameObject temp2 = UnityEngine.Object.Instantiate(gameObject2) as GameObject;
                        temp2.transform.parent = this.mGridBtn.transform;
                        temp2.transform.localScale = Vector3.one;
                        ASObject data2 = new ASObject();
                        data2["type"] = "normal";
                        data2["num"] = vo.gold;
                        CopperBtnItemRenderer ir2 = temp2.GetComponent<CopperBtnItemRenderer>();
                        ir2.Data = data2;
                        ir2.eventHandler = OnClickCopper;
                        this.mGameBtn.Add(temp2);
		                    
		            }
		        }
            this.mGridBtn.repositionNow = true;

		}
	}

    /// <summary>
    /// Splits the consume string on '|' into entries and each entry on ','. It returns field 2 of
    /// the entry whose field 1 equals type, or 0 if none matches. If several match, the last one
    /// wins. Any sp other than "normal" reads special_consume. Example: "x,99904,5|x,99902,20" with
    /// type 99902 gives 20. int.Parse throws on an entry with fewer than three fields or a
    /// non-numeric field.
    /// </summary>
    private int OnCreatePageData(int id, int type, string sp = "normal")
    {
        int result = 0;
        // This placeholder is always replaced by one of the two Split results below.
        string[] str = new string[]{ string.Empty };
        XmlPeentoPage xml = XmlModel.Get<XmlPeentoPage>(id);
        if (sp == "normal")
        {
            str = xml.gold_consume.Split('|');
        }
        else
        {
            str = xml.special_consume.Split('|');
        }

        for (int i = 0; i < str.Length; i++)
        {
            string[] st = str[i].Split(',');
            int type2 = int.Parse(st[1]);
            if (type2 == type)
            {
                result = int.Parse(st[2]);
            }
        }
        return result;
    }

	/// <summary>
	/// The value is stored before InvalidNow is called, so a rebuild triggered by that call reads
	/// the new slot. The getter returns the raw object uncast.
	/// </summary>
	public object Data
	{
		get { return mData; }
		set
		{
			this.mData = value;
			this.InvalidNow();
		}
	}

}
