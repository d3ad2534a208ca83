/*
 * Holds the formation screen's state: lineup slots, partner slots, the selected hero's genuine
 * slots and partner unions, all built from GlobalModel's hero, equipment, treasure and genuine
 * data. The Do* methods send socket requests, and the constructor registers callbacks for the same
 * command pairs (2/5 to 2/8, 3/17 to 3/19, 6/8 to 6/10). Those callbacks merge returned values
 * into GlobalModel, patch the cached collections and notify observers through string event names.
 * The selected lineup slot, selectHero, is shared by the genuine lookup and the attribute-change
 * summary, so GetLineupHeroes (which sets it) or UpdateSelected must run before either.
 * InitPartnerHeroItemData and InitGenuineItemData must run before GetPartnerHerosData and
 * GetNowLineUpHeroGenuineData, which only refill the slots the Init methods create.
 */
using Com.Game.Cmd;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Callback results reach views only as NotifyAnObserver events, while the Get* methods return
/// collections for views to bind.
/// </summary>
public class FormationModel : Model {
    /// <summary>
    /// Currently highlighted lineup slot. GetLineupHeroes sets it to the first hero and
    /// UpdateSelected changes it. GetNowLineUpHeroGenuineData and GetChangeAttributeByEquip read
    /// its hpos, so they need it set first.
    /// </summary>
    public FormationItemValue selectHero;

    /// <summary>
    /// Rebuilt from scratch on every GetLineupHeroes call; UpdateLineupHero and UpdateSelected
    /// patch its items in place, so they need it built first.
    /// </summary>
    private ListCollection mLineupHeroCollection;
    /// <summary>
    /// Six fixed partner slots created by InitPartnerHeroItemData; a partner with hpos h lives at
    /// index h - 7.
    /// </summary>
    private ListCollection mPartnerHeroCollection;
    /// <summary>
    /// One entry per non-user lineup hero with its union data; rebuilt by GetLineUpHerosPartnerData
    /// and read by GetAllPartners.
    /// </summary>
    private ListCollection mPartnerUnionCollection;
    /// <summary>
    /// Eight genuine slots created by InitGenuineItemData; a genuine at position p lives at index p
    /// - 1.
    /// </summary>
    private ListCollection mHeroGenuineCollection;

    private SocketManager mSocketManager;
    private GlobalModel mGlobalModel;

    public string changeAttribute;
    public AttributeByHtidValue nowAttribute;
    public AttributeByHtidValue newAttribute;
    /// <summary>
    /// Set to true after a successful item or genuine setup; no method in this class sets it back
    /// to false.
    /// </summary>
    public bool isShowAttributeChange;
    /// <summary>
    /// Cleared by a one-hero lineup response, or by a one-hero partner response with no hero at
    /// hpos 0; clearing it also removes the Formation guide flag.
    /// </summary>
    public bool isNewPartner;
    /// <summary>
    /// Recorded by DoSetdownGenuine and reset to 0 by SetupGenuineCallback whether or not the
    /// action succeeded.
    /// </summary>
    public int setdownPosition;

    public static int openType = 0;
    /// <summary>
    /// Backup heroes that appear as members of any lineup hero's unions, each hero id at most once;
    /// rebuilt by GetAllPartners.
    /// </summary>
    public ListCollection allPartnersCollection;
    /// <summary>
    /// Both attribute holders are created up front, so they are never null when read. The 2/6 and
    /// 2/7 responses share one handler, as do the three 3/x codes and the three 6/x codes.
    /// </summary>
    public FormationModel() {
        mSocketManager = SocketManager.GetInstance();
        mGlobalModel = ModelManager.GetModel<GlobalModel>();
        nowAttribute = new AttributeByHtidValue();
        newAttribute = new AttributeByHtidValue();

        mSocketManager.RegisterCallback(2, 5, LineupHeroCallback, true);
        mSocketManager.RegisterCallback(2, 6, ParnerUpFormCallback, true);
        mSocketManager.RegisterCallback(2, 7, ParnerUpFormCallback, true);
        mSocketManager.RegisterCallback(2, 8, ChangePositionCallback, true);

        mSocketManager.RegisterCallback(3, 17, SetupItemCallback, true);
        mSocketManager.RegisterCallback(3, 18, SetupItemCallback, true);
        mSocketManager.RegisterCallback(3, 19, SetupItemCallback, true);

        mSocketManager.RegisterCallback(6, 8, SetupGenuineCallback, true);
        mSocketManager.RegisterCallback(6, 9, SetupGenuineCallback, true);
        mSocketManager.RegisterCallback(6, 10, SetupGenuineCallback, true);
    }

