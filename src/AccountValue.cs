// An account: the name and password the player signs in with.
public class AccountValue
{
    public string username = string.Empty;
    public string password = string.Empty;
}
