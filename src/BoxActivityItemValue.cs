namespace ValleTro
{
    /// <summary>
    /// One chest of the lucky box event (22,8 list row): ctid 1–3 picks box item 70003 - ctid + 1
    /// and key item 71003 - ctid + 1; ctime is the free-opening countdown in seconds (0 free now,
    /// -1 none left). boxnum, keynum and dis are filled by the client.
    /// </summary>
    public class BoxActivityItemValue
    {
        public int ctid;
        public int ctime;
        public int bbox;
        public int bkey;
        public int boxnum;
        public int keynum;
        public float dis;
    }
}