    /// <summary>
    /// Orders FormationItemValue entries by ascending hpos. The as casts give null for any other
    /// type, so it suits only collections of FormationItemValue.
    /// </summary>
    public static int HPosCompare(object itemA, object itemB) {
        FormationItemValue A = itemA as FormationItemValue;
        FormationItemValue B = itemB as FormationItemValue;
        return A.hpos.CompareTo(B.hpos);
    }

    /// <summary>
    /// Handles the 2/5 reply. Each returned hero is merged into GlobalModel, and if the merged hero
    /// sits in a slot (hpos &gt; 0) it is copied into the matching cached lineup slot.
    /// </summary>
    private void LineupHeroCallback(ASObject response, ASObject request) {
        if(ActionResult.Check(response["actionResult"], true)) {
            List<HeroValue> items = ObjectHelper.Get<List<HeroValue>>(response["heroinfo"]);
            for(int i = 0; i < items.Count;i++){
                HeroValue value = mGlobalModel.UpdateHero(items[i]);
                if(value != null && value.hpos > 0)
                    UpdateLineupHero(value);
            }
            // A one-hero reply counts as finishing the guide step, so isNewPartner and the
            // Formation flag are cleared without checking isNewPartner first.
            if(items.Count ==1)
            {
                isNewPartner = false;
                NavigationHelper.RemoveFlag("Formation"); //新手指引
            }
            // Sent once after the whole batch is applied, so listeners see every hero updated.
            NotifyAnObserver("LineupHeroSucceed", null);
        }
    }
    /// <summary>
    /// Updates only form_id on heroes GlobalModel already knows; unknown htids are skipped, and
    /// unlike the other callbacks no observer is notified.
    /// </summary>
    private void ChangePositionCallback(ASObject response, ASObject request)
    {
        if (ActionResult.Check(response["actionResult"], true))
        {
			List<HeroValue> items = ObjectHelper.Get<List<HeroValue>>(response["heroinfo"]);
            for (int i = 0; i < items.Count; i++)
            {
				var o = mGlobalModel.GetHeroByTID(items[i].htid);
				if (o != null)
					o.form_id = items[i].form_id;
            }
        }
    }

    /// <summary>
    /// Shared by the replies to DoSetupItem, DoSetdownItem and DoOneSetEquip.
    /// </summary>
    private void SetupItemCallback(ASObject response, ASObject request) {
        // Decoded before the check so that result can still be reported when the check fails.
        ActionResult actionResult = ObjectHelper.Get<ActionResult>(response["actionResult"]);
        if(ActionResult.Check(actionResult, false, true)) {
            List<EquipValue> items = ObjectHelper.Get<List<EquipValue>>(response["itemvo"]);
            for(int i = 0; i < items.Count; i++) {
                EquipValue value = mGlobalModel.UpdateEquip(items[i]);
                if(value != null)
                    NotifyAnObserver("UpdateSetupEquip", value);
            }
            
            // Treasures changed by the same action arrive in the same reply under treasurevo and
            // are merged the same way, each firing its own event.
            List<TreasureValue> treasures = ObjectHelper.Get<List<TreasureValue>>(response["treasurevo"]);//法宝
            for (int i = 0; i < treasures.Count; i++)
            {
                TreasureValue value = mGlobalModel.UpdateTreasure(treasures[i]);
                if (value != null)
                    NotifyAnObserver("UpdateSetupTreasure", value);
            
            }
           
            isShowAttributeChange = true;
        }
        // Sent even when the check fails; the payload is true only when result equals 1.
        NotifyAnObserver("SetupItemSucceed", actionResult.result == 1);
    }

