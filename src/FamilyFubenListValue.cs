/// <summary>
/// A stage of the faction dungeon (fuid: its XmlBpDungeon id) with its team count and status.
/// </summary>
public class FamilyFubenListValue
{
    public int fuid;
    public int num;
    public int status;
}
