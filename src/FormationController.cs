/*
 * Builds every list of the line-up screen in Start and sends all of their row events to
 * OnRowEvent. The shared state is FormationModel.selectHero: its hpos decides which worn and
 * backup equipment, genuines and dresses OnUpdate lists. Player actions become model Do* requests.
 * Their answers come back as notifications: LineupHeroSucceed rebuilds the places through
 * OnLineup, and the other three only refill the lists through OnUpdate.
 */
using UnityEngine;

/// <summary>
/// The line-up screen: a head and a figure per line-up place, and a head per partner place.
/// Picking a head selects its place, whose worn and backup pieces the rows list, and a backup hero
/// goes to that place; picking a figure shows its hero, or for an empty place brings up the backup
/// heroes.
/// </summary>
public class FormationController : Controller
{
    /// <summary>
    /// Stands where equipment passes its minor type (1 to 4 in OnUpdate), so every dress setup and
    /// dress popup uses slot 8.
    /// </summary>
    private const int DRESS_PLACE = 8;

    private FormationModel mModel;
    private GlobalModel mGlobalModel;
    /// <summary>
    /// The place list from GetLineupHeroes; the heads use it, while the bodies grid gets its own
    /// ListCollection built from it.
    /// </summary>
    private ListCollection mLineup;
    private UIListContent mHeads;
    private UIListContent mPartners;
    private UIListContent mBodies;
    private UIGrid mBodyGrid;
    /// <summary>
    /// Sits on the same object as mBodyGrid, so it centres the figures laid out by that grid.
    /// </summary>
    private UICenterOnChild mCenter;
    /// <summary>
    /// The backup panel; a PickPlace on an empty place scales it up from zero.
    /// </summary>
    private GameObject mBackup;
    private UIListContent mHeroes;
    private UIListContent mEquips;
    private UIListContent mGenuines;
    private UIListContent mDresses;

    protected override void Start()
    {
        mModel = ModelManager.GetModel<FormationModel>();
        mGlobalModel = ModelManager.GetModel<GlobalModel>();
        mHeads = CreateList("Lineup/HeadPanel/ScrollView/ListContent", "FormationHeadRenderer");
        mPartners = CreateList("Lineup/PartnerPanel/ListContent", "FormationHeadRenderer");
        // Runs before OnLineup below reaches OnUpdate, which fills the partner heads from
        // GetPartnerHerosData.
        mModel.InitPartnerHeroItemData();
        UnityHelper.Get<UIPanel>(transform, "Lineup/HeroPanel/HeroBody");
        mBodyGrid = UnityHelper.Get<UIGrid>(transform, "Lineup/HeroPanel/HeroBody/Grid");
        // Every reposition, asked for by setting repositionNow, then centres the selected figure.
        mBodyGrid.onReposition = CenterSelected;
        mCenter = UnityHelper.Get<UICenterOnChild>(transform, "Lineup/HeroPanel/HeroBody/Grid");
        mBodies = CreateList("Lineup/HeroPanel/HeroBody/Grid", "FormationBodyRenderer");
        mBackup = UnityHelper.GetObject(transform, "Backup");
        mHeroes = CreateList("Backup/ScrollPanel/ListContent", "FormationBackupHeroRenderer");
        mEquips = CreateList("Equips", "FormationBackupEquipRenderer");
        mGenuines = CreateList("Genuines", "FormationBackupGenuineRenderer");
        mDresses = CreateList("Dresses", "DressBackupItemRenderer");
        // Both one-key buttons act on the selected place's hpos.
        EventDelegate.Add(UnityHelper.GetButton(transform, "Lineup/HeroPanel/HeroAttribute/AutoEquip").onClick, OnClickOneKeyEquip);
        EventDelegate.Add(UnityHelper.GetButton(transform, "OneKeyGenuine").onClick, OnClickOneKeyGenuine);
        mModel.AddObserver("LineupHeroSucceed", OnLineup);
        mModel.AddObserver("lineupPartnerSucceed", OnUpdate);
        mModel.AddObserver("SetupItemSucceed", OnUpdate);
        mModel.AddObserver("SetupGenuineSucceed", OnUpdate);
        // Fills every list once at start, as a fresh line-up would.
        OnLineup(null);
    }

    protected override void OnDestroy()
    {
        // mModel is set only in Start, so this skips the removal when the object is destroyed
        // before Start ran.
        if (mModel != null)
        {
            mModel.RemoveObserver("LineupHeroSucceed", OnLineup);
            mModel.RemoveObserver("lineupPartnerSucceed", OnUpdate);
            mModel.RemoveObserver("SetupItemSucceed", OnUpdate);
            mModel.RemoveObserver("SetupGenuineSucceed", OnUpdate);
        }
    }

    /// <summary>
    /// Every list shares OnRowEvent; the event's type string tells the rows apart.
    /// </summary>
    private UIListContent CreateList(string path, string renderer)
    {
        UIListContent list = UnityHelper.Get<UIListContent>(transform, path);
        list.ItemRenderer = Load(renderer);
        list.eventHandler = OnRowEvent;
        return list;
    }

    private void OnClickOneKeyEquip()
    {
        mModel.DoOneSetEquip(mModel.selectHero.hpos);
    }

    private void OnClickOneKeyGenuine()
    {
        mModel.DoOneSetGenuine(mModel.selectHero.hpos);
    }

