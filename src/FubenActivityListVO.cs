/// <summary>
/// An event dungeon of the event list, with its attempts left today.
/// </summary>
public class FubenActivityListVO
{
    public int dungeon_id;
    public int proc;
}
