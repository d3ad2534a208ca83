/*
 * Builds and refreshes the row of five selectable demon slots on the hunt screen, along with the
 * labels for remaining attempts, refresh cost, owned tickets and progress. Awake creates the
 * renderer list. Start looks up the child widgets, reads the user and instantiates the slots.
 * UpdateGhostChoose later overwrites the slot data and labels from a GhostListValue supplied by
 * the owning screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GhostChooseController : MonoBehaviour
{
	public UILabel todayTimes;

	public UILabel refreshCost;

	public UIGrid grid;

	/// <summary>
	/// Copied into each slot's click listener in CreateGhostChoose, so it has to hold the handler
	/// when the slots are built; assigning it later doesn't reach slots that already exist.
	/// </summary>
	public UIEventListener.VoidDelegate onClickGhost;

	private List<UIGhostChooseItemRenderer> mGhostChoose;

	private UIProgressBar mProgressBar;

	private UILabel mProgressLabel;

	private UILabel mOwnTicket;

	private UISprite mRedDot;

	private UserValue user;

	private void Start()
	{
		this.mProgressBar = UnityHelper.Get<UIProgressBar>(base.transform, "Ghost/ProgressBar");
		this.mProgressLabel = UnityHelper.GetLabel(base.transform, "Ghost/Label");
		this.mOwnTicket = UnityHelper.GetLabel(base.transform, "BottomInfo/OwnTicket");
		this.mRedDot = UnityHelper.GetSprite(base.transform, "BottomInfo/Reward/RedDot");
		this.user = GlobalModel.GetUser();
		this.CreateGhostChoose();
	}

	private void Update()
	{
	}

	private void Awake()
	{
		this.mGhostChoose = new List<UIGhostChooseItemRenderer>();
	}

	private void CreateGhostChoose()
	{
		GameObject original = AssetManager.LoadAtModule("GhostChooseItemRenderer", "Ghost");
		for (int i = 0; i < 5; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
			gameObject.transform.parent = this.grid.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			// Placeholder data whose pos, 1 to 5, is the key that UpdateGhostChoose matches server
			// entries against.
			GhostChooseValue value = new GhostChooseValue
			{
				pos = i + 1,
				targetid = 0
			};
			UIGhostChooseItemRenderer component = gameObject.GetComponent<UIGhostChooseItemRenderer>();
			component.Data = value;
			this.mGhostChoose.Add(component);
			UIEventListener.Get(gameObject).onClick = this.onClickGhost;
		}
		this.grid.repositionNow = true;
	}

	/// <summary>
	/// Writes through user and mOwnTicket, so Start must have run first.
	/// </summary>
	public void UpdateGhostChoose(object obj)
	{
		GhostListValue ghostListValue = (GhostListValue)obj;
		// Remaining attempts are max minus cur, so max 10 and cur 3 shows 7/10.
		this.todayTimes.text = string.Concat(new object[]
		{
			"Today’s hunt attempts：[00FF00]",
			ghostListValue.max - ghostListValue.cur,
			"/",
			ghostListValue.max,
			"[-]"
		});
		if (ghostListValue.max - ghostListValue.cur == 0)
		{
			this.user.ext_icon[8] = 0;
		}
		// A zero gold cost puts 0 before the gold figure, and any other cost puts 1.
		if (ghostListValue.gold == 0)
		{
			this.refreshCost.text = "Cost: [ffff00]  0 or   " + ghostListValue.gold + "[-]";
		}
		else
		{
			this.refreshCost.text = "Cost: [ffff00]  1 or   " + ghostListValue.gold + "[-]";
		}
		GlobalModel model = ModelManager.GetModel<GlobalModel>();
		DirectValue directByID = model.GetDirectByID(12084);
		if (directByID != null)
		{
			this.mOwnTicket.text = "Owned:  " + directByID.num + string.Empty;
		}
		else
		{
			this.mOwnTicket.text = "Owned:  0";
		}
		this.SetProgress(ghostListValue.num);
		// Each slot whose pos matches a server choose entry takes that entry as its data, and
		// unmatched slots keep what they had.
		for (int i = 0; i < this.mGhostChoose.Count; i++)
		{
			for (int j = 0; j < ghostListValue.choose.Count; j++)
			{
				GhostChooseValue ghostChooseValue = (GhostChooseValue)this.mGhostChoose[i].Data;
				if (ghostListValue.choose[j].pos == ghostChooseValue.pos)
				{
					this.mGhostChoose[i].Data = ghostListValue.choose[j];
				}
			}
		}
	}

	private void SetProgress(int ratio)
	{
		// The bar fills to num over 141, so 47 gives about 0.33 and the label 47/141.
		this.mProgressBar.value = (float)ratio / 141f;
		this.mProgressLabel.text = ratio.ToString() + "/141";
	}

	public void SetRedDot(bool status)
	{
		this.mRedDot.gameObject.SetActive(status);
	}
}
