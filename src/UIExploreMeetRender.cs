/*
 * Shows one ExploreAdvValue as a row with the adventure's name, cleared when no entry exists. Its
 * button passes "OpenMeeting" with the row's data to eventHandler.
 */
using UnityEngine;

public class UIExploreMeetRender : UIItemRenderer 
{
	private UILabel mLabel;

	protected override void Start ()
	{
		mLabel = UnityHelper.GetLabel(transform, "Label");
		
		UIButton button = UnityHelper.GetButton(transform, "Button");
		EventDelegate.Add(button.onClick, OnClickButton);
		
		base.Start();
	}
	
	protected override void CommitData ()
	{
		ExploreAdvValue value = mData as ExploreAdvValue;
		
		if(value != null)
		{
			XmlExploreAdv xml = XmlModel.Get<XmlExploreAdv>(value.advid);
			
			if(xml != null)
			{
				mLabel.text = xml.name;
			}
			else
			{
				mLabel.text = string.Empty;
			}
		}
	}
	
	private void OnClickButton()
	{
		if(eventHandler != null) eventHandler("OpenMeeting", mData);
	}
}
