/// <summary>
/// Robot army record: id, name and robot monster ids kept as one string.
/// </summary>
public class XmlArmyRobot
{
    public int id = 0;
    public string name;
    public string robot_monster_id;
}
