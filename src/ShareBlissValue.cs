/*
 * Plain data holders for share-reward results: an action result plus a list with one entry per
 * reward item, giving its id, whether it was claimed, and how many valid shares count toward it.
 */
using System.Collections.Generic;

public class ShareBlissItemValue
{
    public int sid; //物品ID
    public int hget;//0从未领取1已领取
    public int cur_num;//当前一共分享有效人数
}

public class ShareBlissValue
{
    public ActionResult actionResult;
    public List<ShareBlissItemValue> listInfo; 
}
