namespace GameDataEditor
{
    /// <summary>
    /// The chests' drop preview: show lists "bid,id,num" entries separated by '|'.
    /// </summary>
    public class XmlShowBaoxiang
    {
        public int id;
        public string show;
    }
}
