/*
 * Dialog for picking how many of an explore shop entry to exchange. Start wires the input and
 * buttons. CommitData shows the bound shop's name, resets the count to 1 and computes the upper
 * limit. Confirm passes the shop id and count to the explore model and hides the panel.
 */
using UnityEngine;

public class UIExploreExchange : UIScriptBehaviour
{
	private UILabel         mName;
	private UIInput         mInput;
	/// <summary>
	/// Upper bound for the typed count, set in CommitData and never below 1.
	/// </summary>
	private int             mMax;
	private ExploreModel    mModel;
	
	protected override void Start()
	{
		mModel  = ModelManager.GetModel<ExploreModel>();
		
		mName   = UnityHelper.GetLabel(transform, "Form/Name");
		mInput  = UnityHelper.Get<UIInput>(transform, "Form/Input");
		
		UIButton Reduce     = UnityHelper.GetButton(transform, "Form/Reduce");
		UIButton Reduce10   = UnityHelper.GetButton(transform, "Form/Reduce10");
		UIButton Increase   = UnityHelper.GetButton(transform, "Form/Increase");
		UIButton Increase10 = UnityHelper.GetButton(transform, "Form/Increase10");
		UIButton Confirm    = UnityHelper.GetButton(transform, "Confirm");
		UIButton Cancel     = UnityHelper.GetButton(transform, "Cancel");
		UIButton Close      = UnityHelper.GetButton(transform, "Close");

		EventDelegate.Add(mInput.onChange, OnChange);
		
		EventDelegate.Add(Reduce.onClick,   OnReduce);
		EventDelegate.Add(Reduce10.onClick, OnReduce10);
		EventDelegate.Add(Increase.onClick, OnIncrease);
		EventDelegate.Add(Increase10.onClick,OnIncrease10);
		EventDelegate.Add(Confirm.onClick,  OnConfirm);
		EventDelegate.Add(Cancel.onClick,   OnCancel);
		EventDelegate.Add(Close.onClick,    OnClose);
		
		base.Start();
	}
	
	protected override void CommitData()
	{
		XmlExploreShop shop = mData as XmlExploreShop;
		if (shop != null)
		{
			mName.text  = shop.name;
			mInput.value= "1";
			// A nonzero exchange_cost means paying with Paper. Integer division gives how many
			// fit: 25 Paper at cost 10 gives 2, and Max raises 5 at cost 10 (which gives 0) to 1.
			if (0 != shop.exchange_cost)
			{
				mMax = Mathf.Max(mModel.Paper / shop.exchange_cost, 1);
			}
			else
			{
				// Otherwise the limit is the user's gold divided by exchange_costyb, with the same
				// floor of 1.
				mMax = Mathf.Max(GlobalModel.GetUser().gold / shop.exchange_costyb, 1);
			}
		}
	}
	
	private void OnChange()
	{
		// Text that fails to parse leaves num at 0, which the clamp turns into 1; anything above
		// mMax becomes mMax.
		int num = 0;
		int.TryParse(mInput.value, out num);
		mInput.value = Mathf.Max(Mathf.Min(num, mMax), 1).ToString();
	}
	
	private void OnReduce()
	{
		// Writes the count back one lower; this method applies no bounds of its own.
		int num = int.Parse(mInput.value);
		num -= 1;
		mInput.value = num.ToString();
	}
	
	private void OnReduce10()
	{
		int num = int.Parse(mInput.value);
		num -= 10;
		mInput.value = num.ToString();
	}
	
	private void OnIncrease()
	{
		int num = int.Parse(mInput.value);
		num += 1;
		mInput.value = num.ToString();
	}
	
	private void OnIncrease10()
	{
		int num = int.Parse(mInput.value);
		num += 10;
		mInput.value = num.ToString();
	}
	
	private void OnConfirm()
	{
		XmlExploreShop shop = mData as XmlExploreShop;
		// Sends the count currently shown in the input.
		int num = int.Parse(mInput.value);
		mModel.DoExchange(shop.id, num);
		OnClose();
	}
	
	private void OnCancel()
	{
		OnClose();
	}
	
	private void OnClose()
	{
		gameObject.SetActive(false);
	}
}
