/*
 * One box slot on the main screen. It shows the box icon, the held box and key counts, and the
 * free-attempt state from ctime, which counts down through a timer handler while positive. The
 * countdown decrements ctime on the data object itself, so a click passes on the current remaining
 * time.
 */
using UnityEngine;
using ValleTro;
using GameDataEditor;

public class BoxActivityItemRenderer : UIItemRenderer 
{
	private UISprite mItem;
	private UISprite mBox;
	private UILabel mLblBox;
	private UISprite mKey;
	private UILabel mLblKey;
	private UILabel mLblTime;
	
	public static string ITEM_CLICK = "clickBoxActivityItem";
	
	protected override void Start()
	{
		mItem = UnityHelper.GetSprite(transform,"Item");
		mBox = UnityHelper.GetSprite (mItem.gameObject, "Bg/Box");
		mLblBox = UnityHelper.GetLabel(mBox.gameObject,"Label");
		mLblBox.text = string.Empty;
		mLblBox.MakePixelPerfect();

		mKey = UnityHelper.GetSprite (mItem.gameObject, "Bg/Key");
		mLblKey = UnityHelper.GetLabel(mKey.gameObject,"Label");
		mLblKey.text = string.Empty;
		mLblKey.MakePixelPerfect();

		mLblTime = UnityHelper.GetLabel(mItem.gameObject,"Bg/LabelTime");
		mLblTime.text = string.Empty;
		mLblTime.MakePixelPerfect();

		UIEventListener.Get (gameObject).onClick = OnClickItem;
		
		base.Start();
	}

	private void OnDestroy()
	{
		UpdateManager.GetInstance().RemoveTimerHandler(new VoidEventHandler(TimeHandler));
	}

	private void OnClickItem(GameObject go)
	{
		if(eventHandler != null){
			eventHandler(ITEM_CLICK,mData);
		}
	}
	
	/// <summary>
	/// A positive ctime is seconds until the next free opening, 0 means a free opening is ready,
	/// and -1 means none are left. The handler is removed before it is added, so repeated commits
	/// do not register it twice.
	/// </summary>
	protected override void CommitData ()
	{
		if (mData != null) {
			BoxActivityItemValue val = (BoxActivityItemValue)mData;
			XmlItemDirect onedirect = XmlModel.Get<XmlItemDirect>(70003 - val.ctid +1);
			mItem.spriteName = onedirect.head_icon;
			mItem.width = 150;
			mItem.height = 150;
			XmlItemDirect tendirect = XmlModel.Get<XmlItemDirect>(71003 - val.ctid +1);
			mBox.spriteName = onedirect.head_icon;
			mBox.width = 30;
			mBox.height = 30;
			mKey.spriteName = tendirect.head_icon;
			mKey.width = 30;
			mKey.height = 30;
			mLblBox.text = val.boxnum.ToString();
			mLblBox.MakePixelPerfect();
			mLblKey.text = val.keynum.ToString();
			mLblKey.MakePixelPerfect();

			UpdateManager.GetInstance().RemoveTimerHandler(new VoidEventHandler(TimeHandler));
			if(val.ctime >0 ){
				mLblTime.text = "[42ff00]"+SetLeftTime(val.ctime) + "Free";

				UpdateManager.GetInstance().AddTimerHandler(new VoidEventHandler(TimeHandler),1,-1);
			}

			if(val.ctime == 0){

				mLblTime.text = "[42ff00]Free for this time";
			}

			if(val.ctime == -1){
				mLblTime.text = "[42ff00]No free attempts left.";
			}

			mLblTime.MakePixelPerfect();
		}
	}

	/// <summary>
	/// When ctime reaches 0 the label switches to the free state and the handler removes itself.
	/// </summary>
	private void TimeHandler()
	{
		BoxActivityItemValue val = (BoxActivityItemValue)mData;
		val.ctime --;

		mLblTime.text = "[42ff00]"+SetLeftTime(val.ctime) + "Free";
		mLblTime.MakePixelPerfect();

		if(val.ctime <= 0){

			mLblTime.text = "[42ff00]Free for this time";
			mLblTime.MakePixelPerfect();
			UpdateManager.GetInstance().RemoveTimerHandler(new VoidEventHandler(TimeHandler));
		}
	}

	/// <summary>
	/// Formats seconds as hh:mm:ss with leading zeros, so 3725 gives 01:02:05. Hours are not
	/// wrapped: 360000 gives 100:00:00.
	/// </summary>
	private string SetLeftTime(int time)
	{
		int h = time/3600;
		int m = time/60%60;
		int s = time%60;
		
		string ttime = string.Empty;
		if(h<10){
			ttime += 0;
		}
		ttime += h + ":";
		if(m<10){
			ttime += 0;
		}
		ttime += m + ":";
		if(s<10){
			ttime += 0;
		}
		ttime += s;
		return ttime;
	}
}
