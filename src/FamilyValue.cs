namespace AppDLL
{
    /// <summary>
    /// The faction list, the seconds before the player may join or create again, and the cost of creating one.
    /// </summary>
    public class FamilyValue
    {
        public int ctime;
        public ListCollection listVO = new ListCollection();
        public object spend_list;
    }
}
