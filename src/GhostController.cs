/*
 * Drives the demon hunt screen. It ties the slot row, the target panel and the reward exchange
 * panel to the shared GhostModel, turns button clicks into model requests, and redraws the child
 * panels when the model reports success. A catch runs as a chain: a slot click shows a blocking
 * overlay and sends the request. A success reply flies an effect from the slot to a fixed point.
 * When that effect shrinks away, either the target panel's completion effect runs or the views
 * refresh and the overlay hides. The model's isShowingEffect flag stops new slot clicks while the
 * chain runs.
 */
using UnityEngine;

public class GhostController : MonoBehaviour
{
	public UITexture background;

	public UISprite shadow;

	public UISprite overlayDesc;

	public UIButton desc;

	public UIButton closeDesc;

	public UIButton confirmRefresh;

	public UIButton cancelRefresh;

	public UIButton refresh;

	public UIButton closeReward;

	public UIButton reward;

	public UIButton getReward;

	public UISprite moveEffect;

	public UIAnimation moveEffectAnimation;

	public GameObject refreshPanel;

	public GameObject desctiptionPanel;

	public GameObject ghostTarget;

	public GameObject ghostChoose;

	public GameObject rewardPanel;

	private GhostModel mGhostModel;

	private GhostChooseController mGhostChoose;

	private GhostTargetController mGhostTarget;

	private GhostExchangeController mGhostExchange;

	private UIGhostChooseItemRenderer mNowSelectedGhost;

	private Vector3 vector;

	private TweenHeight mTweenHeight;

	private TweenPosition mTweenPosition1;

	private UIWidget mWidgetEffect;

	private UISprite mOverlay;

	private GhostChooseValue mGhostChooseValue;

	private void Start()
	{
		this.mGhostChoose = this.ghostChoose.GetComponent<GhostChooseController>();
		this.mGhostTarget = this.ghostTarget.GetComponent<GhostTargetController>();
		this.mGhostExchange = this.rewardPanel.GetComponent<GhostExchangeController>();
		// The slot row copies this delegate into each slot's listener when it builds the slots.
		this.mGhostChoose.onClickGhost = new UIEventListener.VoidDelegate(this.OnClickGhost);
		this.mGhostModel = ModelManager.GetModel<GhostModel>();
		// The reply reaches OnGetGhostListSucceed through the observer that AddEventHandler adds.
		this.mGhostModel.DoGetGhostList();
		this.Layout();
		this.AddEventHandler();
	}

	private void Awake()
	{
	}

	private void Update()
	{
	}

	private void Layout()
	{
		// The overlays span the full screen height, and the slot row sits 340 above the bottom, so
		// RealHeight 1136 puts it at y -796.
		this.shadow.height = (int)Config.RealHeight;
		this.overlayDesc.height = (int)Config.RealHeight;
		this.ghostChoose.transform.localPosition = new Vector3(0f, 340f - Config.RealHeight, 0f);
		this.rewardPanel.transform.localPosition = new Vector3(0f, -Config.RealHeight / 2f, 0f);
		this.desctiptionPanel.transform.localPosition = new Vector3(0f, -Config.RealHeight / 2f, 0f);
		this.refreshPanel.transform.localPosition = new Vector3(0f, -Config.RealHeight / 2f, 0f);
		// Only screens taller than 1100 stretch the background, so 1136 gives a height of 986;
		// shorter screens keep the authored height.
		if (Config.RealHeight > 1100f)
		{
			this.background.height = (int)(Config.RealHeight - 150f);
		}
		this.background.transform.localPosition = new Vector3(0f, -Config.RealHeight / 2f, 0f);
		this.mOverlay = UnityHelper.GetSprite(base.transform, "BoxColider/Overlay");
		this.mOverlay.height = (int)Config.RealHeight;
		SubUserInfoController.Show(base.gameObject.transform, 12, -62);
	}

