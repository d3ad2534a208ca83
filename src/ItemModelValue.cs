namespace BELVODOR.Common
{
    /// <summary>
    /// A bag as the Equip screen lists it: the rows (copies of the held items) and the capacity.
    /// </summary>
    public class ItemModelValue
    {
        public int max;
        public ListCollection item = new ListCollection();
    }
}
