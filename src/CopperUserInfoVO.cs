/// <summary>
/// One of the player's tree slots; region_id 0 is a slot with no tree.
/// </summary>
public class CopperUserInfoVO
{
    public int region_id;
    public int page_id;
    public int page_pos;
    public int type;
    public int end_time;
    public int overtime;
    public int gold;
}
