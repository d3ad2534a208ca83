namespace AppDLL
{
    /// <summary>
    /// The faction list: the rows (FamilyInfoValue), the cooldown before the player may join or
    /// create again (seconds) and what creating a faction costs.
    /// </summary>
    public class FamilyValue
    {
        public int ctime;
        public ListCollection listVO = new ListCollection();
        public object spend_list;
    }
}
