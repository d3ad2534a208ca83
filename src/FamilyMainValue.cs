using System.Collections.Generic;
using AppDLL;

/// <summary>
/// The player's own faction: its head, its buildings (ids 200001..200005) and its members.
/// </summary>
public class FamilyMainValue
{
    public FamilyInfoValue familyInfo;
    public List<FamilyTeachInfoValue> build = new List<FamilyTeachInfoValue>();
    public List<FamilyMemberInfoValue> members = new List<FamilyMemberInfoValue>();
}
