/// <summary>
/// Chat channels.
/// </summary>
public enum ChatType
{
    CHAT_TYPE_FACTION = 2,
}
