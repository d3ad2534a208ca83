namespace AppDLL
{
    /// <summary>
    /// A faction member or applicant; family_place 1 is the leader, 2 a vice leader.
    /// </summary>
    public class FamilyMemberInfoValue
    {
        public int user_id;
        public string nickname;
        public int level;
        public int family_place;
    }
}
