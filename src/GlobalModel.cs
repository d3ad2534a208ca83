// Protocol: (2,1) player data: request {}; the reply's data holds "user" (UserValue fields) and the
// lists "direct", "treasure", "equip", "equip_fragment", "dress", "hero", "genuine",
// "equip_collect", "treasure_collect", "daoheng_hero" (a missing list is empty).
// (2,2) pushed by the server when the player's data changes: "user" (changed fields only),
// "direct", "treasure", "equip", "equip_fragment", "dress", "genuine", "hero" (changed entries; a
// count of 0 removes a direct, treasure or fragment entry).
using System;
using System.Collections.Generic;
using BELVODOR.Common;

/// <summary>
/// The player's own data, loaded once after entering the game and kept up to date by the other models.
/// </summary>
public class GlobalModel : Model
{
    /// <summary>
    /// Null until the (2,1) reply arrives; (2,2) pushes never reassign this reference but pass it
    /// to ObjectHelper.SetValue, so callers holding it keep the same object.
    /// </summary>
    public UserValue User;
    public List<DirectValue> Direct = new List<DirectValue>();
    public List<TreasureValue> Treasures = new List<TreasureValue>();
    public List<EquipValue> Equips = new List<EquipValue>();
    public List<EquipFragmentValue> EquipFragments = new List<EquipFragmentValue>();
    public List<EquipDressValue> EquipDresses = new List<EquipDressValue>();
    /// <summary>
    /// EquipCollect, TreasuresCollect and DaohengHeroes are set only by the (2,1) reply; the (2,2)
    /// handler leaves them as they are.
    /// </summary>
    public List<CollectInfoVO> EquipCollect = new List<CollectInfoVO>();
    public List<CollectInfoVO> TreasuresCollect = new List<CollectInfoVO>();
    public List<DaoHengHeroValue> DaohengHeroes = new List<DaoHengHeroValue>();
    /// <summary>
    /// Heroes and genuines are reached only through the lookups and filters below, which return
    /// single held entries or new lists.
    /// </summary>
    private List<HeroValue> mHeroes = new List<HeroValue>();
    private List<GenuineValue> mGenuines = new List<GenuineValue>();

    public GlobalModel()
    {
        // (2,1) answers DoInitializeData, while (2,2) is pushed by the server, so its handler runs
        // without any request from this model.
        SocketManager.GetInstance().RegisterCallback(2, 1, InitializeDataCallback, true);
        SocketManager.GetInstance().RegisterCallback(2, 2, UpdateDataCallback, true);
    }

    public static UserValue GetUser()
    {
        // Goes through ModelManager, so it reads the GlobalModel instance registered there and
        // gives null until that instance has handled the (2,1) reply.
        return ModelManager.GetModel<GlobalModel>().User;
    }

    public void DoInitializeData()
    {
        // The reply is stored by InitializeDataCallback, which raises Complete when done.
        SocketManager.GetInstance().PushMessage(2, 1, new ASObject());
    }

    private void InitializeDataCallback(ASObject response, ASObject request)
    {
        // Each list is replaced by a new object, not merged, so a caller still holding a list from
        // before sees none of this data; a missing or null key gives an empty list.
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
        // Raised only after every field above is set, so a handler may read any of them.
        NotifyAnObserver("Complete");
    }

