namespace WP
{
    /// <summary>
    /// One event of the 24,12 reply: active 0 hidden, 1 with a red dot, 2 shown; ctype picks its icon.
    /// </summary>
    public class MoreActivityActiveValue
    {
        public int id;
        public int active;
        public int ctype;
    }
}
