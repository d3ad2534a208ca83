// One game server of the server list.
public class ChannelValue
{
    public string name = string.Empty;
    public string host = string.Empty;
    public int port;
    public int flag;
    public bool isSelected;
}
