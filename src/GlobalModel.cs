// Protocol: (2,1) player data: request {}; the reply's data holds "user" (UserValue fields) and the
// lists "direct", "treasure", "equip", "equip_fragment", "dress", "hero", "genuine",
// "equip_collect", "treasure_collect", "daoheng_hero" (a missing list is empty).
// (2,2) pushed by the server when the player's data changes: "user" (changed fields only),
// "direct", "treasure" (changed entries; a count of 0 removes the entry), "dress" (a moved dress).
using System;
using System.Collections.Generic;
using System.Reflection;
using BELVODOR.Common;

/// <summary>
/// The player's own data, loaded once after entering the game and kept up to date by the other models.
/// </summary>
public class GlobalModel : Model
{
    public UserValue User;
    public List<DirectValue> Direct = new List<DirectValue>();
    public List<TreasureValue> Treasures = new List<TreasureValue>();
    public List<EquipValue> Equips = new List<EquipValue>();
    public List<EquipFragmentValue> EquipFragments = new List<EquipFragmentValue>();
    public List<EquipDressValue> EquipDresses = new List<EquipDressValue>();
    public List<CollectInfoVO> EquipCollect = new List<CollectInfoVO>();
    public List<CollectInfoVO> TreasuresCollect = new List<CollectInfoVO>();
    public List<DaoHengHeroValue> DaohengHeroes = new List<DaoHengHeroValue>();
    private List<HeroValue> mHeroes = new List<HeroValue>();
    private List<GenuineValue> mGenuines = new List<GenuineValue>();

    public GlobalModel()
    {
        SocketManager.GetInstance().RegisterCallback(2, 1, InitializeDataCallback, true);
        SocketManager.GetInstance().RegisterCallback(2, 2, UpdateDataCallback, true);
    }

    public static UserValue GetUser()
    {
        return ModelManager.GetModel<GlobalModel>().User;
    }

    public void DoInitializeData()
    {
        SocketManager.GetInstance().PushMessage(2, 1, new ASObject());
    }

    private void InitializeDataCallback(ASObject response, ASObject request)
    {
        User = ObjectHelper.Get<UserValue>(response["user"]);
        Direct = GetList<DirectValue>(response, "direct");
        Treasures = GetList<TreasureValue>(response, "treasure");
        Equips = GetList<EquipValue>(response, "equip");
        EquipFragments = GetList<EquipFragmentValue>(response, "equip_fragment");
        EquipDresses = GetList<EquipDressValue>(response, "dress");
        mHeroes = GetList<HeroValue>(response, "hero");
        mGenuines = GetList<GenuineValue>(response, "genuine");
        EquipCollect = GetList<CollectInfoVO>(response, "equip_collect");
        TreasuresCollect = GetList<CollectInfoVO>(response, "treasure_collect");
        DaohengHeroes = GetList<DaoHengHeroValue>(response, "daoheng_hero");
        NotifyAnObserver("Complete");
    }

    private void UpdateDataCallback(ASObject response, ASObject request)
    {
        if (response.ContainsKey("user"))
        {
            ObjectHelper.SetValue(User, response["user"]);
            NotifyAnObserver("UpdateUserAfter");
        }
        foreach (DirectValue value in GetList<DirectValue>(response, "direct"))
        {
            DirectValue direct = Update(Direct, value, v => v.etid);
            if (direct.num <= 0)
            {
                Direct.Remove(direct);
            }
            NotifyAnObserver("UpdateDirect", direct);
        }
        foreach (TreasureValue value in GetList<TreasureValue>(response, "treasure"))
        {
            TreasureValue treasure = UpdateTreasure(value);
            if (treasure.num <= 0)
            {
                Treasures.Remove(treasure);
            }
            NotifyAnObserver("UpdateTreasure", treasure);
        }
        foreach (EquipDressValue value in GetList<EquipDressValue>(response, "dress"))
        {
            Update(EquipDresses, value, DressId);
        }
    }

    private static int DressId(EquipDressValue value)
    {
        return value.etid;
    }

