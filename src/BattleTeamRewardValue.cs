/*
 * Collects the rewards shown after a team battle, together with exp, silver and soul totals and
 * the result. AddReward drops null and id-0 entries, folds "exp" entries into exp, and leaves out
 * bid 9 entries with ids 99913 to 99919. The array overload applies the same rules to each element
 * and ignores a null array.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTeamRewardValue
{
    public BattleResult result;
    public List<ResourceValue> rewards;

    public int exp;
    public int silver;
    public int soul;

    public BattleTeamRewardValue()
    {
        rewards = new List<ResourceValue>();
    }

    /// <summary>
    /// A linear search that returns the first entry with that id, or null.
    /// </summary>
    public ResourceValue GetRewrd(int id)
    {
        for (int i = 0; i < rewards.Count; ++i)
        {
            if (rewards[i].id == id)
            {
                return rewards[i];
            }
        }
        return null;
    }

    public void AddReward(ResourceValue reward)
    {
        if (reward == null || reward.id == 0)
        {
            return;
        }
        if (reward.ctype == "exp")
        {
            exp += reward.num;
            return;
        }
        if (reward.bid == 9 && reward.id >= 99913 && reward.id <= 99919)
        {
            return;
        }

        rewards.Add(reward);
    }
    public void AddReward(ResourceValue[] list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Length; i++)
        {
            AddReward(list[i]);
        }
    }
}
