namespace BELVODOR.Common
{
    /// <summary>
    /// A stack of equipment fragments; item_id is the XmlItemFragment row.
    /// </summary>
    public class EquipFragmentValue
    {
        public int etid;
        public int item_id;
        public int num;
    }
}
