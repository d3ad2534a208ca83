/// <summary>
/// A runestone of the player: its XmlFushi row, level, appraised attributes (wash_add), is_can 1
/// while it can be appraised further, suit the slot it is in (0: none).
/// </summary>
public class StoneValue
{
    public class WashAdd
    {
        public int type;
        public float value;
        public float cu;
    }

    public int etid;
    public int item_id;
    public int num;
    public int level;
    public int is_can;
    public int suit;
    public WashAdd[] wash_add;
}
