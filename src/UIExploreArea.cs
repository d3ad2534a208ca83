/*
 * Shows one exploration area's panel. Start binds the labels and buttons. CommitData then fills
 * them from an ExploreAreaValue and its XmlExploreArea entry, sets the UIExploreMap walking or
 * standing, and rebuilds the event log. BuildDescription keeps the last seen event index in
 * mLastIndex between calls, so only a newer last event counts as new and may start a story or
 * battle animation on the map. UpdateTime, UpdateMeetCount and UpdateAbility each refresh one part
 * from the same mData without rebuilding the log. Button clicks are passed on as named triggers
 * through onTrigger.
 */
using UnityEngine;

public class UIExploreArea : UIScriptBehaviour 
{
	private UILabel mName;
	private UILabel mTime;
	private UILabel mCount;
	private UILabel mAbility;
	private UILabel mDescription;
	
	private UIExploreMap mMap;
	private UIGrid mButtonGroup;
	private UIButton mFinish;
	
	/// <summary>
	/// Index of the last event in the list at the previous BuildDescription. At -1 no list has been
	/// processed yet, so the first build treats every event as already seen and starts no map
	/// animation.
	/// </summary>
	private int mLastIndex = -1;
	
	/// <summary>
	/// The last built log, kept so UpdateTime can append the next-event time without rebuilding it.
	/// </summary>
	private string mText = string.Empty;

	protected override void Start ()
	{
		mName = UnityHelper.GetLabel(transform, "Title/Label");
		mTime = UnityHelper.GetLabel(transform, "Time");
		mCount = UnityHelper.GetLabel(transform, "ButtonGroup/Special/Number");
		mDescription = UnityHelper.GetLabel(transform, "Description/ScrollView/Label");
		
		mAbility = UnityHelper.GetLabel(transform, "Ability/Label");
		
		mMap = UnityHelper.Get<UIExploreMap>(transform, "Map/Panel");
		mButtonGroup = UnityHelper.Get<UIGrid>(transform, "ButtonGroup");
		
		mFinish = UnityHelper.GetButton(mButtonGroup, "Finish");
		UIButton total = UnityHelper.GetButton(mButtonGroup, "Total");
		UIButton special = UnityHelper.GetButton(mButtonGroup, "Special");
		// The refresh button lives under the map, not under this panel.
		UIButton refresh = UnityHelper.GetButton(mMap, "Refresh");
		UIButton close = UnityHelper.GetButton(transform, "Close");
		
		EventDelegate.Add(mFinish.onClick, OnClickFinish);
		EventDelegate.Add(total.onClick, OnClickTotal);
		EventDelegate.Add(special.onClick, OnClickSpecial);
		EventDelegate.Add(refresh.onClick, OnClickRefresh);
		EventDelegate.Add(close.onClick, OnClickClose);

		base.Start();
	}
	
	protected override void CommitData ()
	{
		ExploreAreaValue value = mData as ExploreAreaValue;
		
		if(value != null)
		{
			XmlExploreArea xml = XmlModel.Get<XmlExploreArea>(value.area_id);
			
			// Returning here leaves every label showing the previous area's values.
			if(xml == null)
				return;
			
			mName.text = xml.name;
			mCount.text = value.adv_cout.ToString();
			// The meeting count badge is hidden when the count is zero.
			mCount.gameObject.SetActive(value.adv_cout > 0);
			mAbility.text = value.battle_num.ToString();
		
			mTime.text = "Remaining adventure time: " + TimeHelper.GetString(value.ctime);
			
			if(value.ctime > 0)
				mMap.Walk();
			else
				mMap.Stand();
			
			// This must run after Walk or Stand. Battle and Story pause the map again, while a
			// later Walk would unpause it and break the battle scene.
			mText = BuildDescription(value);
			mDescription.text = mText;
			
			bool active = value.dstatus == (int)ExploreAreaValue.Status.Finished;
			
			// The grid is repositioned only when the Finish button actually changes visibility.
			if(mFinish.gameObject.activeSelf != active)
			{
				mFinish.gameObject.SetActive(active);
				mButtonGroup.repositionNow = true;
			}
		}
	}
	
	private string BuildDescription(ExploreAreaValue value)
	{
		string desc = "[ff4ea0]The Dragon Balls obtained during exploration can be used to hold faction events,Will be auto saved to your faction.。[-]\n\n";
		
		int count = value.eventlist.Count;
		bool isNew = false;
		
		for(int i = 0; i < count; ++i)
		{
			ExploreEventValue evt = value.eventlist[i];
			
			// An event is written in full when no earlier index exists, when it is not the last in
			// the list, or when its idx is not past mLastIndex. For example, with mLastIndex 3 and
			// idx values 2, 3, 4, only 4 takes the new-event branch.
			if(mLastIndex == -1 || i < (count -1) || evt.idx <= mLastIndex)
			{
				desc += "Exploring...";
				desc += BuildEventFront(evt);
				desc += BuildEventRear(evt);
			}
			else if(evt.idx > mLastIndex)
			{
				isNew = true;
				desc += "Exploring...";
				desc += BuildEventFront(evt);
				
				// With no time left the result is written at once. Otherwise only the opening is
				// written, and the map plays a story, or a battle for any type id above Story.
				if(value.ctime == 0)
				{
					desc += BuildEventRear(evt);
				}
				else
				{
					if(evt.etype_id == (int)ExploreEventValue.EventType.Story)
					{
						mMap.Story(value);
					}
					else if(evt.etype_id > (int)ExploreEventValue.EventType.Story)
					{
						mMap.Battle(value, evt);
					}
				}
			}
		}
		
		// Trailing "Exploring..." appears only while time remains and no new event was appended. A
		// negative ctime gets neither ending.
		if(value.ctime > 0 && !isNew)
		{
			desc += "Exploring...";
		}
		else if(value.ctime == 0)
		{
			desc += "[ff0000]END,Please take your rewards at the Rewards Center.![-]";
		}
		
		// An empty list leaves mLastIndex unchanged.
		if(count > 0)
		{
			mLastIndex = value.eventlist[count - 1].idx;
		}
		
		return desc;
	}
	