    private void UpdateDataCallback(ASObject response, ASObject request)
    {
        if (response.ContainsKey("user"))
        {
            // The partial user data is handed to ObjectHelper.SetValue together with the held
            // User, and UpdateUserAfter is raised afterwards.
            ObjectHelper.SetValue(User, response["user"]);
            NotifyAnObserver("UpdateUserAfter");
        }
        foreach (DirectValue value in GetList<DirectValue>(response, "direct"))
        {
            // Update returns the held entry after copying into it. When num is 0 or less, the
            // entry is taken out, yet observers still receive it, so they can tell a removal by
            // its num. A new etid arriving with num 0 is added by Update and removed at once,
            // leaving the list as it was.
            DirectValue direct = Update(Direct, value, Etid);
            if (direct.num <= 0)
            {
                Direct.Remove(direct);
            }
            NotifyAnObserver("UpdateDirect", direct);
        }
        foreach (TreasureValue value in GetList<TreasureValue>(response, "treasure"))
        {
            // UpdateTreasure carries over the held isNew flag before merging; removal and notice
            // then follow the same rule as directs.
            TreasureValue treasure = UpdateTreasure(value);
            if (treasure.num <= 0)
            {
                Treasures.Remove(treasure);
            }
            NotifyAnObserver("UpdateTreasure", treasure);
        }
        foreach (EquipValue value in GetList<EquipValue>(response, "equip"))
        {
            // Equips are only merged here: none is removed and no observer is notified;
            // RemoveEquip is what takes an equip out of the list.
            UpdateEquip(value);
        }
        foreach (EquipFragmentValue value in GetList<EquipFragmentValue>(response, "equip_fragment"))
        {
            // The lookup after the merge finds the held fragment for this etid, which Update has
            // just copied into or appended, so the held object is removed rather than the incoming
            // one.
            UpdateEquipFragment(value);
            if (value.num <= 0)
            {
                RemoveEquipFragment(GetEquipFragmentByTID(value.etid));
            }
        }
        foreach (EquipDressValue value in GetList<EquipDressValue>(response, "dress"))
        {
            // Dresses, genuines and heroes are merged without removal or notice, whatever their
            // values.
            Update(EquipDresses, value, Etid);
        }
        foreach (GenuineValue value in GetList<GenuineValue>(response, "genuine"))
        {
            UpdateGenuine(value);
        }
        foreach (HeroValue value in GetList<HeroValue>(response, "hero"))
        {
            UpdateHero(value);
        }
    }

    /// <summary>
    /// The Etid and Htid overloads are passed as method groups and the compiler picks the one whose
    /// parameter matches the list's T, so a new type given to Update needs its own overload and a
    /// branch in Copy.
    /// </summary>
    private static int Etid(DirectValue value)
    {
        return value.etid;
    }

    private static int Etid(EquipDressValue value)
    {
        return value.etid;
    }

    private static List<T> GetList<T>(ASObject data, string key)
    {
        object value;
        // A missing key and a null value both give a new empty list, so callers never get null;
        // ObjectHelper converts the raw value into List<T>.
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
        // A linear search that stops at the first id match, so when two entries share an id only
        // the first is updated.
        for (int i = 0; i < list.Count; i++)
        {
            if (id(list[i]) == id(value))
            {
                Copy(list[i], value);
                return list[i];
            }
        }
        // For a new id the incoming object itself becomes the held entry.
        list.Add(value);
        return value;
    }

