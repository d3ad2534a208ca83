/*
 * Opens one shared hell battle reward popup and feeds it reward data. The list overload converts
 * resources to display values and passes them to the ArrayList overload. That overload creates and
 * opens the popup only on first use; later calls just replace its title, close handler and data
 * and redraw it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 地狱战场奖励框
/// </summary>
public class HellBattleRewardPopup : RewardPopup
{
    
    private static HellBattleRewardPopup mInstance = null;

    public static void Show(List<ResourceValue> data,
        EventHandler closeHandler = null, string tittle = "")
    {
        
        if (data == null)
        {
            return;
        }
        
        ArrayList newData = new ArrayList();

        for (int i = 0; i < data.Count; i++)
        {
            // Entries with bid 9 get ctype resource before conversion, and entries whose
            // conversion yields null are dropped rather than shown.
            if (data[i].bid == 9)
            {
                data[i].ctype = "resource";
            }
            object value = data[i].ToValue();
            if (value != null)
            {
                newData.Add(value);
            }
        }

        Show(newData, closeHandler, tittle);
    }

    public static void Show(ArrayList data,
        EventHandler closeHandler = null, string tittle = "")
    {
        if (mInstance == null)
        {
            var obj = AssetManager.LoadAtModule("HellBattleRewardPopup", "HellBattle");
            var tr = GameObject.Instantiate(obj) as GameObject;

            mInstance = tr.GetComponent<HellBattleRewardPopup>();
            mInstance.Open();
        }
        mInstance.TitleString = tittle;
        mInstance.CloseHandler = closeHandler;
        mInstance.Data = data;
        mInstance.InvalidNow();
    }
}
