using UnityEngine;

/// <summary>
/// The line-up screen. "Lineup" names the line-up heroes by place; the rows for the selected hero
/// (FormationModel.selectHero) follow: "Heroes" (the partners, then the backup heroes), "Equips"
/// and "Genuines" (what the selected hero wears, then the backup pieces) and "Dresses" (the
/// backup dresses). A row's "LineupHero" takes a partner down, or puts a backup hero in the first
/// free place of the line-up, else of the partners, else in the selected hero's place; "SetupEquip"
/// and "SetupGenuine" take a worn piece off the selected hero or set a backup one on it (a genuine
/// in its first free slot, else slot 1); "SetupDress" sets a dress on place 8; "CheckHero" and
/// "ShowDress" show the details. "OneKeyEquip" and "OneKeyGenuine" equip the best pieces. Each
/// reply rebuilds the screen from GlobalModel.
/// </summary>
public class FormationController : Controller
{
    private const int DRESS_PLACE = 8;

    private FormationModel mModel;
    private GlobalModel mGlobalModel;
    private UILabel mLineup;
    private UIListContent mHeroes;
    private UIListContent mEquips;
    private UIListContent mGenuines;
    private UIListContent mDresses;
    private EquipDressValue mSetupDress;

    protected override void Start()
    {
        mModel = ModelManager.GetModel<FormationModel>();
        mGlobalModel = ModelManager.GetModel<GlobalModel>();
        mLineup = UnityHelper.GetLabel(transform, "Lineup");
        mHeroes = CreateList("Heroes", "FormationBackupHeroRenderer");
        mEquips = CreateList("Equips", "FormationBackupEquipRenderer");
        mGenuines = CreateList("Genuines", "FormationBackupGenuineRenderer");
        mDresses = CreateList("Dresses", "DressBackupItemRenderer");
        EventDelegate.Add(UnityHelper.GetButton(transform, "OneKeyEquip").onClick, () => mModel.DoOneSetEquip(mModel.selectHero.hpos));
        EventDelegate.Add(UnityHelper.GetButton(transform, "OneKeyGenuine").onClick, () => mModel.DoOneSetGenuine(mModel.selectHero.hpos));
        mModel.AddObserver("LineupHeroSucceed", OnUpdate);
        mModel.AddObserver("lineupPartnerSucceed", OnUpdate);
        mModel.AddObserver("SetupItemSucceed", OnSetupItem);
        mModel.AddObserver("SetupGenuineSucceed", OnUpdate);
        OnUpdate(null);
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("LineupHeroSucceed", OnUpdate);
            mModel.RemoveObserver("lineupPartnerSucceed", OnUpdate);
            mModel.RemoveObserver("SetupItemSucceed", OnSetupItem);
            mModel.RemoveObserver("SetupGenuineSucceed", OnUpdate);
        }
    }

    private UIListContent CreateList(string path, string renderer)
    {
        UIListContent list = UnityHelper.Get<UIListContent>(transform, path);
        list.ItemRenderer = Load(renderer);
        list.eventHandler = OnRowEvent;
        return list;
    }

    private void OnUpdate(object data)
    {
        string names = string.Empty;
        foreach (FormationItemValue place in mModel.GetLineupHeroes())
        {
            if (place.hero != null)
            {
                names += (names == string.Empty ? "" : "\n") + place.hpos + " " + place.hero.hero_name;
            }
        }
        mLineup.text = names;
        int hpos = mModel.selectHero.hpos;
        ListCollection heroes = new ListCollection(mGlobalModel.GetPartnerHeroes());
        heroes.AddRange(mModel.GetBackupHeroes());
        mHeroes.DataProvider = heroes;
        ListCollection equips = new ListCollection(mGlobalModel.Equips.FindAll(v => v.hpos == hpos));
        for (int minorType = 1; minorType <= 4; minorType++)
        {
            equips.AddRange(mModel.GetBackupEquips(hpos, minorType));
        }
        mEquips.DataProvider = equips;
        ListCollection genuines = new ListCollection(mGlobalModel.GetGenuinesByHPos(hpos));
        genuines.AddRange(mModel.GetBackupGenuines(hpos));
        mGenuines.DataProvider = genuines;
        mDresses.DataProvider = new ListCollection(mGlobalModel.EquipDresses.FindAll(v => v.hpos != hpos));
    }

    private void OnSetupItem(object succeeded)
    {
        // The reply carries equipment and treasures only: a dress set is moved here.
        if (mSetupDress != null && (bool)succeeded)
        {
            mSetupDress.hpos = mModel.selectHero.hpos;
        }
        mSetupDress = null;
        OnUpdate(null);
    }

    private void OnRowEvent(string type, object data)
    {
        int hpos = mModel.selectHero.hpos;
        switch (type)
        {
            case "LineupHero":
                HeroValue hero = data as HeroValue;
                if (hero.hpos > 6)
                {
                    mModel.DoLineDownParner(hero.hpos, hero.htid);
                    break;
                }
                mModel.InitPartnerHeroItemData();
                mModel.DoLineupHero(FirstFree(mModel.GetLineupHeroes(), FirstFree(mModel.GetPartnerHerosData(), hpos)), hero.htid);
                break;
            case "CheckHero":
                HeroPopup.Show(data, "Back");
                break;
            case "SetupEquip":
                EquipValue equip = data as EquipValue;
                int minorType = XmlModel.Get<XmlItemArm>(equip.item_id).minor_type;
                if (equip.hpos == hpos)
                {
                    mModel.DoSetdownItem(hpos, equip.etid, minorType);
                }
                else
                {
                    mModel.DoSetupItem(hpos, equip.etid, minorType);
                }
                break;
            case "SetupGenuine":
                GenuineValue genuine = data as GenuineValue;
                if (genuine.hpos == hpos)
                {
                    mModel.DoSetdownGenuine(hpos, genuine.etid, genuine.position);
                    break;
                }
                mModel.InitGenuineItemData();
                mModel.DoSetupGenuine(hpos, genuine.etid, FirstFree(mModel.GetNowLineUpHeroGenuineData(), 1));
                break;
            case "SetupDress":
                mSetupDress = data as EquipDressValue;
                mModel.DoSetupItem(hpos, mSetupDress.etid, DRESS_PLACE);
                break;
            case "ShowDress":
                DressPopup.Show(data as EquipDressValue, DRESS_PLACE);
                break;
        }
    }

    private static int FirstFree(ListCollection places, int otherwise)
    {
        foreach (FormationItemValue place in places)
        {
            if (place.isEmpty && !place.isLock)
            {
                return place.hpos;
            }
        }
        return otherwise;
    }
}
