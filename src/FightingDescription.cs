/*
 * Closes the rules popup by destroying its whole object when Close is clicked.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingDescription : UIScriptBehaviour
{
	protected override void Start()
	{
		UIButton close = UnityHelper.GetButton(transform, "Close");
		EventDelegate.Add(close.onClick, OnClickClose);
		
		base.Start();
	}
	
	private void OnClickClose()
	{
		Destroy(gameObject);
	}
}
