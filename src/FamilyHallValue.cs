namespace AppDLL
{
    /// <summary>
    /// The faction hall (building 200001).
    /// </summary>
    public class FamilyHallValue
    {
        public FamilyTeachInfoValue teachInfo;
    }
}
