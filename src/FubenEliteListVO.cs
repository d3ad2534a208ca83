/// <summary>
/// An elite dungeon of the list: its id and is_open.
/// </summary>
public class FubenEliteListVO
{
    public int elite_id;
    public int is_open;
}