	private void AddEventHandler()
	{
		EventDelegate.Add(this.desc.onClick, new EventDelegate.Callback(this.OnClickDesc));
		EventDelegate.Add(this.closeDesc.onClick, new EventDelegate.Callback(this.OnClickCloseDesc));
		EventDelegate.Add(this.refresh.onClick, new EventDelegate.Callback(this.OnClickRefresh));
		EventDelegate.Add(this.confirmRefresh.onClick, new EventDelegate.Callback(this.OnClickConfirmRefresh));
		EventDelegate.Add(this.cancelRefresh.onClick, new EventDelegate.Callback(this.OnClickCancelRefresh));
		EventDelegate.Add(this.reward.onClick, new EventDelegate.Callback(this.OnClickReward));
		EventDelegate.Add(this.closeReward.onClick, new EventDelegate.Callback(this.OnClickCloseReward));
		EventDelegate.Add(this.getReward.onClick, new EventDelegate.Callback(this.OnClickGetReward));
		// Each observer added here is removed in OnDestroy with an equal delegate, so the two
		// lists must stay in step.
		this.mGhostModel.AddObserver("get_ghost_list_succeed", new NotificationObserver(this.OnGetGhostListSucceed));
		this.mGhostModel.AddObserver("open_exchange_succeed", new NotificationObserver(this.OnOpenExchangeSucceed));
		this.mGhostModel.AddObserver("catch_ghost_succeed", new NotificationObserver(this.OnCatchGhostSucceed));
		this.mGhostModel.AddObserver("catch_ghost_failed", new NotificationObserver(this.OnCatchGhostFailed));
		this.mGhostModel.AddObserver("has_can_exchange", new NotificationObserver(this.OnHasCanExchange));
		this.mGhostTarget.eventHandler = new TypeEventHandler(this.OnFinishGhostTargetEffect);
		this.mGhostExchange.eventHandler = new TypeEventHandler(this.OnGhostRefreshExchange);
	}

	/// <summary>
	/// Besides removing the observers, this resets the model's effect flags and catch count and
	/// turns red-dot routing back on, so the next visit starts without stale state.
	/// </summary>
	private void OnDestroy()
	{
		if (this.mGhostModel != null)
		{
			this.mGhostModel.RemoveObserver("get_ghost_list_succeed", new NotificationObserver(this.OnGetGhostListSucceed));
			this.mGhostModel.RemoveObserver("open_exchange_succeed", new NotificationObserver(this.OnOpenExchangeSucceed));
			this.mGhostModel.RemoveObserver("catch_ghost_succeed", new NotificationObserver(this.OnCatchGhostSucceed));
			this.mGhostModel.RemoveObserver("catch_ghost_failed", new NotificationObserver(this.OnCatchGhostFailed));
			this.mGhostModel.RemoveObserver("has_can_exchange", new NotificationObserver(this.OnHasCanExchange));
			this.mGhostModel.isShowingEffect = false;
			this.mGhostModel.nowCatchedGhost = 0;
			this.mGhostModel.isNeedShowEffect = false;
			this.mGhostModel.isCheckHasCanExchange = true;
		}
		// Drops a pending OnFinishedMove so it can't run after the screen is gone.
		UpdateManager.GetInstance().RemoveDelayCall(new VoidEventHandler(this.OnFinishedMove));
	}

	private void OnGetGhostListSucceed(object data)
	{
		this.mGhostChoose.UpdateGhostChoose(data);
		this.mGhostTarget.UpdateGhostTarget(data);
	}

	private void OnCatchGhostSucceed(object data)
	{
		// mNowSelectedGhost was set by OnClickGhost before the request went out.
		this.mNowSelectedGhost.ShowDisappearEffect();
		// Blocks OnClickGhost until OnFinishedScale clears the flag.
		this.mGhostModel.isShowingEffect = true;
		this.moveEffect.height = 100;
		this.moveEffect.width = 100;
		this.moveEffect.transform.localPosition = this.GetPosition(this.mGhostModel.selectGhostPos);
		this.moveEffect.gameObject.SetActive(true);
		this.moveEffectAnimation.ResetToBeginning();
		this.moveEffectAnimation.Play();
		// Starts the next steps of the chain: BeginMove, then OnFinishedMove, then
		// OnFinishedScale.
		this.moveEffectAnimation.onFinished = new EventDelegate.Callback(this.BeginMove);
	}

	private void OnCatchGhostFailed(object data)
	{
		// Hides the overlay that OnClickGhost showed, so the slots can be tapped again; the model
		// has already recounted the caught targets.
		if (this.mOverlay != null)
		{
			this.mOverlay.gameObject.SetActive(false);
		}
	}

