/// <summary>
/// Peach tree kind: its title, silver output per minute unit and hours per occupation.
/// </summary>
public class XmlPeento
{
    public int id;
    public string info;
    public double base_output;
    public int base_time;
}
