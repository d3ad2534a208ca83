/// <summary>
/// The City's entries: observers hear "UpdateFlag" and "UpdateVisible" with the entry's name and state.
/// </summary>
public class CityModel : Model
{
    public void UpdateFlag(string name, bool flag, int num)
    {
        ASObject data = new ASObject();
        data["name"] = name;
        data["flag"] = flag;
        NotifyAnObserver("UpdateFlag", data);
    }

    public void UpdateVisible(string name, bool visible)
    {
        ASObject data = new ASObject();
        data["name"] = name;
        data["visible"] = visible;
        NotifyAnObserver("UpdateVisible", data);
    }
}
