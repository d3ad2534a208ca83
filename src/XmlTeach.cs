/// <summary>
/// A line of the new-player guide: the talker's words (dialogue) and who says them
/// (dialogue_m / dialogue_fe "side,nameFlag,heroId" with their voice files), the battle cards it
/// deals (card_join_m / card_join_fe "side,pos,?,?,heroId|...", card_join "mode,sound,volume") and
/// the battle backdrop it changes to (sence_set). maleorfe: 0 one variant, 1 by the player's sex.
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
