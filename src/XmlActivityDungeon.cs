/// <summary>
/// Activity dungeon record with images, energy cost, rewards, an army id string, fight times,
/// scene, music and opening level.
/// </summary>
public class XmlActivityDungeon
{
    public int id = 0;
    public string name;
    public string head_icon;
    public string name_image;
    public string cover_image;
    public int dungeon_type = 0;
    public int cost_energy = 0;
    public int general_soul = 0;
    public int coins = 0;
    public string army_ids_simple;

    public int fight_times;

    public string fire_scene;
    public string fire_music;

    public int open_lv;
}
