/// <summary>
/// One mail: status is its kind (MailValue.FRIEND, FAMILY, FIGHT; MORE for the "load more" row),
/// ctype its state or action (MailValue.NOREPLY, HAVE_FRIEND, ...), mtime when it was sent.
/// </summary>
public class MailInfoValue
{
    public int id;
    public int status;
    public int ctype;
    public long mtime;
    public string mtitle;
    public string text;
    public string src_name;
    public string battle_key;
}
