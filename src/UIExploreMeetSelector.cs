/*
 * A two-choice dialog for one ExploreAdvValue. CommitData fills the title, description and both
 * option labels from the comma-separated select_dec. Confirm sends "DoMeeting" with 1 or 2 through
 * onTrigger and closes, and Close destroys the dialog.
 */
using UnityEngine;

public class UIExploreMeetSelector : UIScriptBehaviour 
{
	private UILabel mName;
	private UILabel mDescription;
	private UILabel mSelect1;
	private UILabel mSelect2;
	
	private UIToggle mToggle1;
	private UIToggle mToggle2;
	
	protected override void Start ()
	{
		mName = UnityHelper.GetLabel(transform, "Title/Label");
		mDescription = UnityHelper.GetLabel(transform, "Description");
		
		mToggle1 = UnityHelper.Get<UIToggle>(transform, "Select1");
		mToggle2 = UnityHelper.Get<UIToggle>(transform, "Select2");
		mSelect1 = UnityHelper.GetLabel(mToggle1, "Label");
		mSelect2 = UnityHelper.GetLabel(mToggle2, "Label");
		
		UIButton confirm = UnityHelper.GetButton(transform, "Confirm");
		UIButton close = UnityHelper.GetButton(transform, "Close");
		
		EventDelegate.Add(confirm.onClick, OnClickConfirm);
		EventDelegate.Add(close.onClick, OnClickClose);

		base.Start();
	}
	
	protected override void CommitData ()
	{
		ExploreAdvValue value = mData as ExploreAdvValue;
		
		if(value != null)
		{
			XmlExploreAdv xml = XmlModel.Get<XmlExploreAdv>(value.advid);
		
			if(xml == null)
				return;
			
			mName.text = xml.name;
			mDescription.text = xml.dec;
			
			string[] select = xml.select_dec.Split(',');
			
			// With fewer than two parts the option labels stay unchanged, and any extra parts are
			// ignored.
			if(select.Length >= 2)
			{
				mSelect1.text = select[0];
				mSelect2.text = select[1];
			}
		}
	}
	
	private void OnClickConfirm()
	{
		if(!mToggle1.value && !mToggle2.value)
		{
			LabelAlert.Show("Please choose first.。");
			return;
		}
		
		// If both toggles are on, the first one wins.
		int select = mToggle1.value ? 1 : 2;
		
		// With no listener the choice is dropped and the dialog stays open.
		if(onTrigger != null)
		{
			onTrigger("DoMeeting", select);
			OnClickClose();
		}
	}
	
	private void OnClickClose()
	{
		Destroy(gameObject);
	}
}
