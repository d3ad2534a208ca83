/*
 * Shows a scrolling list from a ListCollection set through Data; Update commits it on the next
 * frame through a dirty flag.
 */
using UnityEngine;

public class ArmyDynamicWin : MonoBehaviour {
	
	private bool mInvalidData;
	private object mData;
	private UIPanel mPanel;
	private UIListContent mListContent;
    private EventHandler mCloseHandler;

	void Start() {
		mPanel = UnityHelper.Get<UIPanel>(transform, "ScrollView");
		mListContent = UnityHelper.Get<UIListContent>(mPanel, "ListContent");
		mListContent.ItemRenderer = AssetManager.LoadAtModule("FamilyDynamicItemRenderer", "ArmyGroup");

        // Integer math again: the clip height is the scaled screen height minus 280, with its
        // centre raised by 110. For example, 640 x 1136 gives clip height 856 and centre y -318.
        float height = 640 * Screen.height / Screen.width;
        Vector4 clipRegion;
        clipRegion = new Vector4();
        Vector4 cr = mPanel.baseClipRegion;
        clipRegion.x = cr.x;
        clipRegion.z = cr.z;
        clipRegion.w = height - 280;
        clipRegion.y = -clipRegion.w / 2 + 110;
        mPanel.baseClipRegion = clipRegion;
	}

	void Update()
	{
		if (mInvalidData)
		{
			mInvalidData = false;
			CommitData();
		}
	}

	public object Data {
		set {
			mData = value;
            mInvalidData = true;
		}
	}

	private void CommitData() {
        if (mData != null)
		{
			// A Data value that is not a ListCollection becomes a null provider through the as
			// cast.
			mListContent.DataProvider = mData as ListCollection;
		}
	}

	private void OnClose()
    {
        AudioManager.PlayButtonSound();
        if (mCloseHandler != null)
        {
            mCloseHandler(mData);
        }
        this.gameObject.SetActive(false);
    }

    public EventHandler CloseHandler
    {
        set
        {
            mCloseHandler = value;
        }
    }
}
