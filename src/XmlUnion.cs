/// <summary>
/// Union row: group_heros_id is '|'-separated "type,id" pairs (type 1: a hero, by XmlHero id).
/// </summary>
public class XmlUnion
{
    public int id;
    public string group_heros_id;
}