    /// <summary>
    /// Builds a colored, newline-separated summary of stat changes for the selected hero. Items now
    /// at hpos 0 subtract their stats and items on selectHero's slot add them, while items on any
    /// other hero are ignored.
    /// </summary>
    private string GetChangeAttributeByEquip(List<EquipValue> equips, List<TreasureValue> treasures)
    {
        string str = string.Empty;
        float changeHP = 0;
        float changeDamage = 0;
        float changeMagDamage = 0;
        float changePhyDefend = 0;
        float changeMagDefend = 0;
        float changeHPPercent = 0;
        float changeDamagePercent = 0;
        float changePhyDefendPercent = 0;
        float changeMagDefendPercent = 0;
        // Equipment adds only flat values here and never touches the percent totals.
        for (int i = 0; i < equips.Count; i++)
        { 
            AttributeValue attr = EquipHelper.CalculateCurrentAttribute(equips[i]);
            if (equips[i].hpos == 0)
            {
                changeHP -= attr.hp;
                changeDamage -= attr.damage;
                changePhyDefend -= attr.phyDefend;
                changeMagDefend -= attr.magDefend;
            }
            else if (equips[i].hpos == selectHero.hpos)
            {
                changeHP += attr.hp;
                changeDamage += attr.damage;
                changePhyDefend += attr.phyDefend;
                changeMagDefend += attr.magDefend;
            }
        }


        for (int i = 0; i < treasures.Count; i++)
        {
            // Treasure attributes map a numeric-cell id to a value. The cell's num_type picks flat
            // (1) or percent (2), and ids outside the four listed for that kind are dropped.
            Dictionary<int, float> attr = TreasureHelper.CalculateAttribute(treasures[i]);
            foreach (KeyValuePair<int, float> a in attr)
            {
                if (treasures[i].hpos == 0)
                {
                    XmlNumericBaseCell x = XmlModel.Get<XmlNumericBaseCell>(a.Key);
                    if (x.num_type == 1)
                    {
                        switch (x.id)
                        {
                            case (uint)AttributeType.Health:
                                changeHP -= a.Value;
                                break;
                            case (uint)AttributeType.Attack:
                                changeDamage -= a.Value;
                                break;
                            case (uint)AttributeType.PhyDef:
                                changePhyDefend -= a.Value;
                                break;
                            case (uint)AttributeType.MagDef:
                                changeMagDefend -= a.Value;
                                break;
                        }
                    }
                    else if (x.num_type == 2)
                    {
                        switch (x.id)
                        {
                            case (uint)AttributeType.HealthPercent:
                                changeHPPercent -= a.Value;
                                break;
                            case (uint)AttributeType.AttackPercent:
                                changeDamagePercent -= a.Value;
                                break;
                            case (uint)AttributeType.PhyDefPercent:
                                changePhyDefendPercent -= a.Value;
                                break;
                            case (uint)AttributeType.MagDefPercent:
                                changeMagDefendPercent -= a.Value;
                                break;
                        }
                    }
                }
                else if (treasures[i].hpos == selectHero.hpos)
                {
                    XmlNumericBaseCell x = XmlModel.Get<XmlNumericBaseCell>(a.Key);
                    if (x.num_type == 1)
                    {
                        switch (x.id)
                        {
                            case (uint)AttributeType.Health:
                                changeHP += a.Value;
                                break;
                            case (uint)AttributeType.Attack:
                                changeDamage += a.Value;
                                break;
                            case (uint)AttributeType.PhyDef:
                                changePhyDefend += a.Value;
                                break;
                            case (uint)AttributeType.MagDef:
                                changeMagDefend += a.Value;
                                break;
                        }
                    }
                    else if (x.num_type == 2)
                    {
                        switch (x.id)
                        {
                            case (uint)AttributeType.HealthPercent:
                                changeHPPercent += a.Value;
                                break;
                            case (uint)AttributeType.AttackPercent:
                                changeDamagePercent += a.Value;
                                break;
                            case (uint)AttributeType.PhyDefPercent:
                                changePhyDefendPercent += a.Value;
                                break;
                            case (uint)AttributeType.MagDefPercent:
                                changeMagDefendPercent += a.Value;
                                break;
                        }
                    }
                }
            }
        }

        // Each total gives at most one line: green with "+ " when positive, red when negative (the
        // number carries its own minus), nothing at zero. Example: changeHP 120 and changeDamage
        // -15 give "[00FF00]HP: + 120[-]" then "[FF0000]Attack: -15[-]".
        if (changeHP > 0)
            str += "[00FF00]HP: + " + changeHP + "[-]" + "\n";
        else if(changeHP <0)
            str += "[FF0000]HP: " + changeHP + "[-]" + "\n";
        if (changeDamage > 0)
            str += "[00FF00]Attack: + " + changeDamage + "[-]" + "\n";
        else if(changeDamage <0)
            str += "[FF0000]Attack: " + changeDamage + "[-]" + "\n";
        if (changePhyDefend > 0)
            str += "[00FF00]DEF: + " + changePhyDefend + "[-]" + "\n";
        else if(changePhyDefend <0)
            str += "[FF0000]DEF: " + changePhyDefend + "[-]" + "\n";
        if (changeMagDefend > 0)
            str += "[00FF00]RES: + " + changeMagDefend + "[-]" + "\n";
        else if(changeMagDefend<0)
            str += "[FF0000]RES: " + changeMagDefend + "[-]" + "\n";

        // Percent totals reuse the same labels with % before the closing tag, so a flat line and a
        // percent line for one stat can both appear.
        if (changeHPPercent > 0)
            str += "[00FF00]HP: + " + changeHPPercent + "%[-]" + "\n";
        else if(changeHPPercent <0)
            str += "[FF0000]HP: " + changeHPPercent + "%[-]" + "\n";
        if (changeDamagePercent > 0)
            str += "[00FF00]Attack: + " + changeDamagePercent + "%[-]" + "\n";
        else if(changeDamagePercent<0)
            str += "[FF0000]Attack: " + changeDamagePercent + "%[-]" + "\n";
        if (changePhyDefendPercent > 0)
            str += "[00FF00]DEF: + " + changePhyDefendPercent + "%[-]" + "\n";
        else if(changePhyDefendPercent<0)
            str += "[FF0000]DEF: " + changePhyDefendPercent + "%[-]" + "\n";
        if (changeMagDefendPercent > 0)
            str += "[00FF00]RES: + " + changeMagDefendPercent + "%[-]" + "\n";
        else if(changeMagDefendPercent<0)
            str += "[FF0000]RES: " + changeMagDefendPercent + "%[-]" + "\n";
        return str;
    }
    /// <summary>
    /// Shared by the replies to DoSetupGenuine, DoOneSetGenuine and DoSetdownGenuine; listvo holds
    /// the changed genuines.
    /// </summary>
    private void SetupGenuineCallback(ASObject response, ASObject request) {
        if(ActionResult.Check(response["actionResult"], true)) {
            List<GenuineValue> items = ObjectHelper.Get<List<GenuineValue>>(response["listvo"]);
            for(int i = 0; i < items.Count; i++) {
                GenuineValue value = mGlobalModel.UpdateGenuine(items[i]);
                if(value != null)
                    NotifyAnObserver("UpdateSetupGenuine", value);
            }
            isShowAttributeChange = true;
            NotifyAnObserver("SetupGenuineSucceed", null);
        }
        // Reset outside the check so that a failed set-down does not leave the position recorded.
        setdownPosition = 0;
    }

