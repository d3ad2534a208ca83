namespace DALDELOR.File.XmlTable
{
    /// <summary>
    /// A runestone in the sell list, ticked or not.
    /// </summary>
    public class StoneCheckValue
    {
        public StoneValue stone;
        public bool isSelected;
    }
}
