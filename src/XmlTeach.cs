/// <summary>
/// A line of the new-player guide: the words and their talker, the battle cards it deals and the
/// backdrop it changes to; maleorfe 1 picks the variant by the player's sex.
/// </summary>
public class XmlTeach
{
    public int id;
    public int maleorfe;
    public string dialogue;
    public string dialogue_m;
    public string dialogue_m_mp3;
    public string dialogue_fe;
    public string dialogue_fe_mp3;
    public string card_join;
    public string card_join_m;
    public string card_join_fe;
    public string sence_set;
}