    /// <summary>
    /// Handles the partner branch of DoLineupHero (hpos above 6) and DoLineDownParner.
    /// </summary>
    private void ParnerUpFormCallback(ASObject response, ASObject request){
        if (ActionResult.Check(response["actionResult"], true))
        {
            // Becomes true when any returned hero ends at hpos 0, and it is passed along with
            // lineupPartnerSucceed.
            bool canNotSetDown = false;
            List<HeroValue> items = ObjectHelper.Get<List<HeroValue>>(response["heroinfo"]);
            for (int i = 0; i < items.Count; i++)
            {
                HeroValue value = mGlobalModel.UpdateHero(items[i]);
                if (value != null && value.hpos > 0)
                {
                    UpdateLineupHero(value);
                }
                else if (value.hpos == 0)
                {
                    canNotSetDown = true;
                }
            }
            // The guide flag is cleared only for a pending new partner, a single hero and no hero
            // at hpos 0.
            if (isNewPartner && !canNotSetDown && items.Count == 1)
            {
                isNewPartner = false;
                NavigationHelper.RemoveFlag("Formation"); //新手指引
            }
            NotifyAnObserver("lineupPartnerSucceed", canNotSetDown);
        }
    }
    /// <summary>
    /// Stops at the first slot whose hpos matches; with no match, nothing changes and no event
    /// fires.
    /// </summary>
    private void UpdateLineupHero(HeroValue value) {
        for(int i = 0; i < mLineupHeroCollection.Count; i++) {
            FormationItemValue item = mLineupHeroCollection[i] as FormationItemValue;
            if(item.hpos == value.hpos) {
                item.hero = value;
                item.isEmpty = false;
                mLineupHeroCollection.UpdateItem(item);
                NotifyAnObserver("UpdateLineupHero", item);
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds the lineup slots: real heroes sorted by hpos, then empty slots up to the unlocked
    /// count, then one locked slot if fewer than six are open. Example: 2 heroes and 3 unlocked
    /// give the two hero slots, an empty slot with hpos 3, and a locked slot with hpos 4 and
    /// lockLevel 12.
    /// </summary>
    public ListCollection GetLineupHeroes() {
        if(mLineupHeroCollection != null) {
            mLineupHeroCollection.Clear();
            mLineupHeroCollection = null;
        }
        List<HeroValue> heroes = mGlobalModel.GetLineupHeroes();
        mLineupHeroCollection = new ListCollection();
        for(int i = 0; i < heroes.Count; i++) {
            FormationItemValue value = new FormationItemValue();
            value.hero = heroes[i];
            value.hpos = heroes[i].hpos;
            mLineupHeroCollection.Add(value);
            // The first hero in GlobalModel's order is selected before sorting, so the selected
            // slot need not have the lowest hpos.
            if(i == 0) {
                value.isSelected = true;
                selectHero = value;
            }
        }

        mLineupHeroCollection.Sort(HPosCompare);
        int lineupHeroCount = mGlobalModel.User.GetLineupHeroCount(-1);

        // Empty slots are numbered by list index, so after n heroes they get hpos n+1, n+2, and so
        // on.
        for(int i = mLineupHeroCollection.Count; i < lineupHeroCount; i++) {
            FormationItemValue value = new FormationItemValue();
            value.isEmpty = true;
            value.hpos = i + 1;
            mLineupHeroCollection.Add(value);
        }

        // lockLevel maps the open count 2 to 5, 3 to 12 and 4 to 18; any other count below 6 gets
        // 22.
        if(lineupHeroCount < 6) {
            FormationItemValue value = new FormationItemValue();
            value.isLock = true;
            value.lockLevel = lineupHeroCount == 2 ? 5 : lineupHeroCount == 3 ? 12 :
                lineupHeroCount == 4 ? 18 : 22;
            value.hpos = lineupHeroCount + 1;
            mLineupHeroCollection.Add(value);
        }

        return mLineupHeroCollection;
    }

    /// <summary>
    /// Creates six partner slots with hpos 7 to 12, each with its lockLevel, and locks every index
    /// at or above the user's open partner count. It must run before GetPartnerHerosData.
    /// </summary>
    public void InitPartnerHeroItemData() {
        int lineupPartnerCount = mGlobalModel.User.GetLineupPartnerCount(-1);
        mPartnerHeroCollection = new ListCollection();
        for(int i = 0; i < 6; i++) {
            FormationItemValue value = new FormationItemValue();
            value.hpos = i + 7;
            value.lockLevel =  i == 0 ? 25 : i == 1 ? 30 : 
                i == 2 ? 40 : i == 3 ? 50 : i == 4 ? 60 : 80;
            if(i >= lineupPartnerCount) {
                value.isLock = true;
            }
            value.isEmpty = true;
            mPartnerHeroCollection.Add(value);
        }
    }

    /// <summary>
    /// Empties every slot first, then places each partner at index hpos - 7, so a partner hpos
    /// outside 7 to 12 would index out of range.
    /// </summary>
    public ListCollection GetPartnerHerosData() {
        List<HeroValue> partnerHeroes = mGlobalModel.GetPartnerHeroes();
        for(int i = 0; i < mPartnerHeroCollection.Count; i++) {
            FormationItemValue item = mPartnerHeroCollection[i] as FormationItemValue;
            item.hero = null;
            item.isEmpty = true;
            mPartnerHeroCollection.UpdateItem(item);;
        }
        for(int i = 0; i < partnerHeroes.Count; i++) {
            FormationItemValue item = mPartnerHeroCollection[partnerHeroes[i].hpos - 7] as FormationItemValue;
            item.hero = partnerHeroes[i];
            item.hpos = partnerHeroes[i].hpos;
            item.isEmpty = false;
            mPartnerHeroCollection.UpdateItem(item);
        }
        return mPartnerHeroCollection;
    }

    /// <summary>
    /// Creates eight slots with positions 1 to 8 and locks every index at or above the user's
    /// OpenGenuineCount.
    /// </summary>
    public void InitGenuineItemData()
    {
        int openGenuineCount = mGlobalModel.User.OpenGenuineCount;
        mHeroGenuineCollection = new ListCollection();
        for (int i = 0; i < 8; i++)
        {
            FormationGenuineItemValue value = new FormationGenuineItemValue();
            value.hpos = i + 1;
            value.lockLevel = i == 0 ? 35 : i == 1 ? 35 : i == 2 ? 40 : i == 3 ? 45 :
                i == 4 ? 50 : i == 5 ? 60 : i == 6 ? 70 : 80;
            if (i >= openGenuineCount)
            {
                value.isLock = true;
            }
            value.isEmpty = true;
            mHeroGenuineCollection.Add(value);
        }
    }

    /// <summary>
    /// Fills slot position - 1 with each genuine of the selected hero. Slots are not emptied here;
    /// only InitGenuineItemData resets them.
    /// </summary>
    public ListCollection GetNowLineUpHeroGenuineData()
    {
        List<GenuineValue> herogenuines = mGlobalModel.GetGenuinesByHPos(selectHero.hpos);
        for (int i = 0; i < herogenuines.Count; i++) 
        {
            FormationGenuineItemValue tmp = mHeroGenuineCollection[herogenuines[i].position - 1] as FormationGenuineItemValue;
            tmp.genuine = herogenuines[i];
            tmp.isEmpty = false;
            mHeroGenuineCollection.UpdateItem(tmp);
        }
        return mHeroGenuineCollection;
    }

    /// <summary>
    /// Builds one entry per lineup hero except the user's own hero. Each entry holds the hero's
    /// unions, how many are active, and for each union its type-1 members, marked isOnLine when
    /// they are on the lineup or partner list. It ends by rebuilding allPartnersCollection.
    /// </summary>
    public ListCollection GetLineUpHerosPartnerData()
    {
        if (mPartnerUnionCollection != null)
        {
            mPartnerUnionCollection.Clear();
            mPartnerUnionCollection = null;
        }
        List<HeroValue> lineupheroes = mGlobalModel.GetLineupHeroes();
        mPartnerUnionCollection = new ListCollection();
        for (int i = 0; i < lineupheroes.Count; i++)
        {
            FormationPartnerItemValue items = new FormationPartnerItemValue();
            List<List<ParnerHeadItemValue>> parnerHeadItemData = new List<List<ParnerHeadItemValue>>();
            string unions = string.Empty; ;
            items.hero = lineupheroes[i];
            List<UnionValue> herounions = HeroHelper.GetHeroUnions(items.hero, true);
            int nowAcitveUnions = 0;
            items.maxUnion = herounions.Count;
            for (int j = 0; j < herounions.Count; j++)
            {
                XmlUnion tmpXmlUnion = XmlModel.Get<XmlUnion>((int)herounions[j].id);
                List<ParnerHeadItemValue> parnerHeadItemValue = new List<ParnerHeadItemValue>();
                // group_heros_id holds members separated by '|', each written as "type,id"; for
                // example "1,101|2,205" holds one type-1 member (101) and one type-2 member.
                string[] tmps = tmpXmlUnion.group_heros_id.Split('|');

                // A union whose first member is empty is skipped entirely, including from the
                // active count.
                if (tmps[0] != string.Empty)
                {
                    string[] Twotmps = tmps[0].Split(',');
                    if (herounions[j].isActive)
                    {
                        nowAcitveUnions++;
                    }
                    // A union's id joins the '|'-joined unions string only when its first member
                    // is type 1.
                    if (Twotmps.Length > 1 && int.Parse(Twotmps[0]) == 1)
                    {
                        if (unions == string.Empty)
                        {
                            unions = herounions[j].id.ToString();
                        }
                        else
                        {
                            unions += '|' + herounions[j].id.ToString();
                        }
                    }
                    for (int k = 0; k < tmps.Length; k++)
                    {
                        string[] twoTemp = tmps[k].Split(',');
                        if (twoTemp.Length > 1)
                        {
                            int type = int.Parse(twoTemp[0]);
                            int tID = int.Parse(twoTemp[1]);
                            if (type == 1) //0是为空，1 宠物武将，2 玩家武将
                            {
                                // The lineup and partner lists are fetched again for every member;
                                // either list containing this hero id marks the member online.
                                List<HeroValue> Lineuphero = mGlobalModel.GetLineupHeroes();
                                ParnerHeadItemValue Item = new ParnerHeadItemValue();
                                Item.hero = XmlModel.Get<XmlHero>(tID);
                                for (int m = 0; m < Lineuphero.Count; m++)
                                {
                                    if (Lineuphero[m].hero_id == tID)
                                    {
                                        Item.isOnLine = true;
                                        break;
                                    }
                                }
                                List<HeroValue> partnerHeroes = mGlobalModel.GetPartnerHeroes();
                                for (int l = 0; l < partnerHeroes.Count; l++)
                                {
                                    if (partnerHeroes[l].hero_id == tID)
                                    {
                                        Item.isOnLine = true;
                                        break;
                                    }
                                }
                                parnerHeadItemValue.Add(Item);
                            }
                        }
                    }
                    // A union with no type-1 members adds no row, so parnerHeadItemData can be
                    // shorter than maxUnion.
                    if (parnerHeadItemValue.Count > 0)
                    {
                        parnerHeadItemData.Add(parnerHeadItemValue);
                    }
                }
            }

            items.nowAcitveUnions = nowAcitveUnions;

            // The user's own hero is processed above but never added.
            if (items.hero.hero_id != GlobalModel.GetUser().hero_id)
            {
                items.parnerHeadItemData = parnerHeadItemData;
                items.unions = unions;
                mPartnerUnionCollection.Add(items);
            }
        }
        GetAllPartners();
        return mPartnerUnionCollection;
    }

    /// <summary>
    /// Returns GlobalModel's backup heroes sorted by HeroComparer.
    /// </summary>
    public ListCollection GetBackupHeroes() {
        List<HeroValue> heroes = mGlobalModel.GetBackupHeroes();
        ListCollection ret = new ListCollection(heroes);
        ret.Sort(HeroComparer.Instance);
        return ret;
    }

    /// <summary>
    /// Lists equipment of the given minor type that is not already on slot hpos, so items on other
    /// heroes or at hpos 0 stay selectable.
    /// </summary>
    public ListCollection GetBackupEquips(int hpos, int minorType) {
        List<EquipValue> Items = mGlobalModel.GetEquipsByMinorType(minorType);

        ListCollection ret = new ListCollection();
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].hpos != hpos)
                ret.Add(Items[i]);
        }
        ret.Sort(EquipComparer.Instance);
        return ret;
    }

