using System.Collections.Generic;
using System.Globalization;
using Com.Game.Cmd;

/// <summary>
/// Hero computations: the hero collection (fate) bonus and a hero's unions.
/// </summary>
public static class HeroHelper
{
    private static AttributeValue mFateAttribute;

    /// <summary>
    /// The sum of the flat attributes of the activated collection heroes, kept until
    /// InvalidateLineupHeroAttrbuteCache.
    /// </summary>
    public static AttributeValue GetFateAttribute()
    {
        if (mFateAttribute != null)
        {
            return mFateAttribute;
        }
        AttributeValue attr = new AttributeValue();
        foreach (DaoHengHeroValue hero in ModelManager.GetModel<GlobalModel>().DaohengHeroes)
        {
            XmlHero xml = XmlModel.Get<XmlHero>(hero.hero_id);
            if (hero.activate != 1 || xml == null || string.IsNullOrEmpty(xml.list_attribute))
            {
                continue;
            }
            string[] pair = xml.list_attribute.Split(':')[0].Split(',');
            float value = float.Parse(pair[1], CultureInfo.InvariantCulture);
            switch ((AttributeType)int.Parse(pair[0]))
            {
                case AttributeType.Health:
                    attr.hp += value;
                    break;
                case AttributeType.Attack:
                    attr.damage += value;
                    break;
                case AttributeType.PhyDef:
                    attr.phyDefend += value;
                    break;
                case AttributeType.MagDef:
                    attr.magDefend += value;
                    break;
            }
        }
        mFateAttribute = attr;
        return attr;
    }

    /// <summary>
    /// Drops the kept attributes, after a change to the team or the collection bonus.
    /// </summary>
    public static void InvalidateLineupHeroAttrbuteCache()
    {
        mFateAttribute = null;
    }

    /// <summary>
    /// The unions of XmlHero.union; one is active when each of its heroes is in the line-up (or among
    /// the partners when withPartners).
    /// </summary>
    public static List<UnionValue> GetHeroUnions(object hero, bool withPartners)
    {
        List<UnionValue> unions = new List<UnionValue>();
        XmlHero xml = XmlModel.Get<XmlHero>(((HeroValue)hero).hero_id);
        if (xml == null || string.IsNullOrEmpty(xml.union))
        {
            return unions;
        }
        GlobalModel model = ModelManager.GetModel<GlobalModel>();
        List<HeroValue> team = model.GetLineupHeroes();
        if (withPartners)
        {
            team.AddRange(model.GetPartnerHeroes());
        }
        foreach (string id in xml.union.Split('|'))
        {
            XmlUnion union = XmlModel.Get<XmlUnion>(id);
            if (union == null)
            {
                continue;
            }
            UnionValue value = new UnionValue();
            value.id = union.id;
            value.isActive = true;
            foreach (string member in union.group_heros_id.Split('|'))
            {
                string[] pair = member.Split(',');
                if (pair.Length > 1 && pair[0] == "1" && !InTeam(team, int.Parse(pair[1])))
                {
                    value.isActive = false;
                }
            }
            unions.Add(value);
        }
        return unions;
    }

    private static bool InTeam(List<HeroValue> team, int heroId)
    {
        foreach (HeroValue hero in team)
        {
            if (hero.hero_id == heroId)
            {
                return true;
            }
        }
        return false;
    }
}
