namespace ValleTro
{
    /// <summary>
    /// One chest of the lucky box event: ctid 1-3 picks box item 70003 - ctid + 1 and key item
    /// 71003 - ctid + 1; ctime the free-opening countdown (0 free now, -1 none left).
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