	private void OnHasCanExchange(object data)
	{
		// data is the bool that the model sends with has_can_exchange.
		this.mGhostChoose.SetRedDot((bool)data);
	}

	private void BeginMove()
	{
		// Flies the effect to a fixed point over 0.2 s. The delay call below uses the same
		// duration, so shrinking starts as the flight ends.
		this.mTweenPosition1 = TweenPosition.Begin(this.moveEffect.gameObject, 0.2f, new Vector3(90f, -435f, 0f));
		this.mTweenPosition1.method = UITweener.Method.EaseOut;
		UpdateManager.GetInstance().DelayCall(new VoidEventHandler(this.OnFinishedMove), 0.2f);
	}

	private void OnFinishedMove()
	{
		UIWidget component = this.moveEffect.GetComponent<UIWidget>();
		// Width shrinks over 0.3 s but height over 0.2 s, and only the height tween's finish moves
		// the chain on.
		TweenWidth.Begin(component, 0.3f, 0);
		this.mTweenHeight = TweenHeight.Begin(component, 0.2f, 0);
		this.mTweenHeight.AddOnFinished(new EventDelegate.Callback(this.OnFinishedScale));
		TweenPosition.Begin(this.moveEffect.gameObject, 0.3f, new Vector3(90f, -435f, 0f));
	}

	private void OnFinishedScale()
	{
		this.mTweenHeight = null;
		this.mTweenPosition1 = null;
		this.mGhostModel.isShowingEffect = false;
		// The model raised nowCatchedGhost when this catch matched an uncaught target, so 4 means
		// the set is complete. The target panel's effect then ends in OnFinishGhostTargetEffect,
		// which hides the overlay and refreshes the views.
		if (this.mGhostModel.nowCatchedGhost == 4)
		{
			this.mGhostTarget.ShowEffect();
		}
		else
		{
			this.GhostChoostEvent();
			this.mOverlay.gameObject.SetActive(false);
		}
	}

	private Vector3 GetPosition(int pos)
	{
		// x comes from the 1-based slot pos with 105 between slots, so pos 1 gives -205 and pos 5
		// gives 215. y sits 90 below the slot row, so RealHeight 1136 gives -876.
		this.vector.x = -205f + (pos - 1) * 105f;
		this.vector.y = 350f - Config.RealHeight - 90f;
		return this.vector;
	}

	private void GhostChoostEvent()
	{
		this.mGhostChoose.UpdateGhostChoose(this.mGhostModel.ghostListValue);
		this.mGhostTarget.UpdateGhostTarget(this.mGhostModel.ghostListValue);
	}

	private void OnOpenExchangeSucceed(object data)
	{
		this.mGhostExchange.UpdateGhostExchange(data, this.mGhostModel.ghostListValue.num, this.mGhostModel.refreshCost);
	}

	/// <summary>
	/// True when any slot has status 1, which the model sets on slots that hold a target not yet
	/// caught.
	/// </summary>
	private bool CheckHasTargetGhost()
	{
		for (int i = 0; i < this.mGhostModel.ghostListValue.choose.Count; i++)
		{
			if (this.mGhostModel.ghostListValue.choose[i].status == 1)
			{
				return true;
			}
		}
		return false;
	}

	private void OnClickGhost(GameObject go)
	{
		if (this.mGhostModel.isShowingEffect)
		{
			return;
		}
		// The overlay blocks further input until the catch reply arrives or the alert is answered.
		this.mOverlay.gameObject.SetActive(true);
		UIGhostChooseItemRenderer component = go.GetComponent<UIGhostChooseItemRenderer>();
		this.mNowSelectedGhost = component;
		this.mGhostChooseValue = (component.Data as GhostChooseValue);
		// Picking a non-target slot while a target slot is on offer asks for confirmation first,
		// and ConfirmCatchGhost finishes the choice.
		if (this.mGhostChooseValue.status == 0 && this.CheckHasTargetGhost())
		{
			Alert.Show("The target demon is in the list.，Are you sure you don’t want to catch them?？", "Notes", 3u, null, new CloseEventHandler(this.ConfirmCatchGhost));
		}
		else
		{
			this.mGhostModel.DoCatchGhost(this.mGhostChooseValue.pos, this.mGhostChooseValue.targetid);
		}
	}

