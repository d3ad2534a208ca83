/// <summary>
/// What the chat screen opens on: the channel (2 faction, 3 private) and the private partner.
/// </summary>
public class ChatModel : Model
{
    public int DefaultChannel;
    public string TargetName;
}
