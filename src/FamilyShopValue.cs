namespace AppDLL
{
    /// <summary>
    /// The faction shop (building 200004): its goods.
    /// </summary>
    public class FamilyShopValue
    {
        public FamilyTeachInfoValue teachInfo;
        public ListCollection list;
    }
}