	private void OnClickDesc()
	{
		AudioManager.PlayButtonSound();
		if (!this.desctiptionPanel.activeSelf)
		{
			this.desctiptionPanel.SetActive(true);
		}
	}

	private void OnClickCloseDesc()
	{
		AudioManager.PlayButtonSound();
		if (this.desctiptionPanel.activeSelf)
		{
			this.desctiptionPanel.SetActive(false);
		}
	}

	private void OnClickRefresh()
	{
		AudioManager.PlayButtonSound();
		// When cur equals max no attempts remain, so the refresh is refused.
		if (this.mGhostModel.ghostListValue.cur == this.mGhostModel.ghostListValue.max)
		{
			LabelAlert.Show("No more demon hunt attempts left.！", null);
			return;
		}
		if (this.CheckHasTargetGhost())
		{
			Alert.Show("Current target demon，Confirm refresh", "Notes", 3u, null, new CloseEventHandler(this.ConfirmRefreshGhost));
		}
		else
		{
			this.mGhostModel.DoRefreshChoose();
		}
	}

	private void ConfirmRefreshGhost(uint detail)
	{
		if (detail == 1u)
		{
			this.mGhostModel.DoRefreshChoose();
		}
	}

	/// <summary>
	/// Only detail 1 goes ahead with the stored slot; any other answer hides the overlay that
	/// OnClickGhost showed.
	/// </summary>
	private void ConfirmCatchGhost(uint detail)
	{
		if (detail == 1u)
		{
			this.mGhostModel.DoCatchGhost(this.mGhostChooseValue.pos, this.mGhostChooseValue.targetid);
		}
		else
		{
			this.mOverlay.gameObject.SetActive(false);
		}
	}

	private void OnClickConfirmRefresh()
	{
		AudioManager.PlayButtonSound();
		if (this.refreshPanel.activeSelf)
		{
			this.refreshPanel.SetActive(false);
		}
		this.mGhostModel.DoRefreshChoose();
	}

	private void OnClickCancelRefresh()
	{
		AudioManager.PlayButtonSound();
		if (this.refreshPanel.activeSelf)
		{
			this.refreshPanel.SetActive(false);
		}
	}

	private void OnClickReward()
	{
		AudioManager.PlayButtonSound();
		if (!this.rewardPanel.activeSelf)
		{
			this.rewardPanel.SetActive(true);
		}
		// Routes the next exchange reply to open_exchange_succeed, so the panel fills instead of
		// only updating the red dot.
		this.mGhostModel.isCheckHasCanExchange = false;
		// On the panel's first opening its own Start sends the request, so only later openings
		// send it from here.
		if (!this.mGhostExchange.isFirstOpen)
		{
			this.mGhostModel.DoOpenExchange();
		}
	}

	private void OnClickCloseReward()
	{
		AudioManager.PlayButtonSound();
		if (this.rewardPanel.activeSelf)
		{
			this.rewardPanel.SetActive(false);
		}
	}

	private void OnClickGetReward()
	{
		AudioManager.PlayButtonSound();
		bool flag = false;
		// Requests an exchange for the first claimable entry only and then stops; the model's
		// reward popup still lists every claimable entry.
		for (int i = 0; i < this.mGhostModel.ghostExchangeDataValue.Count; i++)
		{
			if (this.mGhostModel.ghostExchangeDataValue[i].status == 1)
			{
				this.mGhostModel.DoGhostExchange(this.mGhostModel.ghostExchangeDataValue[i].exid);
				flag = true;
				return;
			}
		}
		if (!flag)
		{
			LabelAlert.Show("No available rewards.！", null);
		}
	}

	/// <summary>
	/// Runs once for each target animation that finishes shrinking. Each run resets the catch
	/// count, hides the overlay and redraws from the model's latest list.
	/// </summary>
	private void OnFinishGhostTargetEffect(string type, object data)
	{
		this.mGhostModel.nowCatchedGhost = 0;
		this.mOverlay.gameObject.SetActive(false);
		this.GhostChoostEvent();
	}

	/// <summary>
	/// The reply goes to the model's refresh callback, which reopens the exchange with red-dot
	/// routing off so the panel redraws.
	/// </summary>
	private void OnGhostRefreshExchange(string type, object data)
	{
		this.mGhostModel.DoRefreshExchange();
	}
}
