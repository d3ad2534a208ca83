namespace AppDLL
{
    /// <summary>
    /// The text edited in ModifyManifestoPopup; type 1 is the inner notice, 2 the declaration.
    /// </summary>
    public class ModifyMainifestoValue
    {
        public string text;
        public string title;
        public int type;
    }
}
