/// <summary>
/// An elite dungeon of the elite list.
/// </summary>
public class FubenEliteListVO
{
    public int elite_id;
    public int is_open;
}
