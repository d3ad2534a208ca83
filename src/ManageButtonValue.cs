namespace AppDLL
{
    /// <summary>
    /// A button of the management popups: its label and the event it raises.
    /// </summary>
    public class ManageButtonValue
    {
        public string ctype;
        public string name;
    }
}