	private string BuildEventFront(ExploreEventValue value)
	{
		string desc = string.Empty;
		XmlExploreCase xml = XmlModel.Get<XmlExploreCase>(value.event_id);
		
		if(xml == null)
			return desc;
		
		// The type comes from the XmlExploreCase entry, not from the event. Story and unknown
		// types, or a missing entry, add nothing.
		switch((ExploreEventValue.EventType)xml.type_id)
		{
		case ExploreEventValue.EventType.Combat:
			desc += "\nYou met[ff0000] " + xml.name + "[-] ";
			desc += "(Power:[ff0000]" + xml.mon_power + "[-])";
			desc += "‘s attack,Battle Start!\nIn battle...";
			break;
		case ExploreEventValue.EventType.Boss:
			desc += "\nA strong demon power is coming.!You encountered Lv.BOSSmonster[ff0000] ";
			desc += xml.name + "[-] (Power:[ff0000]" + xml.mon_power;
			desc += "[-]) Fight Now! \nIn battle...";
			break;
		case ExploreEventValue.EventType.Player:
			desc += "\nYou encountered ";
			
			// The faction prefix is added only when the faction name is not empty.
			if(value.fn != string.Empty)
			{
				desc += "[ff0000]" + value.fn + "[-] Faction member";
			}
			
			desc += "[ff0000] " + value.uname + " [-]";
			desc += "(Power:[ff0000]" + value.battle_num + "[-])";
			desc += "‘s attack! Start Joust!\nIn joust...";
			break;
		}
		
		return desc;
	}
	
	/// <summary>
	/// Writes the outcome of an event. A win value of 1 means victory and any other value means
	/// defeat. For a lost joust, reward lists the items lost.
	/// </summary>
	private string BuildEventRear(ExploreEventValue value)
	{
		string desc = string.Empty;
		XmlExploreCase xml = XmlModel.Get<XmlExploreCase>(value.event_id);
		
		if(xml == null)
			return desc;
		
		switch((ExploreEventValue.EventType)xml.type_id)
		{
		case ExploreEventValue.EventType.Story:
			desc += "\n" + xml.case_dec + "\n";
			desc += "[ffba00]You received the following rewards:[-]\n[48ff00]" + value.reward + "[-]\n\n";
			break;
		case ExploreEventValue.EventType.Combat:
		case ExploreEventValue.EventType.Boss:
			if(value.win == 1)
			{
				desc += "\n[ff0000]" + xml.name + "[-]Dead,Win!\n";
				desc += "[ffba00]You received the following rewards.:[-]\n[48ff00]" + value.reward + "[-]\n\n";
			}
			else
			{
				desc += "\nAll of your troops are dead,Lost the Battle ...\n\n";
			}
			break;
		case ExploreEventValue.EventType.Player:
			if(value.win == 1)
			{
				desc += "\n[ff0000]" + value.uname + "[-]You've beaten the crap out of him,Escaped,Won the Joust!\n";
				desc += "[ffba00]You looted the following trophies:[-]\n[48ff00]" + value.reward + "[-]\n\n";
			}
			else
			{
				desc += "\nYour troop suffered heavy loss,And has no choice but running away,Lost the Joust...\n";
				desc += "[ffba00]You lost the following items:[-][48ff00]\n" + value.reward + "[-]\n\n";
			}
			break;
		}
		
		return desc;
	}
	
	private void OnClickRefresh()
	{
		if(onTrigger != null) onTrigger("ClickRefresh");
	}
	
	private void OnClickTotal()
	{
		if(onTrigger != null) onTrigger("ClickTotal");
	}
	
	private void OnClickSpecial()
	{
		// The Special button sends "ClickMeeting" rather than a name matching the button.
		if(onTrigger != null) onTrigger("ClickMeeting");
	}
	
	private void OnClickFinish()
	{
		if(onTrigger != null) onTrigger("ClickFinish");
	}
	
	private void OnClickClose()
	{
		if(onTrigger != null) onTrigger("CloseArea");
	}
	
	/// <summary>
	/// Appends nexttime in brackets to the cached log on every call. Once ctime is at or below
	/// zero, it shows Finish and repositions the grid each time.
	/// </summary>
	public void UpdateTime()
	{
		ExploreAreaValue value = mData as ExploreAreaValue;
		
		if(value == null)
			return;
		
		if(mIsStart && value != null)
		{
			mTime.text = "Remaining adventure time: " + TimeHelper.GetString(value.ctime);
		}
		
		mDescription.text = mText + " （" + value.nexttime + "）";
		
		if(value.ctime <= 0)
		{
			mFinish.gameObject.SetActive(true);
			mButtonGroup.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Refreshes only the meeting count badge, hiding it at zero.
	/// </summary>
	public void UpdateMeetCount()
	{
		ExploreAreaValue value = mData as ExploreAreaValue;
		
		if(value != null)
		{
			mCount.text = value.adv_cout.ToString();
			mCount.gameObject.SetActive(value.adv_cout > 0);
		}
	}
	
	public void UpdateAbility()
	{
		ExploreAreaValue value = mData as ExploreAreaValue;
		
		if(value != null)
		{
			mAbility.text = value.battle_num.ToString();
		}
	}
}
