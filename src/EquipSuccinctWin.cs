/// <summary>
/// The refine window of a piece of equipment (Data): "WashBtn" washes its bonuses (3,3),
/// "ReplaceBtn" keeps the result (3,4), "CloseBtn" hands the piece to CloseHandler.
/// </summary>
public class EquipSuccinctWin : UIScriptBehaviour
{
    private EquipModel mModel;
    private EventHandler mCloseHandler;

    /// <summary>
    /// Set only; OnClose is its sole reader.
    /// </summary>
    public EventHandler CloseHandler
    {
        set { mCloseHandler = value; }
    }

    protected override void Start()
    {
        mModel = ModelManager.GetModel<EquipModel>();
        mModel.AddObserver("Wash", OnWash);
        mModel.AddObserver("Replace_wash", OnReplaceWash);
        // A wash result appears only in NewAttribute; Data keeps the old bonuses until Replace.
        EventDelegate.Add(UnityHelper.GetButton(transform, "WashBtn").onClick, delegate { mModel.DoWash((mData as EquipValue).etid, 1, 0); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "ReplaceBtn").onClick, delegate { mModel.DoReplaceWash((mData as EquipValue).etid); });
        EventDelegate.Add(UnityHelper.GetButton(transform, "CloseBtn").onClick, OnClose);
        base.Start();
    }

    private void OnDestroy()
    {
        mModel.RemoveObserver("Wash", OnWash);
        mModel.RemoveObserver("Replace_wash", OnReplaceWash);
    }

    /// <summary>
    /// Nothing is drawn while Data is null. Each new Data redraws the name and the kept bonuses and
    /// clears NewAttribute.
    /// </summary>
    protected override void CommitData()
    {
        EquipValue equip = mData as EquipValue;
        if (equip != null)
        {
            UnityHelper.GetLabel(transform, "Name").text = XmlModel.Get<XmlItemArm>(equip.item_id).name;
            UnityHelper.GetLabel(transform, "Attribute").text = EquipHelper.GetForgeAttributeString(equip);
            UnityHelper.GetLabel(transform, "NewAttribute").text = string.Empty;
        }
    }

    private void OnWash(object data)
    {
        UnityHelper.GetLabel(transform, "NewAttribute").text = EquipHelper.GetForgeAttributeString(data as EquipValue);
    }

    /// <summary>
    /// The replied piece becomes Data, so its kept bonuses move to Attribute and NewAttribute is
    /// cleared.
    /// </summary>
    private void OnReplaceWash(object data)
    {
        Data = data;
    }

    /// <summary>
    /// The window is hidden, not destroyed, so its observers stay registered. The handler gets the
    /// current Data, which is the replaced piece if Replace was used.
    /// </summary>
    private void OnClose()
    {
        gameObject.SetActive(false);
        if (mCloseHandler != null)
        {
            mCloseHandler(mData);
        }
    }
}
