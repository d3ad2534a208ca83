using System.Collections.Generic;

/// <summary>
/// A line-up hero with the heads of each of its unions' heroes and how many unions are active.
/// </summary>
public class FormationPartnerItemValue
{
    public HeroValue hero;
    public int maxUnion;
    public int nowAcitveUnions;
    public List<List<ParnerHeadItemValue>> parnerHeadItemData;
    public string unions;
}