    /// <summary>
    /// Dispatches on the held object's runtime type and casts value to that same type. Only the
    /// fields named in a branch are copied, and the id is not copied because it already matches. A
    /// held type with no branch keeps all its old fields.
    /// </summary>
    private static void Copy(object held, object value)
    {
        if (held is DirectValue)
        {
            DirectValue direct = (DirectValue)held;
            direct.item_id = ((DirectValue)value).item_id;
            direct.num = ((DirectValue)value).num;
        }
        else if (held is TreasureValue)
        {
            TreasureValue treasure = (TreasureValue)held;
            TreasureValue from = (TreasureValue)value;
            treasure.item_id = from.item_id;
            treasure.num = from.num;
            treasure.level = from.level;
            treasure.refine = from.refine;
            treasure.hpos = from.hpos;
            // isNew was already set from the held entry by UpdateTreasure, so copying it back
            // leaves the flag unchanged.
            treasure.isNew = from.isNew;
        }
        else if (held is EquipValue)
        {
            EquipValue equip = (EquipValue)held;
            EquipValue from = (EquipValue)value;
            equip.item_id = from.item_id;
            equip.level = from.level;
            equip.hpos = from.hpos;
            equip.property_add = from.property_add;
        }
        else if (held is EquipFragmentValue)
        {
            EquipFragmentValue fragment = (EquipFragmentValue)held;
            fragment.item_id = ((EquipFragmentValue)value).item_id;
            fragment.num = ((EquipFragmentValue)value).num;
        }
        else if (held is EquipDressValue)
        {
            EquipDressValue dress = (EquipDressValue)held;
            EquipDressValue from = (EquipDressValue)value;
            dress.item_id = from.item_id;
            dress.level = from.level;
            dress.hpos = from.hpos;
        }
        else if (held is HeroValue)
        {
            HeroValue hero = (HeroValue)held;
            HeroValue from = (HeroValue)value;
            hero.hero_id = from.hero_id;
            hero.hero_name = from.hero_name;
            hero.hero_level = from.hero_level;
            hero.relive_level = from.relive_level;
            hero.hpos = from.hpos;
            hero.form_id = from.form_id;
        }
        else if (held is GenuineValue)
        {
            GenuineValue genuine = (GenuineValue)held;
            GenuineValue from = (GenuineValue)value;
            genuine.item_id = from.item_id;
            genuine.level = from.level;
            genuine.hpos = from.hpos;
            genuine.position = from.position;
        }
    }

    private static int Etid(TreasureValue value)
    {
        return value.etid;
    }

    private static int Etid(EquipValue value)
    {
        return value.etid;
    }

    private static int Etid(EquipFragmentValue value)
    {
        return value.etid;
    }

    private static int Etid(GenuineValue value)
    {
        return value.etid;
    }

    private static int Htid(HeroValue value)
    {
        return value.htid;
    }

    public DirectValue GetDirectByID(int itemId)
    {
        // Matches by item_id, not etid, and returns the first entry holding that item, or null
        // when none does.
        foreach (DirectValue direct in Direct)
        {
            if (direct.item_id == itemId)
            {
                return direct;
            }
        }
        return null;
    }

    public TreasureValue UpdateTreasure(TreasureValue value)
    {
        // A treasure counts as new by default; if an entry with this etid is already held, its
        // flag is carried over, so the flag set on first arrival survives later updates. For
        // example, held etid 5 with isNew false plus an update for etid 5 keeps false, while an
        // update for unheld etid 9 is added with true. The passed value is changed in place.
        value.isNew = true;
        foreach (TreasureValue held in Treasures)
        {
            if (held.etid == value.etid)
            {
                value.isNew = held.isNew;
            }
        }
        return Update(Treasures, value, Etid);
    }

    public EquipValue UpdateEquip(EquipValue value)
    {
        return Update(Equips, value, Etid);
    }

