/// <summary>
/// Chat channel numbers; only the faction channel, 2, is named.
/// </summary>
public enum ChatType
{
    CHAT_TYPE_FACTION = 2,
}
