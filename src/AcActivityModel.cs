/*
 * Plain data holders for the hell store: one shop entry with its exchanged flag, the full store
 * state from an open response with its entry list, free-refresh count and countdown, and a refresh
 * result.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地狱商店物品
/// </summary>
public class HellStoreItemValue
{
	public int bid;
	public string ctype;
	public int id;
	public int sid;
	public int num;
	public int has;		// 是否已兑换 0:没有兑换 1:已兑换
}

/// <summary>
/// 地狱商店刷新
/// </summary>
public class HellStoreRefreshValue
{
	public ActionResult actionResult;
	public List<HellStoreItemValue> shopList;
	public int dfrom;
}

// 地狱商店对象
public class HellStoreValue
{
	public ActionResult actionResult;
	public List<HellStoreItemValue> shopList;
	public int ctime;
	public int fcount;
	public int max;
}
