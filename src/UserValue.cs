/// <summary>
/// Holds a player's account, currency, timer and capacity values as plain public fields, and works
/// out how many slots are unlocked from a level by checking thresholds from highest to lowest. Both
/// lineup methods use the stored level when they are given -1, while OpenGenuineCount always reads
/// the stored level.
/// </summary>
public class UserValue
{
    public int id = 0;
    public string accountId;
    public string nickname;
    public int level;
    public int hero_id;
    public int exp;
    public int sex;
    public int max_level = 95;
    public int max_exp;
    public int is_newer;
    public int step_point;
    public int family_id = 0;
    public string family_name;
    public int family_place = 0;
    public int fate_lv;
    public int gold;
    public int silver;
    public int vip_lv;
    public int vip_point;
    public int hero_soul;
    public int seyen;
    public int battle_num;
    public int orders;
    public int orders_max;
    public int order_left_time;
    public int order_full_time;
    public int endurace;
    public int endu_max;
    public int endu_left_time;
    public int endu_full_time;

    public int max_hero;
    public int max_hero_expand = 200;
    public int max_direct;
    public int max_direct_expand = 100;
    public int max_dress;
    public int max_dress_expand = 200;
    public int max_equip_fragment;
    public int max_equip_fragment_expand = 100;
    public int max_equip;
    public int max_equip_expand = 100;
    public int max_treasure;
    public int max_treasure_expand = 100;
    public int max_treasure_fragment;
    public int max_treasure_fragment_expand = 200;
    public int max_genuine;
    public int max_genuine_expand = 200;

    public ASObject first_pay_flag;
    public int haspay;
    public int service_gift;
    public int[] form_data;
    public int[] activity_id;
    public System.Collections.Generic.List<int> pay_money;
    public int[] ext_icon;
	 
	//real info
	public string real_icon;
	public string real_half_body;
	public string real_full_body;

    /// <summary>
    /// Thresholds are checked from highest down, so the first match wins: level 20 fails 22 but
    /// passes 18, giving 5. Any level below 2, including zero and negatives other than -1, gives 1.
    /// </summary>
    public int GetLineupHeroCount(int value = -1)
    {
        // -1 means "use this player's own level", so a level of -1 itself can never be asked
        // about.
        if (value == -1)
        {
            value = level;
        }

        if (value >= 22)
        {
            return 6;
        }
        else if (value >= 18)
        {
            return 5;
        }
        else if (value >= 12)
        {
            return 4;
        }
        else if (value >= 5)
        {
            return 3;
        }
        else if (value >= 2)
        {
            return 2;
        }

        return 1;
    }

    /// <summary>
    /// Uses the same descending check as GetLineupHeroCount, but with higher thresholds and a
    /// lowest result of 0: level 24 gives 0, level 25 gives 1 and level 65 gives 5.
    /// </summary>
    public int GetLineupPartnerCount(int value = -1)
    {
        if (value == -1)
        {
            value = level;
        }

        if (value >= 80)
        {
            return 6;
        }
        else if (value >= 60)
        {
            return 5;
        }
        else if (value >= 50)
        {
            return 4;
        }
        else if (value >= 40)
        {
            return 3;
        }
        else if (value >= 30)
        {
            return 2;
        }
        else if (value >= 25)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Reads the stored level directly and cannot be given another one. The count jumps from 0 to 2
    /// at level 35, so no level gives 1; level 47 passes 45 and gives 4.
    /// </summary>
    public int OpenGenuineCount
    {
        get
        {
            if (level >= 80)
            {
                return 8;
            }
            else if (level >= 70)
            {
                return 7;
            }
            else if (level >= 60)
            {
                return 6;
            }
            else if (level >= 50)
            {
                return 5;
            }
            else if (level >= 45)
            {
                return 4;
            }
            else if (level >= 40)
            {
                return 3;
            }
            else if (level >= 35)
            {
                return 2;
            }
            return 0;
        }
    }
}
