namespace bbproto
{
    /// <summary>
    /// A row of the tower ranking (type 2).
    /// </summary>
    public class TowerOrderVO
    {
        public int order;
        public int cuser_id;
        public string nickname;
        public int level;
        public int hero_id;
        public int battle_num;
        public int floor;
        public int type;
    }
}
