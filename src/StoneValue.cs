/// <summary>
/// A runestone of the player (num of them): its row of XmlFushi (item_id), its level, its appraised
/// attributes (wash_add: attribute kind of XmlNumericBaseCell, value shown as value / cu), is_can 1
/// while it can be appraised further, and suit, the slot it is inserted in (0: none).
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