    /// <summary>
    /// Same filter as GetBackupEquips, applied to treasures and sorted by TreasureComparer.
    /// </summary>
    public ListCollection GetBackupTreasure(int hpos, int minorType) {
        List<TreasureValue> Items = mGlobalModel.GetTreasuresByMinorType(minorType);

        ListCollection ret = new ListCollection();
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].hpos != hpos)
                ret.Add(Items[i]);
        }
        ret.Sort(TreasureComparer.Instance);
        return ret;
    }

    /// <summary>
    /// Reads mPartnerUnionCollection, so it must follow GetLineUpHerosPartnerData, which calls it
    /// at the end.
    /// </summary>
    public void GetAllPartners() {
        if (allPartnersCollection !=  null)
        {
            allPartnersCollection.Clear();
            allPartnersCollection = null;
        }
        allPartnersCollection = new ListCollection();
        for (int i = 0; i < mPartnerUnionCollection.Count; i++)
        {
            FormationPartnerItemValue formationPartner = mPartnerUnionCollection[i] as FormationPartnerItemValue;
            for (int j = 0; j < formationPartner.parnerHeadItemData.Count; j++)
            {
                List<ParnerHeadItemValue> parnerHeadItems = formationPartner.parnerHeadItemData[j];
                for (int k = 0; k < parnerHeadItems.Count; k++)
                {
                    ParnerHeadItemValue parnerHeadItem = parnerHeadItems[k];
                    if (parnerHeadItem.hero != null)
                    {
                        HeroValue hero = CheckHavePartnerAtBackupHero(parnerHeadItem,allPartnersCollection);
                        if(hero != null)
                            allPartnersCollection.Add(hero);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the backup hero whose hero_id matches data.hero.id, but returns null when there is
    /// no match or the hero is already in the collection, so each id is added once.
    /// </summary>
    private HeroValue CheckHavePartnerAtBackupHero(ParnerHeadItemValue data, ListCollection allPartnersCollection)
    {
        List<HeroValue> havePartners = mGlobalModel.GetBackupHeroes();
        for (int j = 0; j < havePartners.Count; j++)
        {
            if (havePartners[j].hero_id == data.hero.id)//相同
            {
                for (int i = 0; i < allPartnersCollection.Count; i++)
                {
                    HeroValue hero = allPartnersCollection[i] as HeroValue;
                    if (havePartners[j].hero_id == hero.hero_id)
                        return null;
                }
                return havePartners[j];
            }
        }
        return null;
    }

    /// <summary>
    /// Backup genuines for hpos from GlobalModel, sorted by GenuineReverseComparer.
    /// </summary>
    public ListCollection GetBackupGenuines(int hpos) {
        List<GenuineValue> Items = mGlobalModel.GetBackupGenuinesExceptExp(hpos);

        ListCollection ret = new ListCollection(Items);
        ret.Sort(GenuineReverseComparer.Instance);
        return ret;
    }

    /// <summary>
    /// Moves the highlight: the old item is unflagged and refreshed before the new one is flagged.
    /// Passing the current selection does nothing.
    /// </summary>
    public void UpdateSelected(FormationItemValue value) {
        if(selectHero != value) {
            if(selectHero != null) {
                selectHero.isSelected = false;
                this.mLineupHeroCollection.UpdateItem(selectHero);
            }
            selectHero = value;
            selectHero.isSelected = true;
            this.mLineupHeroCollection.UpdateItem(selectHero);
        }
    }

    /// <summary>
    /// Positions above 6 go out as 2/6 and are answered by ParnerUpFormCallback; positions 1 to 6
    /// go out as 2/5 and are answered by LineupHeroCallback.
    /// </summary>
    public void DoLineupHero(int hpos, int tid) {
        ASObject request = new ASObject();
        request["pos"] = hpos;
        request["htid"] = tid;
        if (hpos > 6)
            mSocketManager.PushMessage(2, 6, request);
        else
            mSocketManager.PushMessage(2, 5, request);
    }

    /// <summary>
    /// Sent as 2/7, and the reply is handled by ParnerUpFormCallback.
    /// </summary>
    public void DoLineDownParner(int hpos, int tid) {
        ASObject request = new ASObject();
        request["pos"] = hpos;
        request["htid"] = tid;
        mSocketManager.PushMessage(2, 7, request);
    }

    /// <summary>
    /// args is sent unchanged; ChangePositionCallback reads heroinfo from the reply.
    /// </summary>
    public void DoChangePosition(ASObject args)
    {
        mSocketManager.PushMessage(2, 8, args);
    }

    /// <summary>
    /// Answered by SetupItemCallback, like the set-down and one-click requests below.
    /// </summary>
    public void DoSetupItem(int hpos, int tid, int minorType) {
        ASObject request = new ASObject();
        request["pos"] = hpos;
        request["etid"] = tid;
        request["minor_type"] = minorType;
        mSocketManager.PushMessage(3, 17, request);
    }

    public void DoSetdownItem(int hpos, int tid, int minorType) {
        ASObject request = new ASObject();
        request["pos"] = hpos;
        request["etid"] = tid;
        request["minor_type"] = minorType;
        mSocketManager.PushMessage(3, 18, request);
    }

    public void DoOneSetEquip(int hpos) {
        ASObject request = new ASObject();
        request["pos"] = hpos;
        mSocketManager.PushMessage(3, 19, request);
    }

    /// <summary>
    /// The minorType argument is sent under the key position.
    /// </summary>
    public void DoSetupGenuine(int hpos, int tid, int minorType) {
        ASObject request = new ASObject();
        request["hpos"] = hpos;
        request["etid"] = tid;
        request["position"] = minorType;
        mSocketManager.PushMessage(6, 8, request);
    }

    public void DoOneSetGenuine(int hpos) {
        ASObject request = new ASObject();
        request["hpos"] = hpos;
        mSocketManager.PushMessage(6, 9, request);
    }

    public void DoSetdownGenuine(int hpos, int tid, int minorType)
    {
        // Stored before sending and reset to 0 by SetupGenuineCallback when the reply arrives.
        setdownPosition = minorType;
        ASObject request = new ASObject();
        request["hpos"] = hpos;
        request["etid"] = tid;
        request["position"] = minorType;
        mSocketManager.PushMessage(6, 10, request);
    }
}
