/// <summary>
/// Army record that links a fort id to monster and boss ids stored as strings.
/// </summary>
public class XmlArmy
{
    public int id = 0;
    public string name;
    public int fort_id = 0;
    public string monster_id;
    public string boss_id;
}
