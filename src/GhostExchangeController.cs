/*
 * Shows the demon spirit reward exchange panel. Start finds the child widgets, hooks up the
 * buttons and, on the first activation, asks the model for exchange data. The owning screen passes
 * the reply to UpdateGhostExchange, which builds one item renderer per entry the first time and
 * reuses them afterwards. A confirmed refresh is passed up through eventHandler instead of being
 * sent from here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GhostExchangeController : MonoBehaviour
{
	public UILabel ghostGas;

	public UILabel nowGas;

	public UIGrid grid;

	public UIButton buttonGet;

	private UISprite mOverlay;

	private UIButton mRefresh;

	private UILabel mRefreshCost;

	private List<UIGhostExchangeItemRenderer> mGhostExchange;

	private GhostModel mGhostModel;

	public TypeEventHandler eventHandler;

	public bool isFirstOpen = true;

	private void Start()
	{
		this.InitView();
		this.InitEvent();
	}

	private void Update()
	{
	}

	private void InitView()
	{
		this.mOverlay = UnityHelper.GetSprite(base.transform, "Overlay");
		this.mOverlay.height = (int)Config.RealHeight;
		this.mRefreshCost = UnityHelper.GetLabel(base.transform, "RefreshCost");
		this.mRefresh = UnityHelper.GetButton(base.transform, "Refresh");
	}

	private void InitEvent()
	{
		this.mGhostModel = ModelManager.GetModel<GhostModel>();
		EventDelegate.Add(this.buttonGet.onClick, new EventDelegate.Callback(this.OnClickGet));
		EventDelegate.Add(this.mRefresh.onClick, new EventDelegate.Callback(this.OnClickRefresh));
		// The owning screen reads isFirstOpen and only sends the request itself once this has
		// cleared it.
		if (this.isFirstOpen)
		{
			this.mGhostModel.DoOpenExchange();
			this.isFirstOpen = false;
		}
	}

	private void OnClickGet()
	{
	}

	private void OnClickRefresh()
	{
		// A refresh is refused only when no attempts remain and nothing can be claimed.
		if (this.mGhostModel.ghostListValue.cur >= this.mGhostModel.ghostListValue.max && !this.mGhostModel.CheckHasCanExchange())
		{
			LabelAlert.Show("No more demon hunt attempts left.！", null);
			return;
		}
		Alert.Show("Refreshing rewards will replace the current rewards.，Do you want to continue ？", "Refresh Reward", 3u, null, new CloseEventHandler(this.OnCloseRefreshHandler));
	}

	private void OnCloseRefreshHandler(uint detail)
	{
		// Only detail 1 goes ahead, and eventHandler must have been set by the owner or the Invoke
		// throws.
		if (detail == 1u)
		{
			this.eventHandler.Invoke("ghost_refresh_exchange", null);
		}
	}

	private void Awake()
	{
		this.mGhostExchange = new List<UIGhostExchangeItemRenderer>();
	}

	public void UpdateGhostExchange(object data, int gas, int refreshCost)
	{
		List<GhostExchangeDataValue> list = data as List<GhostExchangeDataValue>;
		this.nowGas.text = "Current Demon Spirit: " + gas.ToString();
		this.mRefreshCost.text = "Cost:   " + refreshCost;
		// Later calls write entry i into renderer i, so they expect a list no longer than the
		// first one.
		if (this.mGhostExchange.Count > 0)
		{
			for (int i = 0; i < list.Count; i++)
			{
				this.mGhostExchange[i].Data = list[i];
			}
		}
		else
		{
			GameObject original = AssetManager.LoadAtModule("GhostExchangeItemRenderer", "Ghost");
			for (int j = 0; j < list.Count; j++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
				gameObject.transform.parent = this.grid.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = Vector3.zero;
				UIGhostExchangeItemRenderer component = gameObject.GetComponent<UIGhostExchangeItemRenderer>();
				component.Data = list[j];
				this.mGhostExchange.Add(component);
			}
			this.grid.repositionNow = true;
		}
	}
}