    // The places are made anew; the place picked before stays picked.
    private void OnLineup(object data)
    {
        // Taken before the rebuild, with 0 when nothing is selected; if place 3 was picked, the
        // new place with hpos 3 becomes selected again.
        int hpos = mModel.selectHero != null ? mModel.selectHero.hpos : 0;
        mLineup = mModel.GetLineupHeroes();
        mHeads.DataProvider = mLineup;
        mBodies.DataProvider = new ListCollection(mLineup);
        foreach (FormationItemValue place in mLineup)
        {
            if (place.hpos == hpos)
            {
                mModel.UpdateSelected(place);
            }
        }
        // Triggers the grid's reposition and with it CenterSelected.
        mBodyGrid.repositionNow = true;
        OnUpdate(null);
    }

    private void CenterSelected()
    {
        foreach (UIFormationBodyRenderer body in mBodyGrid.GetComponentsInChildren<UIFormationBodyRenderer>())
        {
            // Compares by reference, which is why OnLineup selects the place object taken from the
            // current list.
            if (body.Data == mModel.selectHero)
            {
                mCenter.CenterOn(body.transform);
            }
        }
    }

    private void OnUpdate(object data)
    {
        int hpos = mModel.selectHero.hpos;
        // Partner heroes come first, then the backup heroes.
        ListCollection heroes = new ListCollection(mGlobalModel.GetPartnerHeroes());
        heroes.AddRange(mModel.GetBackupHeroes());
        mHeroes.DataProvider = heroes;
        mPartners.DataProvider = mModel.GetPartnerHerosData();
        ListCollection equips = new ListCollection();
        // Pieces worn at this place come first, then the backups for each minor type 1 to 4.
        foreach (EquipValue equip in mGlobalModel.Equips)
        {
            if (equip.hpos == hpos)
            {
                equips.Add(equip);
            }
        }
        for (int minorType = 1; minorType <= 4; minorType++)
        {
            equips.AddRange(mModel.GetBackupEquips(hpos, minorType));
        }
        mEquips.DataProvider = equips;
        ListCollection genuines = new ListCollection(mGlobalModel.GetGenuinesByHPos(hpos));
        genuines.AddRange(mModel.GetBackupGenuines(hpos));
        mGenuines.DataProvider = genuines;
        ListCollection dresses = new ListCollection();
        // Leaves out the dresses worn at this place and lists all others.
        foreach (EquipDressValue dress in mGlobalModel.EquipDresses)
        {
            if (dress.hpos != hpos)
            {
                dresses.Add(dress);
            }
        }
        mDresses.DataProvider = dresses;
    }

    // The backup panel pops up, then lists its heroes anew.
    private void OnBackupShown()
    {
        OnUpdate(null);
    }

    private void OnRowEvent(string type, object data)
    {
        int hpos = mModel.selectHero.hpos;
        switch (type)
        {
            case "SelectHero":
            case "PickPlace":
                FormationItemValue place = data as FormationItemValue;
                // A figure with a hero only shows that hero and keeps the selection as it is.
                if (type == "PickPlace" && place.hero != null)
                {
                    HeroPopup.Show(place.hero, "Back");
                    break;
                }
                // Locked places can't be selected.
                if (place.isLock)
                {
                    break;
                }
                mModel.UpdateSelected(place);
                mBodyGrid.repositionNow = true;
                OnUpdate(null);
                if (type == "PickPlace")
                {
                    mBackup.transform.localScale = Vector3.zero;
                    // Grows the panel from zero to full size in 0.2 seconds; the one-shot handler
                    // then refills the lists a single time.
                    EventDelegate.Add(TweenScale.Begin(mBackup, 0.2f, Vector3.one).onFinished, OnBackupShown, true);
                }
                break;
            case "LineupHero":
                HeroValue hero = data as HeroValue;
                // Places above 6 are partner places, so a partner hero in place 8 is taken down
                // with DoLineDownParner(8, htid); any other hero goes to the selected place.
                if (hero.hpos > 6)
                {
                    mModel.DoLineDownParner(hero.hpos, hero.htid);
                    break;
                }
                mModel.DoLineupHero(hpos, hero.htid);
                break;
            case "CheckHero":
                HeroPopup.Show(data, "Back");
                break;
            case "SetupEquip":
                EquipValue equip = data as EquipValue;
                int minorType = XmlModel.Get<XmlItemArm>(equip.item_id).minor_type;
                // A piece already worn at this place is taken off; otherwise it is put on at its
                // minor-type slot.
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
                // A genuine of this place is taken off from its own position; any other goes into
                // a free slot.
                if (genuine.hpos == hpos)
                {
                    mModel.DoSetdownGenuine(hpos, genuine.etid, genuine.position);
                    break;
                }
                // Called before GetNowLineUpHeroGenuineData, which the free slot is looked up in.
                mModel.InitGenuineItemData();
                mModel.DoSetupGenuine(hpos, genuine.etid, FirstFree(mModel.GetNowLineUpHeroGenuineData(), 1));
                break;
            case "SetupDress":
                mModel.DoSetupItem(hpos, (data as EquipDressValue).etid, DRESS_PLACE);
                break;
            case "ShowDress":
                DressPopup.Show(data as EquipDressValue, DRESS_PLACE);
                break;
        }
    }

    /// <summary>
    /// Returns the hpos of the first place, in list order, that is empty and not locked. With slots
    /// 1 and 2 filled, 3 locked and 4 empty, the result is 4; with none free, it is otherwise.
    /// </summary>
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