    private static List<T> GetList<T>(ASObject data, string key)
    {
        object value;
        if (data.TryGetValue(key, out value) && value != null)
        {
            return ObjectHelper.Get<List<T>>(value);
        }
        return new List<T>();
    }

    // Copies the new value into the one held with the same id, so that every list showing it sees
    // the change; a new id is added. Returns the held value.
    private static T Update<T>(List<T> list, T value, Func<T, int> id) where T : class
    {
        T held = list.Find(v => id(v) == id(value));
        if (held == null)
        {
            list.Add(value);
            return value;
        }
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            field.SetValue(held, field.GetValue(value));
        }
        return held;
    }

    public DirectValue GetDirectByID(int itemId)
    {
        return Direct.Find(v => v.item_id == itemId);
    }

    public TreasureValue UpdateTreasure(TreasureValue value)
    {
        TreasureValue held = Treasures.Find(v => v.etid == value.etid);
        value.isNew = held == null || held.isNew;
        return Update(Treasures, value, v => v.etid);
    }

    public EquipValue UpdateEquip(EquipValue value)
    {
        return Update(Equips, value, v => v.etid);
    }

    public void RemoveEquip(int etid)
    {
        Equips.RemoveAll(v => v.etid == etid);
    }

    public EquipFragmentValue GetEquipFragmentByTID(int etid)
    {
        return EquipFragments.Find(v => v.etid == etid);
    }

    public void UpdateEquipFragment(EquipFragmentValue value)
    {
        Update(EquipFragments, value, v => v.etid);
    }

    public void RemoveEquipFragment(EquipFragmentValue value)
    {
        EquipFragments.Remove(value);
    }

    public HeroValue GetHeroByTID(int htid)
    {
        return mHeroes.Find(v => v.htid == htid);
    }

    public HeroValue GetHeroByHPos(int hpos)
    {
        return mHeroes.Find(v => v.hpos == hpos);
    }

    public HeroValue UpdateHero(HeroValue value)
    {
        return Update(mHeroes, value, v => v.htid);
    }

    public List<HeroValue> GetLineupHeroes()
    {
        return mHeroes.FindAll(v => v.hpos >= 1 && v.hpos <= 6);
    }

    public List<HeroValue> GetPartnerHeroes()
    {
        return mHeroes.FindAll(v => v.hpos >= 7 && v.hpos <= 12);
    }

    public List<HeroValue> GetBackupHeroes()
    {
        return mHeroes.FindAll(v => v.hpos == 0);
    }

    public GenuineValue UpdateGenuine(GenuineValue value)
    {
        return Update(mGenuines, value, v => v.etid);
    }

    public List<GenuineValue> GetGenuinesByHPos(int hpos)
    {
        return mGenuines.FindAll(v => v.hpos == hpos);
    }

    public List<TreasureValue> GetTreasuresByMinorType(int minorType)
    {
        return Treasures.FindAll(v =>
        {
            XmlItemTreasure xml = XmlModel.Get<XmlItemTreasure>(v.item_id);
            return xml != null && xml.minor_type == minorType;
        });
    }

    public List<EquipValue> GetEquipsByMinorType(int minorType)
    {
        return Equips.FindAll(v =>
        {
            XmlItemArm xml = XmlModel.Get<XmlItemArm>(v.item_id);
            return xml != null && xml.minor_type == minorType;
        });
    }

    /// <summary>
    /// The genuines not set on this hero, leaving out experience genuines (no base attribute).
    /// </summary>
    public List<GenuineValue> GetBackupGenuinesExceptExp(int hpos)
    {
        return mGenuines.FindAll(v =>
        {
            XmlZhenqi xml = XmlModel.Get<XmlZhenqi>(v.item_id);
            return v.hpos != hpos && xml != null && !string.IsNullOrEmpty(xml.base_attrl);
        });
    }

    public DaoHengHeroValue GetDaohengHeroByID(int heroId)
    {
        return DaohengHeroes.Find(v => v.hero_id == heroId);
    }
}
