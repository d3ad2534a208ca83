/*
 * Shows the four target demons of the current set and plays the set-complete effect. Start builds
 * four placeholder renderers, and UpdateGhostTarget fills them and the reward text from a
 * GhostListValue. ShowEffect starts a chain of two frame animations, a flight and a shrink, where
 * each stage starts when the last animation of the one before it finishes. The end of the chain is
 * reported through eventHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GhostTargetController : MonoBehaviour
{
	public UILabel ghostGas;

	public UILabel ghostCombineName;

	public UIGrid grid;

	public UIAnimation[] effectAnimations1;

	public UIAnimation[] effectAnimations2;

	private Vector3 vector;

	private List<UIGhostTargetItemRenderer> mGhostTarget;

	public TypeEventHandler eventHandler;

	private void Start()
	{
		this.mGhostTarget = new List<UIGhostTargetItemRenderer>();
		this.CreateGhostTarget();
	}

	private void Update()
	{
	}

	private void Awake()
	{
	}

	private void CreateGhostTarget()
	{
		GameObject original = AssetManager.LoadAtModule("GhostTargetItemRenderer", "Ghost");
		for (int i = 0; i < 4; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
			gameObject.transform.parent = this.grid.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			GhostTargetValue value = new GhostTargetValue
			{
				pos = i + 1,
				target = 0,
				status = 0
			};
			UIGhostTargetItemRenderer component = gameObject.GetComponent<UIGhostTargetItemRenderer>();
			component.Data = value;
			this.mGhostTarget.Add(component);
		}
		this.grid.repositionNow = true;
	}

	public void UpdateGhostTarget(object obj)
	{
		GhostListValue ghostListValue = (GhostListValue)obj;
		// ghost_gas fills in the reward figure.
		this.ghostGas.text = "Hunt all [FF34B3]4[-] demons.\nReward[00FF00]" + ghostListValue.ghost_gas + "[-]Demon Spirit!";
		this.ghostCombineName.text = ghostListValue.target.title;
		// Renderer i takes target entry i, and an empty target list leaves the renderers
		// unchanged.
		for (int i = 0; i < this.mGhostTarget.Count; i++)
		{
			for (int j = 0; j < ghostListValue.target.list.Count; j++)
			{
				this.mGhostTarget[i].Data = ghostListValue.target.list[i];
			}
		}
	}

	public void ShowEffect()
	{
		for (int i = 0; i < this.mGhostTarget.Count; i++)
		{
			GhostTargetValue ghostTargetValue = (GhostTargetValue)this.mGhostTarget[i].Data;
			// Marks every renderer as caught before the effect starts.
			ghostTargetValue.status = 1;
			this.mGhostTarget[i].Data = ghostTargetValue;
		}
		// effectAnimations2 and mGhostTarget are indexed with this length too, so each needs at
		// least as many entries.
		for (int j = 0; j < this.effectAnimations1.Length; j++)
		{
			this.effectAnimations1[j].gameObject.SetActive(true);
			this.effectAnimations2[j].gameObject.SetActive(false);
			this.effectAnimations1[j].Play();
			this.effectAnimations1[j].transform.localPosition = this.GetPosition(j);
			this.effectAnimations2[j].transform.localPosition = this.GetPosition(j);
			if (j == this.effectAnimations1.Length - 1)
			{
				// Only the last animation's finish starts BeginChange.
				this.effectAnimations1[j].onFinished = new EventDelegate.Callback(this.BeginChange);
			}
		}
	}

	private void BeginChange()
	{
		for (int i = 0; i < this.effectAnimations1.Length; i++)
		{
			this.mGhostTarget[i].ShowDisappearEffect();
			this.effectAnimations1[i].gameObject.SetActive(false);
			this.effectAnimations2[i].gameObject.SetActive(true);
			this.effectAnimations2[i].height = 98;
			this.effectAnimations2[i].width = 98;
			this.effectAnimations2[i].Play();
			if (i == this.effectAnimations2.Length - 1)
			{
				this.effectAnimations2[i].onFinished = new EventDelegate.Callback(this.BeginMove);
			}
		}
	}

	private void BeginMove()
	{
		for (int i = 0; i < this.effectAnimations2.Length; i++)
		{
			TweenPosition tweenPosition = TweenPosition.Begin(this.effectAnimations2[i].gameObject, 0.5f, new Vector3(245f, -140f, 0f));
			tweenPosition.method = UITweener.Method.EaseOut;
		}
		// The delay matches the 0.5 s flight, so shrinking starts when the effects land.
		UpdateManager.GetInstance().DelayCall(new VoidEventHandler(this.OnFinishedMove), 0.5f);
	}

	private void OnFinishedMove()
	{
		for (int i = 0; i < this.effectAnimations2.Length; i++)
		{
			UIWidget component = this.effectAnimations2[i].GetComponent<UIWidget>();
			TweenWidth.Begin(component, 0.4f, 0);
			TweenHeight tweenHeight = TweenHeight.Begin(component, 0.4f, 0);
			// Every animation's height tween reports when it finishes, so eventHandler fires once
			// per entry in effectAnimations2.
			tweenHeight.AddOnFinished(new EventDelegate.Callback(this.OnFinishedScale));
			TweenPosition.Begin(this.effectAnimations2[i].gameObject, 0.4f, new Vector3(245f, -140f, 0f));
		}
	}

	private void OnFinishedScale()
	{
		this.eventHandler.Invoke("finish_ghost_target_effect", null);
	}

	private Vector3 GetPosition(int pos)
	{
		// Maps indexes 0 to 3 onto a 2x2 grid: 0 is (-60,45), 1 is (58,45), 2 is (-60,-72) and 3
		// is (58,-72). Any other index returns the last vector that was set.
		if (pos == 0)
		{
			this.vector.x = -60f;
			this.vector.y = 45f;
		}
		if (pos == 1)
		{
			this.vector.x = 58f;
			this.vector.y = 45f;
		}
		if (pos == 2)
		{
			this.vector.x = -60f;
			this.vector.y = -72f;
		}
		if (pos == 3)
		{
			this.vector.x = 58f;
			this.vector.y = -72f;
		}
		return this.vector;
	}
}