    public void RemoveEquip(int etid)
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited; every entry with
        // this etid is removed, not just the first.
        for (int i = Equips.Count - 1; i >= 0; i--)
        {
            if (Equips[i].etid == etid)
            {
                Equips.RemoveAt(i);
            }
        }
    }

    public EquipFragmentValue GetEquipFragmentByTID(int etid)
    {
        foreach (EquipFragmentValue fragment in EquipFragments)
        {
            if (fragment.etid == etid)
            {
                return fragment;
            }
        }
        return null;
    }

    public void UpdateEquipFragment(EquipFragmentValue value)
    {
        Update(EquipFragments, value, Etid);
    }

    public void RemoveEquipFragment(EquipFragmentValue value)
    {
        // Removes by reference; a null or unheld value leaves the list unchanged.
        EquipFragments.Remove(value);
    }

    public HeroValue GetHeroByTID(int htid)
    {
        foreach (HeroValue hero in mHeroes)
        {
            if (hero.htid == htid)
            {
                return hero;
            }
        }
        return null;
    }

    public HeroValue GetHeroByHPos(int hpos)
    {
        // All backups share hpos 0, so for 0 this returns only the first one found.
        foreach (HeroValue hero in mHeroes)
        {
            if (hero.hpos == hpos)
            {
                return hero;
            }
        }
        return null;
    }

    public HeroValue UpdateHero(HeroValue value)
    {
        return Update(mHeroes, value, Htid);
    }

    public List<HeroValue> GetLineupHeroes()
    {
        // The ranges are inclusive: 1 to 6 is the line-up, 7 to 12 the partners, 0 the backups; a
        // hero with any other hpos is in none of them.
        return GetHeroes(1, 6);
    }

    public List<HeroValue> GetPartnerHeroes()
    {
        return GetHeroes(7, 12);
    }

    public List<HeroValue> GetBackupHeroes()
    {
        return GetHeroes(0, 0);
    }

    private List<HeroValue> GetHeroes(int minPos, int maxPos)
    {
        // A new list on each call, so callers can add to it, as HeroHelper does with partners,
        // without changing mHeroes.
        List<HeroValue> list = new List<HeroValue>();
        foreach (HeroValue hero in mHeroes)
        {
            if (hero.hpos >= minPos && hero.hpos <= maxPos)
            {
                list.Add(hero);
            }
        }
        return list;
    }

    public GenuineValue UpdateGenuine(GenuineValue value)
    {
        return Update(mGenuines, value, Etid);
    }

    public List<GenuineValue> GetGenuinesByHPos(int hpos)
    {
        // With hpos 0 this gives the genuines set on no hero.
        List<GenuineValue> list = new List<GenuineValue>();
        foreach (GenuineValue genuine in mGenuines)
        {
            if (genuine.hpos == hpos)
            {
                list.Add(genuine);
            }
        }
        return list;
    }

    public List<TreasureValue> GetTreasuresByMinorType(int minorType)
    {
        List<TreasureValue> list = new List<TreasureValue>();
        foreach (TreasureValue treasure in Treasures)
        {
            // An entry whose item_id has no table row is left out, as in GetEquipsByMinorType and
            // GetBackupGenuinesExceptExp.
            XmlItemTreasure xml = XmlModel.Get<XmlItemTreasure>(treasure.item_id);
            if (xml != null && xml.minor_type == minorType)
            {
                list.Add(treasure);
            }
        }
        return list;
    }

    public List<EquipValue> GetEquipsByMinorType(int minorType)
    {
        List<EquipValue> list = new List<EquipValue>();
        foreach (EquipValue equip in Equips)
        {
            XmlItemArm xml = XmlModel.Get<XmlItemArm>(equip.item_id);
            if (xml != null && xml.minor_type == minorType)
            {
                list.Add(equip);
            }
        }
        return list;
    }

    // The genuines not set on this hero, leaving out experience genuines (no base attribute).
    public List<GenuineValue> GetBackupGenuinesExceptExp(int hpos)
    {
        List<GenuineValue> list = new List<GenuineValue>();
        foreach (GenuineValue genuine in mGenuines)
        {
            // With hpos 0 the result holds only genuines set on some hero; a genuine without an
            // XmlZhenqi row is left out.
            XmlZhenqi xml = XmlModel.Get<XmlZhenqi>(genuine.item_id);
            if (genuine.hpos != hpos && xml != null && !string.IsNullOrEmpty(xml.base_attrl))
            {
                list.Add(genuine);
            }
        }
        return list;
    }

    public DaoHengHeroValue GetDaohengHeroByID(int heroId)
    {
        // Searches only what the (2,1) reply gave, since (2,2) pushes never touch DaohengHeroes;
        // returns the first match by hero_id, or null.
        foreach (DaoHengHeroValue hero in DaohengHeroes)
        {
            if (hero.hero_id == heroId)
            {
                return hero;
            }
        }
        return null;
    }
}
